/*
 * Builds legacy GUIText tooltips, optionally backed by a three-piece GUITexture frame and extra
 * outline or shadow copies of the text, and places them in viewport coordinates. Each tooltip is
 * stored in the tooltips table under its name. A second CreateTooltip call with the same name
 * reuses and updates the existing objects instead of creating new ones. All CreateTooltip
 * overloads end in the five-argument version, which resolves the text, sizes the frame to the
 * measured text and clamps the position to the screen. Start must run first because it sets cam
 * and the frame insets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TooltipManager : MonoBehaviour {
	/// <summary>
	/// Normal adds no copies of the text. Outline_x2 adds two copies and Outline_x4 adds four, all
	/// from textOutlinePrefab. Shadow adds one copy from textShadowPrefab.
	/// </summary>
	public enum Style{Normal, Outline_x2, Outline_x4, Shadow};
	public GameObject leftSide;
	public GameObject rightSide;
	public GameObject middlePart;
	public GameObject textPrefab;
	public GameObject textOutlinePrefab;
	public GameObject textShadowPrefab;
	public int defaultSize;
	public Texture2D textureToStretch;
	/// <summary>
	/// Pixel insets of the left and right prefabs, captured in Start. They give the fixed cap width
	/// and height when the frame is laid out.
	/// </summary>
	Rect leftDefault;
	Rect rightDefault;
	/// <summary>
	/// Margin in viewport units added when clamping: 10/1000 = 0.01, or 1% of the screen height or
	/// width.
	/// </summary>
	public float distanceToScreenBorder = 10f/1000f;
	public Vector3 textOffset;
	public Camera cam;
	public bool buildBackground;

	/// <summary>
	/// Maps a tooltip name to its Tooltip. Keys are unique, so a name that already exists is
	/// updated rather than duplicated.
	/// </summary>
	public Hashtable tooltips = new Hashtable();

	public Style style;

	void Start(){
		// Publishes this instance through Data.tooltipManager.
		Data.tooltipManager = this;
		cam = CameraManager.Gui3DCam.GetComponent<Camera>();
		leftDefault = leftSide.GetComponent<GUITexture>().pixelInset;
		rightDefault = rightSide.GetComponent<GUITexture>().pixelInset;
	}
	
	void Update () {
	
	}

	public void CreateTooltip(string name, string text, Vector3 position){
		CreateTooltip(name,text,position,defaultSize,null);
	}
	public void CreateTooltip(string name, string text, GameObject reference){
		CreateTooltip(name,text,defaultSize,reference);
	}
	/// <summary>
	/// With no position the tooltip starts at viewport (0,0). The clamp below then moves it to the
	/// lower left corner, clear of the border.
	/// </summary>
	public void CreateTooltip(string name, string text, int _size = -1){
		CreateTooltip(name,text,Vector3.zero,_size,null);
	}
	public void CreateTooltip(string name, string text, int _size, GameObject reference){
		// Turns the reference's world position into viewport coordinates through cam, where 0..1
		// spans the screen. A null reference fails here.
		Vector3 position = cam.WorldToViewportPoint(reference.transform.position);
		CreateTooltip(name,text,position,_size,reference);
	}
	public void CreateTooltip(string name, string text, Vector3 position, GameObject reference){
		// Passes -1, which the main overload replaces with defaultSize.
		CreateTooltip(name,text,position,-1,reference);
	}
	public void CreateTooltip(string name, string text, Vector3 position, int _size, GameObject reference){
		if(_size==-1){
			_size = defaultSize;
		}
		// This instance is replaced in both branches below.
		Tooltip tooltip = new Tooltip();
		if(!tooltips.ContainsKey(name)){
			tooltip = new Tooltip();
			tooltip.mainObj = new GameObject(name);
			tooltip.mainObj.transform.position = Vector3.zero;
			
			if(buildBackground){
				tooltip.left = Instantiate(leftSide);
				tooltip.right = Instantiate(rightSide);
				tooltip.middle = Instantiate(middlePart);
			}
			tooltip.text = Instantiate(textPrefab).GetComponent<GUIText>();
			// Font sizes are applied only when defaultSize is not -1; otherwise the prefab's own
			// size stays whatever _size is.
			if(defaultSize != -1){
				tooltip.text.fontSize = _size;
			}
			// A numeric string is an index into Data.aText, so "12" shows Data.aText[12]. "none"
			// gives an empty label, and any other string is shown as written.
			int iResult = 0;
			if(int.TryParse(text, out iResult)){
				tooltip.text.text = Data.aText[iResult];
			}
			else if(text == "none"){
				tooltip.text.text = string.Empty;
			}
			else{
				tooltip.text.text = text;
			}
			// Runs after resolution and overrides it for blank input. "none" is not blank, so it
			// keeps the empty label.
			if(text.Trim() == string.Empty){
				text = " - KEIN TOOLTIP - ";
				tooltip.text.text = text;
			}
			if(buildBackground){
				tooltip.left.transform.parent = tooltip.mainObj.transform;
				tooltip.right.transform.parent = tooltip.mainObj.transform;
				tooltip.middle.transform.parent = tooltip.mainObj.transform;
				// The frame sits at local z 5 and the text at 7. Legacy GUI elements are drawn in
				// z order, so the text draws over the frame.
				tooltip.left.transform.localPosition = new Vector3(0f,0f,5f);
				tooltip.right.transform.localPosition = new Vector3(0f,0f,5f);
				tooltip.middle.transform.localPosition = new Vector3(0f,0f,5f);
			}
			tooltip.text.transform.parent = tooltip.mainObj.transform;
			tooltip.text.transform.localPosition = new Vector3(0f,0f,7f);

			switch (style){
				case Style.Outline_x2:
					tooltip.textOutline01 = Instantiate(textOutlinePrefab).GetComponent<GUIText>();
					// Copies are shifted by one pixel diagonally so they show around the edges of
					// the main text.
					tooltip.textOutline01.pixelOffset += new Vector2(1f,1f);
					tooltip.textOutline02 = Instantiate(textOutlinePrefab).GetComponent<GUIText>();
					tooltip.textOutline02.pixelOffset += new Vector2(-1f,-1f);
					if(defaultSize != -1){
						tooltip.textOutline01.fontSize = _size;
						tooltip.textOutline02.fontSize = _size;
					}
					tooltip.textOutline01.text = tooltip.textOutline02.text = tooltip.text.text;
					// Copies sit one unit of z behind the main text, between it and the frame.
					// Assigning parent afterwards keeps this world position.
					tooltip.textOutline01.transform.position = tooltip.textOutline02.transform.position = tooltip.text.transform.position - new Vector3(0f,0f,1f);
					tooltip.textOutline01.transform.parent = tooltip.textOutline02.transform.parent = tooltip.mainObj.transform;
				break;
				case Style.Outline_x4:
					tooltip.textOutline01 = Instantiate(textOutlinePrefab).GetComponent<GUIText>();
					tooltip.textOutline01.pixelOffset += new Vector2(1f,1f);
					tooltip.textOutline02 = Instantiate(textOutlinePrefab).GetComponent<GUIText>();
					tooltip.textOutline02.pixelOffset += new Vector2(-1f,-1f);
					tooltip.textOutline03 = Instantiate(textOutlinePrefab).GetComponent<GUIText>();
					tooltip.textOutline03.pixelOffset += new Vector2(-1f,1f);
					tooltip.textOutline04 = Instantiate(textOutlinePrefab).GetComponent<GUIText>();
					tooltip.textOutline04.pixelOffset += new Vector2(1f,-1f);
					if(defaultSize != -1){
						tooltip.textOutline01.fontSize = _size;
						tooltip.textOutline02.fontSize = _size;
						tooltip.textOutline03.fontSize = _size;
						tooltip.textOutline04.fontSize = _size;
					}
					tooltip.textOutline01.text = tooltip.textOutline02.text = tooltip.textOutline03.text = tooltip.textOutline04.text = tooltip.text.text;
					tooltip.textOutline01.transform.position = tooltip.textOutline02.transform.position = tooltip.textOutline03.transform.position = tooltip.textOutline04.transform.position = tooltip.text.transform.position - new Vector3(0f,0f,1f);
					tooltip.textOutline01.transform.parent = tooltip.textOutline02.transform.parent = tooltip.textOutline03.transform.parent = tooltip.textOutline04.transform.parent = tooltip.mainObj.transform;
				break;
				case Style.Shadow:
					tooltip.textOutline01 = Instantiate(textShadowPrefab).GetComponent<GUIText>();
					tooltip.textOutline01.pixelOffset += new Vector2(-1f,-1f);
					if(defaultSize != -1){
						tooltip.textOutline01.fontSize = _size;
					}
					tooltip.textOutline01.text = tooltip.text.text;
					tooltip.textOutline01.transform.parent = tooltip.mainObj.transform;
					tooltip.textOutline01.transform.position = tooltip.text.transform.position - new Vector3(0f,0f,1f);
				break;
			}

			tooltips.Add(name,tooltip);
		}
		else{
			// Only text, positions and sizes are updated here. The copies that the current style
			// needs must already exist from creation, and the frame pieces must exist when
			// buildBackground is set.
			tooltip = tooltips[name] as Tooltip;
			if(defaultSize != -1){
				tooltip.text.fontSize = _size;
				// Unity object checks skip copies the creation style never made.
				if(tooltip.textOutline01){
					tooltip.textOutline01.fontSize = _size;
				}
				if(tooltip.textOutline02){
					tooltip.textOutline02.fontSize = _size;
				}
				if(tooltip.textOutline03){
					tooltip.textOutline03.fontSize = _size;
				}
				if(tooltip.textOutline04){
					tooltip.textOutline04.fontSize = _size;
				}
			}
			// Here the blank check runs before resolution. The placeholder then passes through the
			// chain below and is shown literally.
			if(text.Trim() == string.Empty){
				text = " - KEIN TOOLTIP - ";
				tooltip.text.text = text;
			}
			int iResult = 0;
			if(int.TryParse(text, out iResult)){
				tooltip.text.text = Data.aText[iResult];
			}
			else if(text == "none"){
				tooltip.text.text = string.Empty;
			}
			else{
				tooltip.text.text = text;
			}
			if(buildBackground){
				tooltip.left.transform.parent = tooltip.mainObj.transform;
				tooltip.right.transform.parent = tooltip.mainObj.transform;
				tooltip.middle.transform.parent = tooltip.mainObj.transform;
				tooltip.left.transform.localPosition = new Vector3(0f,0f,5f);
				tooltip.right.transform.localPosition = new Vector3(0f,0f,5f);
				tooltip.middle.transform.localPosition = new Vector3(0f,0f,5f);
			}
			tooltip.text.transform.parent = tooltip.mainObj.transform;
			tooltip.text.transform.localPosition = new Vector3(0f,0f,7f);
			
			switch (style){
				case Style.Outline_x2:
					tooltip.textOutline01.text = tooltip.textOutline02.text = tooltip.text.text;
					tooltip.textOutline01.transform.position = tooltip.textOutline02.transform.position = tooltip.text.transform.position - new Vector3(0f,0f,1f);
					tooltip.textOutline01.transform.parent = tooltip.textOutline02.transform.parent = tooltip.mainObj.transform;
				break;
			case Style.Outline_x4:
					tooltip.textOutline01.text = tooltip.textOutline02.text = tooltip.textOutline03.text = tooltip.textOutline04.text = tooltip.text.text;
					tooltip.textOutline01.transform.position = tooltip.textOutline02.transform.position = tooltip.textOutline03.transform.position = tooltip.textOutline04.transform.position = tooltip.text.transform.position - new Vector3(0f,0f,1f);
					tooltip.textOutline01.transform.parent = tooltip.textOutline02.transform.parent = tooltip.textOutline03.transform.parent = tooltip.textOutline04.transform.parent = tooltip.mainObj.transform;
				break;
				case Style.Shadow:
					tooltip.textOutline01.text = tooltip.text.text;
					tooltip.textOutline01.transform.parent = tooltip.mainObj.transform;
					tooltip.textOutline01.transform.position = tooltip.text.transform.position - new Vector3(0f,0f,1f);
				break;
			}
		}

		// The label's pixel rect on screen drives both the frame layout and the clamping.
		Rect textRect = tooltip.text.GetScreenRect();

		if(buildBackground){
			// The frame is centred on the root. For a 100x20 text the middle runs from x -50 with
			// width 100 at y -12, and the left cap ends at -50. The middle takes its height from
			// the left piece's inset as it stands before the left piece is reset on the next line.
			tooltip.middle.GetComponent<GUITexture>().pixelInset = new Rect(-textRect.width/2f,-textRect.height/2f-2f,textRect.width,tooltip.left.GetComponent<GUITexture>().pixelInset.height);
			tooltip.left.GetComponent<GUITexture>().pixelInset = new Rect(-textRect.width/2f - leftDefault.width,-textRect.height/2f - 2f,leftDefault.width,leftDefault.height);
			tooltip.right.GetComponent<GUITexture>().pixelInset = new Rect(rightDefault.x + textRect.width/2f,-textRect.height/2f-2f,rightDefault.width,rightDefault.height);
		}
		
		//height

		if(position.y*Screen.height + textRect.height > Screen.height){
			// y times Screen.height gives pixels. With H 600, text height 30 and y 0.98, 588+30
			// exceeds 600, so y becomes 570/600-0.01 = 0.94.
			position = new Vector3(position.x,(Screen.height-textRect.height)/Screen.height - distanceToScreenBorder,position.z);
		}
		else if(position.y*Screen.height - textRect.height < 0){
			// Bottom case: with height 30 and H 600, y becomes 30/600+0.01 = 0.06.
			position = new Vector3(position.x, textRect.height/Screen.height + distanceToScreenBorder, position.z);
		}

		if(position.x*Screen.width + textRect.width > Screen.width){
			// The test uses the full text width, but the new x uses half of it. With W 800, width
			// 200 and x 0.9, 920 exceeds 800, so x becomes 700/800-0.01 = 0.865.
			position = new Vector3((Screen.width-textRect.width/2f)/Screen.width - distanceToScreenBorder,position.y,position.z);
		}
		else if(position.x*Screen.width - textRect.width < 0f){
			// Left case: x becomes 100/800+0.01 = 0.135 for the same width.
			position = new Vector3(textRect.width/2f/Screen.width + distanceToScreenBorder,position.y,position.z);
		}
		// For reference-based calls, z is the viewport depth from WorldToViewportPoint; otherwise
		// it is the z the caller passed.
		tooltip.mainObj.transform.position = position;
		if(reference != null){
			// Only overwritten when a reference is given, so updates without one keep the earlier
			// reference.
			tooltip.worldReference = reference;
		}
	}

	public void DestroyTooltip(string name){
		// Unknown names are ignored. Destroying mainObj also removes the frame, text and copies,
		// since all are parented to it.
		if(tooltips.Contains(name)){
			Tooltip tooltip = tooltips[name] as Tooltip;
			Destroy(tooltip.mainObj);
			tooltips.Remove(name);
		}
	}

	/// <summary>
	/// Holds the objects of one tooltip. This class never sets size.
	/// </summary>
	public class Tooltip{
		public GameObject mainObj;
		public GameObject left;
		public GameObject right;
		public GameObject middle;
		public GUIText text;
		public GUIText textOutline01;
		public GUIText textOutline02;
		public GUIText textOutline03;
		public GUIText textOutline04;
		public GameObject worldReference;
		public float size;
	}
}
