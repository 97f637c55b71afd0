using UnityEngine;

/// <summary>
/// Character Game play.
/// 
/// Attachment: static NPCs
/// 
/// All Elements of the Character, concerning gameplay, that can be triggert and executed directly e.g.
/// -turning the flashlight on,switching the state of a transparent material
/// </summary>
/// 
[AddComponentMenu("Normal/Character/CharacterGamePlay")]
public class CharacterGamePlay : MonoBehaviour {

    public Collider[] ViewFrustum;

    private CharacterSetup setup;

    private void Awake()
    {
        setup = GetComponent<CharacterSetup>();
        foreach (Collider aFrustum in ViewFrustum)
        {
            if(gameObject.GetComponent<CharacterSetup>().CharacterType == Data.playerType)
            {
                aFrustum.enabled = false;
            }
            aFrustum.GetComponent<ViewFrustum>().Character = gameObject;
        }
    }

    public void SwitchFlashlight()
	{
        if (setup.ContainsComponent("Flashlight"))
        {
			bool flashlightIsOn = setup.ComponentValue("Flashlight");
			setup.SetComponent("Flashlight",!flashlightIsOn);
            Data.MGS.SwitchFlashlight(!flashlightIsOn);
        }
	}

    public void SetFlashlight(bool power)
    {
        if (setup.ContainsComponent("Flashlight"))
        {
            if (power)
            {
                setup.SetComponent("Flashlight", true);
            }
            else
            {
                setup.SetComponent("Flashlight", false);
            }
            Data.MGS.SwitchFlashlight(setup.ComponentValue("Flashlight"));
        }
    }
}
