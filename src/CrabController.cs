using UnityEngine;

/// <summary>
/// Crab mini-game: the body follows the midpoint between the two claws.
/// </summary>
public class CrabController : MonoBehaviour
{
    public GameObject leftClaw;
    public GameObject rightClaw;
    public GameObject body;

    public Vector2 bodyOffset;
    public Vector2 startOffset;
    public Vector2 runningOffset;
    public bool gameActive;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (leftClaw && rightClaw && body)
        {
            Vector2 lowPoint = Vector2.Lerp(leftClaw.transform.position, rightClaw.transform.position, 0.5f);
            
            // Easing 10% per frame toward the midpoint plus the offset.
            body.transform.position = Vector2.Lerp(body.transform.position, lowPoint + bodyOffset, .1f);
        }
    }

    public void StartGame()
    {
        gameActive = true;
        GameController.instance.activePlayer = body;

        // So that they don't get hidden by the area mask
        body.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
        leftClaw.GetComponentInChildren<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
        rightClaw.GetComponentInChildren<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
        
        leftClaw.GetComponentInChildren<Collider2D>().enabled = true;
        rightClaw.GetComponentInChildren<Collider2D>().enabled = true;
        transform.parent = GameController.instance.transform;
    }

    public void StopGame()
    {
        gameActive = false;
        leftClaw.GetComponentInChildren<Collider2D>().enabled = false;
        rightClaw.GetComponentInChildren<Collider2D>().enabled = false;
    }
}
