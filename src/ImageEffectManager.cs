/*
 * Gives other cameras the same post-processing as a reference camera. Awake registers the manager
 * in Data, and Start caches the reference camera's four effect components, so CheckCamera must run
 * after Start. CheckCamera adds each effect a camera lacks by copying it through reflection, then
 * mirrors the enabled flag of three of them.
 */
using UnityEngine;
using System.Reflection;

public class ImageEffectManager : MonoBehaviour {

	public GameObject standardCamera;

    private ColorCorrectionCurves _colorCorrection;
    private BloomAndLensFlares _bloom;
    private GlobalFog _fog;
	private AntialiasingAsPostEffect _aa;

	public EffectState basisEffects;
	public EffectState extendEffects;
	public EffectState antiAliasing;

	#region GameObject States

	private void Awake() {
		Data.imageEffectManager = this;
	}
	
	// Use this for initialization
	void Start () {
		_colorCorrection = standardCamera.GetComponent<ColorCorrectionCurves>();
		_bloom = standardCamera.GetComponent<BloomAndLensFlares>();
		_fog = standardCamera.GetComponent<GlobalFog>();
		_aa = standardCamera.GetComponent<AntialiasingAsPostEffect>();
	}
	
	void Update () {
	}

	#endregion
	
	#region Copy Effect Script

	public void CheckCamera(GameObject cam) {
		if(cam != null) {
			AddEffects(cam);
			CheckEffects(cam);
		}
	}

   private void AddEffects(GameObject cam)
   {
		if(!cam.GetComponent<ColorCorrectionCurves>()) {
			CopyComponent<ColorCorrectionCurves>(_colorCorrection, cam);
	   	}
	    if(!cam.GetComponent<GlobalFog>()) {
			CopyComponent<GlobalFog>(_fog, cam);
	    }
	    if(!cam.GetComponent<BloomAndLensFlares>()) {
			CopyComponent<BloomAndLensFlares>(_bloom, cam);
	    }
		// CopyComponent returns null for a missing source, so an effect absent from the reference
		// camera stays absent here too.
		if(!cam.GetComponent<AntialiasingAsPostEffect>() && _aa != null) {
			CopyComponent<AntialiasingAsPostEffect>(_aa, cam);
		}
    }

	/// <summary>
	/// Reads the reference camera each time, so toggles made after Start still carry over.
	/// Antialiasing's enabled flag is not mirrored.
	/// </summary>
	private void CheckEffects(GameObject cam) {
		if(cam != null) {
			if(standardCamera.GetComponent<ColorCorrectionCurves>()) {
				cam.GetComponent<ColorCorrectionCurves>().enabled = standardCamera.GetComponent<ColorCorrectionCurves>().enabled;
			}
			if(standardCamera.GetComponent<GlobalFog>()) {
				cam.GetComponent<GlobalFog>().enabled = standardCamera.GetComponent<GlobalFog>().enabled;
			}
			if(standardCamera.GetComponent<BloomAndLensFlares>()) {
				cam.GetComponent<BloomAndLensFlares>().enabled = standardCamera.GetComponent<BloomAndLensFlares>().enabled;
			}
		}
	}
	
	T CopyComponent<T>(T original, GameObject destination) where T : Component {
		if (original == null)
			return null;
		
		System.Type type = original.GetType();
		Component copy = destination.AddComponent(type);
		// GetFields without binding flags returns only public fields, so private state and
		// properties are not copied.
		FieldInfo[] fields = type.GetFields();
		foreach (FieldInfo field in fields) {
			field.SetValue(copy, field.GetValue(original));
		}
		// The copy has the source's runtime type, which is T or derived from it, so this cast
		// holds.
		return copy as T;
	}
	#endregion

	public enum EffectState {
		Off = 0,
		Class1 = 1,
		Class2 = 2,
		Class3 = 3
	}
}
