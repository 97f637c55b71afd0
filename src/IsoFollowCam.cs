/*
 * Moves this object onto the player's position each frame whenever a player exists.
 */
using UnityEngine;

public class IsoFollowCam : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
		if (Data.Player) {
			transform.position = Data.Player.transform.position;
		}
	}
}
