/*
 * Turns this object, or a linked other object, from horizontal and vertical input while keeping a
 * counter per axis within its limit, and slows movement as a counter nears that limit. LookAt
 * starts a timed turn toward a target that Update interpolates each frame. Input is ignored during
 * the turn; when it ends, input is re-enabled and both counters reset to zero.
 */
using UnityEngine;

public class MouseRelative : MonoBehaviour
{
    /// <summary>
    /// Sum of horizontal input after clamping and damping, kept within plus or minus
    /// rotateLimitHorizontal.
    /// </summary>
    public float rotateCounterHorizontal;
    public float rotateLimitHorizontal;
    public float rotateCounterVertical;
    public float rotateLimitVertical;
    public float speed = 0.5f;
    public float internSpeed = 1.0f;
    public float factor = 1.0f;
    public bool isActive = true;

    private Vector3 startRotation;

    public GameObject otherObject;
    public bool rotateOtherObject = false;

    Quaternion externRotateStart;
    Quaternion externRotateTarget;

    float turnTime = -1;
    float turnTimer = -1;

    void Start()
    {
        startRotation = transform.localEulerAngles;
    }
    
    
    
    void Update()
    {
        // A positive turnTimer means a LookAt turn is running, and -1 means idle. The blend
        // fraction is 1 - remaining/total, so with turnTime 2 and 0.5 left the rotation is 75
        // percent of the way to the target.
        if(turnTimer > 0)
        {
            turnTimer -= Time.deltaTime;
            if(turnTimer<0)
            {
                // Setting the timer to zero makes the last step land exactly on the target before
                // the timer goes idle and the counters reset.
                turnTimer = 0;
                isActive = true;
                gameObject.transform.rotation = Quaternion.Lerp(externRotateStart, externRotateTarget, 1 - turnTimer / turnTime);
                turnTimer = -1;
                checkRotationDifference();
            }
            else
            {
                gameObject.transform.rotation = Quaternion.Lerp(externRotateStart, externRotateTarget, 1 - turnTimer / turnTime);
            }
        }
    }

    public void inputHorizontal(float horizontal)
    {
        // A limit of zero or less, or a running LookAt turn, leaves this axis unmoved.
        if (rotateLimitHorizontal>0 && isActive)
        {
            if (rotateCounterHorizontal + horizontal < -rotateLimitHorizontal)
                horizontal = -rotateLimitHorizontal - rotateCounterHorizontal;

            if (rotateCounterHorizontal + horizontal > rotateLimitHorizontal)
                horizontal = rotateLimitHorizontal - rotateCounterHorizontal;

            // Input that pushes further in the direction the counter already leans is damped by
            // how close the counter is to the limit; input moving back is not. With limit 10,
            // counter 5 and input 2, the input becomes 1 and the counter 6.
            internSpeed = horizontal * rotateCounterHorizontal > 0 ? 1-Mathf.Abs(rotateCounterHorizontal) / rotateLimitHorizontal : 1;

            rotateCounterHorizontal += horizontal *= internSpeed;
            
            // Rotation is about world up, scaled by speed and the "Sensitivity" option; factor
            // applies only when driving the other object.
            if (rotateOtherObject)
            {
                otherObject.transform.Rotate(Vector3.up, factor * horizontal * speed * (Options.optionTable["Sensitivity"] as Options.Option).Value, Space.World);
            }
            else
            {
                gameObject.transform.Rotate(Vector3.up, horizontal * speed * (Options.optionTable["Sensitivity"] as Options.Option).Value, Space.World);
            }
        } else
        {
            horizontal = 0;
        }
    }

    public void inputVertical(float vertical)
    {
        if (rotateLimitVertical > 0 && isActive)
        {
            if (rotateCounterVertical + vertical < -rotateLimitVertical)
                vertical = -rotateLimitVertical - rotateCounterVertical;

            if (rotateCounterVertical + vertical > rotateLimitVertical)
                vertical = rotateLimitVertical - rotateCounterVertical;

            internSpeed = vertical * rotateCounterVertical > 0 ? 1- Mathf.Abs(rotateCounterVertical) / rotateLimitVertical : 1;

            rotateCounterVertical += vertical *= internSpeed;
            
            // Vertical turns use the local left axis, so they pitch relative to the current
            // heading.
            if (rotateOtherObject)
            {
                otherObject.transform.Rotate(Vector3.left, factor * vertical * speed * (Options.optionTable["Sensitivity"] as Options.Option).Value, Space.Self);
            }
                
            else
            {
                gameObject.transform.Rotate(Vector3.left, vertical * speed * (Options.optionTable["Sensitivity"] as Options.Option).Value, Space.Self);
            }
        
        }
        else
        {
            vertical = 0;
        }
    }

    public void LookAt(GameObject go, float time)
    {
        isActive = false;
        turnTime = time;
        turnTimer = time;

        // The turn blends from the current world rotation to one facing the target's position, and
        // input stays off until Update completes it.
        externRotateStart = Quaternion.Euler(gameObject.transform.eulerAngles);
        externRotateTarget =  Quaternion.LookRotation(go.transform.position-gameObject.transform.position);

    }
    private void checkRotationDifference()
    {
        rotateCounterHorizontal = 0;
        rotateCounterVertical = 0;
    }
}
