/*
 * Localizes a graphic by loading a sprite or texture from Resources under
 * Localization/locaPath/graphic/path for the "graphic" content category.
 */
using UnityEngine;

public class LocalizedGraphic : LocalizedObject 
{
	public enum GraphicKind
	{
		GUITexture,
		Sprite,
		SpriteChild,
	}
	
	public string childName;
	
	public GraphicKind kind = GraphicKind.Sprite;
	// Use this for initialization
	
	void Awake()
	{
		content = "graphic";
	}
	
	void Update()
	{
	}
	
	public override void SetContent ()
	{
		print("Localization/"+locaPath+"/graphic/"+ path);
		switch (kind) {
		case GraphicKind.Sprite:
			GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Localization/"+locaPath+"/graphic/"+ path);
			break;
		case GraphicKind.SpriteChild:
			// Loads every sprite at the path and keeps the one named childName; with no match, the
			// current sprite is left unchanged.
			Sprite[] loadedSprite = Resources.LoadAll<Sprite>("Localization/"+locaPath+"/graphic/"+ path);
			foreach(Sprite spr in loadedSprite)
			{
				if(spr.name == childName)
				{
					GetComponent<SpriteRenderer>().sprite = spr;
					return;
				}
			}
			break;
		case GraphicKind.GUITexture:
			GetComponent<GUITexture>().texture = (Texture2D)Resources.Load("Localization/"+locaPath+"/graphic/"+ path);
			break;
		}
	}
}
