/*
 * Pushes a child rigidbody back and forth between start and end. The Ebb coroutine picks a random
 * point on the curve every minTime to maxTime real seconds, and Update accelerates the body toward
 * that point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EbbFlow : MonoBehaviour
{
    public AnimationCurve postion;
    public Vector2 start;
    public Vector2 end;

    public float time;

    public float minTime = 1;
    public float maxTime = 3;
    public float force = 10;

    public GameObject target;

    public Rigidbody2D targetBody;

    public Vector2 desiredPosition;

    private bool _shouldEbb = true;

    public bool shouldEbb {
        get { return _shouldEbb; }
        set 
        {
            _shouldEbb = value;
            // Each assignment of true starts another coroutine. Assigning false ends the loop
            // after its current wait.
            if (value)
                StartCoroutine(Ebb());
        }
    }
    
    private void Start()
    {
        target = GetComponentInChildren<Rigidbody2D>().gameObject;
        targetBody = GetComponentInChildren<Rigidbody2D>();
        
        if (target == null)
        {
            target = GetComponent<Rigidbody2D>().gameObject;
            targetBody = GetComponent<Rigidbody2D>();
        }
        
        shouldEbb = true;
    }

    private void Update()
    {
        desiredPosition = Vector2.Lerp(start, end, postion.Evaluate(time));

        // The comparison is in local space, so start and end are relative to the target's parent.
        var diff = desiredPosition - (Vector2)target.transform.localPosition;

        var dir = diff.normalized;

        // The direction is normalized, so the body gains force units of speed per second whatever
        // the distance.
        targetBody.velocity += dir * (force * Time.deltaTime);
    }

    private IEnumerator Ebb()
    {
        while (_shouldEbb)
        {
            time = Random.Range(0.0f, 1.0f);
            
            yield return new WaitForSecondsRealtime(Random.Range(minTime, maxTime));
        }
    }
}
