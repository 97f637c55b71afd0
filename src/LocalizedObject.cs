/*
 * Base component for localized objects. Start registers it with LocalizationOptionsManager and,
 * once contents exist, takes the active alias for its content and applies it; subclasses override
 * SetContent.
 */
using UnityEngine;

public class LocalizedObject : MonoBehaviour {
	
	public bool permanent;
	[HideInInspector]
	public string locaPath;
	public string path;
	[HideInInspector]
	public string content;
	
	// Use this for initialization
	void Start () {
				
		LocalizationOptionsManager.RegisterLocalizedObject(this, permanent);
		if(LocalizationOptionsManager.contents != null)
		{
			locaPath = LocalizationOptionsManager.GetAliasOfActiveContent(content);
			SetContent();	
		}
	}
	
	/// <summary>
	/// Lets the alias be pushed from outside: the argument becomes locaPath before SetContent runs.
	/// </summary>
	public void GetLocalizedContent(string path)
	{
		Debug.Log(path);		
		locaPath = path;
		SetContent();	
	}
	
	public virtual void SetContent()
	{
	}
	
}
