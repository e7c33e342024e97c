/*
 * Marks a screen's goal. When the active player touches it by trigger or collision, the player is
 * stopped and parented here, and the current screen is started. Its colliders are off while its
 * own screen plays and on while it is stopped.
 */
using UnityEngine;
using UnityEngine.PlayerLoop;

public class HomeObject : MonoBehaviour
{
    public void StartGame()
    {
        if (GetComponent<PolygonCollider2D>())
            GetComponent<PolygonCollider2D>().enabled = false;
        
        if (GetComponent<CapsuleCollider2D>())
            GetComponent<CapsuleCollider2D>().enabled = false;
    }
    
    public void StopGame()
    {
        if (GetComponent<PolygonCollider2D>())
            GetComponent<PolygonCollider2D>().enabled = true;
        
        if (GetComponent<CapsuleCollider2D>())
            GetComponent<CapsuleCollider2D>().enabled = true;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        CheckObject(other.gameObject);
        
        // When the touching object's parent has three children, the middle child is checked as
        // well.
        if (other.transform.parent.childCount == 3)
            CheckObject(other.transform.parent.GetChild(1).gameObject);
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        CheckObject(other.gameObject);
        
        if (other.transform.parent.childCount == 3)
            CheckObject(other.transform.parent.GetChild(1).gameObject);
    }

    public void CheckObject(GameObject checkMe)
    {
        if (checkMe == GameController.instance.activePlayer)
        {
            checkMe.BroadcastMessage("StopGame", SendMessageOptions.DontRequireReceiver);
            GameController.instance.HandOffScreen();
            GameController.instance.activePlayer.transform.parent = transform;
            // Removing this component makes the goal fire only once.
            Destroy(this);
        }
    }
}
