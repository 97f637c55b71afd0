/*
 * Empty component class with no fields or methods of its own.
 */
using UnityEngine;

public class VideoManager_OBDAVIA : MonoBehaviour {
}
