/*
 * Runs a bird screen. StartGame makes the bird the active player and shows the tutorial. The first
 * Space press clears the tutorial and turns on physics. After that, each frame holds the
 * horizontal speed and each Space press adds upward thrust.
 */
using UnityEngine;

public class BirdController : MonoBehaviour
{
    private Rigidbody2D _rb;
    public float speed;
    public float thrust;

    bool gameActive;
    bool tutorialPassed;
    
    private void Awake()
    {
        _rb = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        // Before StartGame and after StopGame, all input is ignored.
        if (!gameActive)
            return;
        
        if (!tutorialPassed)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                tutorialPassed = true;
                GameController.instance.ClearTutorial();
                StartBird();
            }
            else
                return;
        }
        
        // Only the x velocity is overwritten, so gravity and thrust still act on y.
        _rb.velocity = new Vector2(speed, _rb.velocity.y);

        if (Input.GetKeyDown(KeyCode.Space))
            _rb.AddForce(new Vector2(0, thrust));
    }
    
    public void StopGame()
    {
        gameActive = false;
        _rb.simulated = false;

        // Once the bird has been the active player and a screen is active, the controller removes
        // itself. The bird is left with physics off.
        if (GameController.instance.activePlayer == gameObject && GameController.instance.activeScreen)
            Destroy(this);
    }
    
    public void StartGame()
    {
        gameActive = true;
        GameController.instance.activePlayer = gameObject;
        transform.parent = GameController.instance.transform;
        GameController.instance.ShowTutorial("SEND THE BIRB HOME\r\nPRESS SPACEBAR LOTS");
    }
    
    public void StartBird()
    {
        _rb.simulated = true;
    }
}
