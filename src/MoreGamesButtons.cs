/*
 * Shows or hides a canvas, or opens a store link ending in id, depending on _action. Open and
 * Close set the shared MenuButton.blocked flag.
 */
using UnityEngine;
using System;

public class MoreGamesButtons : MonoBehaviour {
	public string id;
	public GameObject canvas; 
	public enum NewAction {Open, Close, URL};
	public NewAction _action;
	void Start()
	{
		if (canvas)
		{
			canvas.SetActive(false);	
		}
	}
	
	
	public void Action()
	{
		switch (_action)
		{
			case NewAction.Open:
				// The Open and Close cases do not check canvas for null, unlike Start.
				canvas.SetActive(true);
				break;
				
			case NewAction.Close:
				canvas.SetActive(false);
				break;
				case NewAction.URL:
				print("BAM");
				Application.OpenURL("itms-apps://itunes.apple.com/app/id"+id);
				break;
				
		}
	}
	
	public void Open()
	{
		MenuButton.blocked=true;
	}
	public void Close()
	{
		MenuButton.blocked=false;
	}
}
