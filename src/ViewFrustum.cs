using UnityEngine;

/// <summary>
/// A view frustum of a character: a trigger collider that reports the interactive objects inside it
/// to the object selection, while its character is the player.
/// </summary>
[AddComponentMenu("Normal/Character/ViewFrustum")]
public class ViewFrustum : MonoBehaviour
{
    public GameObject Character;

    public void Activate()
    {
        GetComponent<Collider>().enabled = true;
    }

    public void Deactivate()
    {
        GetComponent<Collider>().enabled = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (Character == Data.Player && other.gameObject.tag == "IObject" && !Data.objectSelectionScript.ObjectCandidates.Contains(other.gameObject))
        {
            Data.objectSelectionScript.AddToSelection(other.gameObject);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (Character == Data.Player && Data.objectSelectionScript.ObjectCandidates.Contains(other.gameObject))
        {
            Data.objectSelectionScript.RemoveFromSelection(other.gameObject);
        }
    }
}
