/*
 * An edge trigger that moves the game one screen in its direction when the active player leaves
 * it. It is armed one second after its screen starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Transition : MonoBehaviour
{
    public Direction direction;

    private void OnTriggerExit2D(Collider2D other)
    {
        if (GameController.instance.activePlayer && other.gameObject == GameController.instance.activePlayer)
            GameController.instance.Move(direction);
    }

    public void StartGame()
    {
        StartCoroutine(StartGameHandler());
    }

    private IEnumerator StartGameHandler()
    {
        yield return new WaitForSeconds(1);
        GetComponent<BoxCollider2D>().enabled = true;
    }

    public void StopGame()
    {
        GetComponent<BoxCollider2D>().enabled = false;
    }
}
