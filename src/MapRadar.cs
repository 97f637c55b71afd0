using UnityEngine;

/// <summary>
/// The Professor's Radar.
/// 
/// Indicates the player's position on the radar by
/// moving the player indicator as the player moves
/// around the level.
/// </summary>
public class MapRadar : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
		if (Data.Player) {
			transform.localPosition = Data.Player.transform.position * (1f / 12);
		}
	}
}
