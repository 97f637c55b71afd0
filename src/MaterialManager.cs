using UnityEngine;
using System.Collections;

/// <summary> Switch of the footstep materials (screenplay setFootsteps / footSteps), off while a scene loads. </summary>
public class MaterialManager : MonoBehaviour
{
    public bool isActive = false;

    void Awake()
    {
        Data.materialManager = this;
    }

    /// <summary> Activates after the given seconds. </summary>
    public void WaitToActivate(float time)
    {
        StopCoroutine("Activate");
        StartCoroutine("Activate", time);
    }

    private IEnumerator Activate(float time)
    {
        yield return new WaitForSeconds(time);
        isActive = true;
    }
}
