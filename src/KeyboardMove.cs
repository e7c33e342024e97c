/*
 * Slides the object left and right with the chosen keys while active, and stretches it tall while
 * the action key is held.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class KeyboardMove : MonoBehaviour
{
    public float speed = 10;
    public float yScale = 3;

    public KeyCode left;
    public KeyCode right;
    public KeyCode action;
    public bool gameActive;
    
    
    
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (!gameActive)
            return;
        
        if (Input.GetKey(left))
        {
            // Translate works in local space and moves speed units per second.
            transform.Translate(new Vector2( -1 * speed * Time.smoothDeltaTime , 0));
        }
        
        if (Input.GetKey(right))
        {
            transform.Translate(new Vector2( 1 * speed * Time.smoothDeltaTime , 0));
        }

        // Eases 10% per frame. For example, from 1 toward a yScale of 3, y goes 1.2, then 1.38.
        if (Input.GetKey(action))
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(1, yScale, 1), .1f);
        else
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(1, 1, 1), .1f);
    }

    public void StartGame()
    {
        gameActive = true;
    }
    
    public void StopGame()
    {
        gameActive = false;
    }
}
