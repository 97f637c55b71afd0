using UnityEngine;

/// <summary> Marks interface objects that InterfaceManager keeps on a scene switch. </summary>
public class NoDestroy : MonoBehaviour
{
}
