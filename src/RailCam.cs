/*
 * Moves the camera by scrubbing a paused animation clip according to how far the player has come
 * along the line from start to end. Start freezes the clip and sets the first position. Update
 * projects the player onto that line to get a fraction. SetCamera then sets the camera clip, and
 * the target clip in Object mode, to that fraction and re-aims the camera.
 */
using UnityEngine;

public class RailCam : MonoBehaviour {

    public enum FollowMode { Player, Object }
    public float percentage;
    public AnimationClip cameraClip;
    public AnimationClip targetClip;

    public float oldPercentage = 1;
    

    public FollowMode followMode = FollowMode.Player;
    public GameObject lookat;

    public GameObject start;
    public GameObject end;

    Vector3 actionVector;
    float beta;

    // Use this for initialization
    void Start () {

        gameObject.GetComponent<Animation>().Play(cameraClip.name);
        gameObject.GetComponent<Animation>()[cameraClip.name].speed = 0;
        // Speed 0 freezes the clip so that only percentage sets its time.
        gameObject.GetComponent<Animation>()[cameraClip.name].time = percentage * gameObject.GetComponent<Animation>()[cameraClip.name].length;

        if (followMode == FollowMode.Object)
        {
            lookat.GetComponent<Animation>().Play(targetClip.name);
            lookat.GetComponent<Animation>()[targetClip.name].speed = 0;
            lookat.GetComponent<Animation>()[targetClip.name].time = percentage * lookat.GetComponent<Animation>()[targetClip.name].length;

            gameObject.GetComponent<Camera>().transform.LookAt(lookat.transform.position);
        }
        else
        {
            gameObject.GetComponent<Camera>().transform.LookAt(Data.Player.transform.position);
        }

        // beta, the rail length, is taken once, so later moves of start or end are not tracked.
        actionVector = end.transform.position - start.transform.position;
        beta = actionVector.magnitude;
    }
	
	// Update is called once per frame
	void Update () {

        if (Data.Player != null)
        {
            // alpha is the player's distance from the line, |d × a| / |a|; e.g. a = (10,0,0) and d
            // = (4,3,0) give 30 / 10 = 3.
            float alpha = Vector3.Cross((Data.Player.transform.position - start.transform.position), actionVector).magnitude / beta;

            // The distance along the line over beta gives the fraction: sqrt(25 − 9) / 10 = 0.4.
            // It is never negative, so a player behind start is caught below.
            percentage = Mathf.Sqrt((Data.Player.transform.position - start.transform.position).sqrMagnitude - alpha * alpha) / beta;

            if (percentage != oldPercentage)
            {
                // An angle over 90° puts the player behind start, so the fraction becomes 0.
                if (Vector3.Angle((Data.Player.transform.position - start.transform.position), actionVector) > 90.0f)
                {
                    percentage = 0;
                }

                StartCoroutine("SetCamera");
            }

            oldPercentage = percentage;
        }
        
    }

    void SetCamera()
    {
        // At or past end the clip holds its last frame and the camera is not re-aimed.
        if(percentage < 1)
        {
            gameObject.GetComponent<Animation>()[cameraClip.name].time = percentage * gameObject.GetComponent<Animation>()[cameraClip.name].length;
            if (followMode == FollowMode.Object)
            {
                lookat.GetComponent<Animation>()[targetClip.name].time = percentage * lookat.GetComponent<Animation>()[targetClip.name].length;
                gameObject.GetComponent<Camera>().transform.LookAt(lookat.transform, new Vector3(0, 1, 0));
            }
            else
            {
                gameObject.GetComponent<Camera>().transform.LookAt(Data.Player.transform, new Vector3(0, 1, 0));
            }
        }
        else
        {
            gameObject.GetComponent<Animation>()[cameraClip.name].time = gameObject.GetComponent<Animation>()[cameraClip.name].length;
        }
    }
}
