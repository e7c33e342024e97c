/*
 * Runs a golf screen as a state machine where each Space press moves Wait to Aim, Aim to Power,
 * and Power to Fly. Aim swings the arrow between 290 and 330 degrees, and Power stretches it. The
 * shot reads the angle and length back off the arrow to push the ball.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class GolfController : MonoBehaviour
{
    public Rigidbody2D golfBall;
    public Transform arrow;
    public float powerLow;
    public float powerHigh;

    public enum State
    {
        Wait,
        Aim,
        Power,
        Fly
    }

    public State state;

    /// <summary>
    /// Aiming and power share this value, so the power bar starts from where the aim stopped.
    /// </summary>
    private float increment = 0;
    public float aimSpeed;
    public bool gameActive;
    

    // Start is called before the first frame update
    void Start()
    {
        state = State.Wait;
    }

    // Update is called once per frame
    void Update()
    {
        if (!gameActive)
            return;
        
        if (state == State.Wait)
        {
            arrow.gameObject.SetActive(false);
            // Physics stays off while waiting, so the ball sits still until ShootBall.
            golfBall.simulated = false;
            
            if (Input.GetKeyDown(KeyCode.Space))
                state = State.Aim;
        }
        else if (state == State.Aim)
        {
            UpdateDisplayAiming();
            GameController.instance.ClearTutorial();

            if (Input.GetKeyDown(KeyCode.Space))
                state = State.Power;
        }

        else if (state == State.Power)
        {
            UpdateDisplayPower();
            
            if (Input.GetKeyDown(KeyCode.Space))
            {
                state = State.Fly;
                arrow.gameObject.SetActive(false);
                ShootBall();
            }
        }
        else if (state == State.Fly)
        {
            
        }
    }

    private void UpdateDisplayAiming()
    {
        arrow.gameObject.SetActive(true);
        
        var fin = Quaternion.Euler(0, 0, 330);
        var start = Quaternion.Euler(0, 0, 290);

        increment += aimSpeed;

        // Reverses at either end so the value ping-pongs. It can overshoot 1 or 0 by one step,
        // which Lerp clamps.
        if ((increment >= 1 && aimSpeed > 0) || (increment <= 0 && aimSpeed < 0))
            aimSpeed *= -1;

        arrow.rotation = Quaternion.Lerp(start, fin, increment);
    }

    private void UpdateDisplayPower()
    {
        arrow.gameObject.SetActive(true);
        
        var start = 0.07f;
        var fin = 1.0f;

        increment += aimSpeed;

        if ((increment >= 1 && aimSpeed > 0) || (increment <= 0 && aimSpeed < 0))
            aimSpeed *= -1;

        arrow.localScale = new Vector3(1, Mathf.Lerp(start, fin, increment), 1);
    }

    // Yep, a ton of vector operations
    private void ShootBall()
    {
        // Adding 90 degrees maps the rotation to the aim. For example, z 310 gives 400 degrees, an
        // aim of about (0.77, 0.64), up and to the right.
        var angleInRadians = (arrow.rotation.eulerAngles.z + 90) * Mathf.Deg2Rad;

        var aim = new Vector2(Mathf.Cos(angleInRadians), Mathf.Sin(angleInRadians));

        // Scale y runs from 0.07 to 1, so the weakest shot is 7% of the way from powerLow to
        // powerHigh.
        var power = Mathf.Lerp(powerLow, powerHigh, arrow.localScale.y);

        golfBall.simulated = true;
        golfBall.AddForce(aim * power);
    }
    
    public void StartGame()
    {
        gameActive = true;
        GameController.instance.activePlayer = golfBall.gameObject;
        golfBall.transform.parent = GameController.instance.transform;
        GameController.instance.ShowTutorial("SEND THE GOLF BALL HOME\r\nPRESS SPACEBAR");
    }

    public void StopGame()
    {
        gameActive = false;
    }
}
