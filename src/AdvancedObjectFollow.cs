/*
 * Turns this object toward a target each frame while in the RotateFollow state, easing the turn.
 * Initialize picks the target: PlayerHead takes the current player's head bone, Object takes the
 * passed object, and other modes keep the existing target. SetState also re-reads the head bone
 * for PlayerHead, so the target follows a replaced player object.
 */
using UnityEngine;

public class AdvancedObjectFollow : MonoBehaviour {

	// Follow modes when on the CamHandler object
	public enum FollowObjectMode{
		PlayerHead,
		PlayerRoot,
		CharacterHead,
		CharacterRoot,
		Object
	};

	// State
	public enum State{
		None,
		RotateFollow,
		MoveFollow
	};

	// Usage
	public enum Mode{
		CamHandler,
		Camera
	};

	public enum RotateMode{
		Center,
		Horizontal,
		Vertical,
		Complete
	};

	public Mode mode;
	public FollowObjectMode followMode;
	public GameObject followObject;
	public RotateMode rotateMode;
	public float rotationDamping;
	
	public State state;
	
	void Start () {
		Initialize ();
	}
	
	public void Initialize () {
		Initialize(followMode, followObject);
	}
	
	public void Initialize (FollowObjectMode _mode, GameObject obj) {
		followMode = _mode;
		switch (followMode) {
			case FollowObjectMode.PlayerHead:
				if (Data.Player) {
					followObject = Data.Player.GetComponent<CharacterSetup>().HeadBone;
				}
				break;
			case FollowObjectMode.Object:
				followObject = obj;
				break;
		}
	}
	
	void Update () {
		switch (state) {
			case State.None:
				break;

			case State.RotateFollow: {
				if (followObject) {
					Vector3 relativePos = new Vector3(followObject.transform.position.x,followObject.transform.position.y,followObject.transform.position.z) - transform.position;
					Quaternion rotation = Quaternion.LookRotation(relativePos, Vector3.up);
					// Using the frame time as the Slerp factor covers that share of the remaining
					// angle each frame, about 1/60 at 60 fps, so the turn slows as it closes in.
					transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime);
				}
				break;
			}
		}
	}
	
	public void SetState (State _state) {
		state = _state;

		switch(followMode) {
			case FollowObjectMode.PlayerHead:
			{
				if (Data.Player) {
					followObject = Data.Player.GetComponent<CharacterSetup>().HeadBone;
				}
			break;
			}
		}
	}

}
