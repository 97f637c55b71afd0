/*
 * An empty component that declares no fields or methods of its own beyond MonoBehaviour.
 */
using UnityEngine;

public class MESS_MainScript : MonoBehaviour
{
}
