/*
 * Turns the ball's physics on and off with its screen. When it stops as the active player on an
 * active screen, it removes its Rigidbody2D.
 */
using UnityEngine;

public class GolfBall : MonoBehaviour
{
    private Rigidbody2D _rb;
    
    private void Awake()
    {
        _rb = GetComponent<Rigidbody2D>();
    }

    public void StartGame()
    {
        if (_rb)
            _rb.simulated = true;
    }
    
    public void StopGame()
    {
        if (_rb)
            _rb.simulated = false;
        
        if (GameController.instance.activePlayer == gameObject && GameController.instance.activeScreen)
            Destroy(_rb);
    }
}
