/*
 * An empty MonoBehaviour; attached to an object, it adds no behaviour.
 */
using UnityEngine;

public class VideoManager_MMT : MonoBehaviour
{
}
