/*
 * Flies a crow object to one of several place objects through a state machine stepped in Update.
 * MoveTo stores the start rotation and position, computes the signed yaw toward the target, sets
 * the animator's Fly flag and enters TakeOff. TakeOff holds that yaw for delayTime seconds, then
 * plays a sound and switches to Move. Move interpolates toward the target and enters Land,
 * clearing Fly, within distanceToLand. Land keeps interpolating until distanceToStop, then goes
 * Idle. Awake must run before MoveTo, since it fetches the animator.
 */
using UnityEngine;

public class CrowExecution : MonoBehaviour {
	
	
	public enum State
	{
		Idle,
		TakeOff,
		Move,
		Land
	}
	
	public GameObject crow;
	public GameObject[] places;
	
	public string moveValueName;
	
	public int moveValue;
	
	public State state;
	
	public Vector3 rotateOffset;
	
	public Animator crowAnimator;
	public float distanceToLand = 1f;
	public float distanceToStop = 1f;
	public float delayTime = 1f;
	public float rotateSpeed = 1f;
	public float moveSpeed = 1f;
	
	public float timer;
	public Vector3 rotateStart;
	public float wayMoved;
	public Vector3 moveStart;
	public float externRotationAngle;
	public int activeTarget;
	public AudioClip audioClip;
	
	// Use this for initialization
	public void Awake () {
		crowAnimator = crow.GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(state == State.TakeOff)
		{
			// Yaw is set outright each frame to the start yaw plus the signed angle, keeping x and
			// z.
			crow.transform.localEulerAngles = new Vector3(crow.transform.localEulerAngles.x, rotateStart.y + externRotationAngle,crow.transform.localEulerAngles.z);
			
			if( timer > 0f)
				timer -= Time.deltaTime;
			else
			{
				Data.SoundM.Start2DSound(audioClip, 0.4f);
				state = State.Move;
			}
		}
		else if(state == State.Move)
		{
			// wayMoved is the Lerp fraction growing by moveSpeed per second; with moveSpeed 1 the
			// flight takes one second, and Lerp clamps at 1, keeping the crow on the target.
			wayMoved = wayMoved + moveSpeed * Time.deltaTime;
			crow.transform.position = Vector3.Lerp(moveStart, places[activeTarget].transform.position, wayMoved);
			
			if( Vector3.Distance(places[activeTarget].transform.position, crow.transform.position) < distanceToLand)
			{
				state = State.Land;
				crowAnimator.SetBool("Fly", false);
			}
		}
		else if(state == State.Land)
		{
			wayMoved = wayMoved + moveSpeed * Time.deltaTime;
			crow.transform.position = Vector3.Lerp(moveStart, places[activeTarget].transform.position, wayMoved);
			// If distanceToStop is not smaller than distanceToLand, Land ends on its first frame.
			if( Vector3.Distance(places[activeTarget].transform.position, crow.transform.position) < distanceToStop)
			{
				state = State.Idle;
			}
		}
		
	}
	
	public void MoveTo(int place)
	{
		timer = delayTime;
		rotateStart = crow.transform.localEulerAngles;
		moveStart = crow.transform.position;
		activeTarget = place;
		Vector3 targetPos = places[activeTarget].transform.position; 
		Vector3 vectorToTarget = targetPos - crow.transform.position;
		
		// Vector3.Angle is unsigned, 0 to 180 degrees; the cross product's y sign supplies the
		// direction, so a target 90 degrees to the left gives -90.
		externRotationAngle = Vector3.Angle(crow.transform.forward, vectorToTarget);
		
		if (Vector3.Cross (crow.transform.forward, vectorToTarget).y < 0) {
		    externRotationAngle = -externRotationAngle;
		}
		
		state = State.TakeOff;
		
		crowAnimator.SetBool("Fly", true);
		// Resets interpolation progress so the new flight starts from moveStart.
		wayMoved = 0;
	}
}
