using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Main/Input/Input Manager")]
public class InputManager : MonoBehaviour
{
	public class Angle
	{
		public string name;

		public float angle;

		public Angle(string n, float i)
		{
			angle = i;
			name = n;
		}
	}

	[HideInInspector]
	public InputInterpreter inputInterpreter;

	[HideInInspector]
	public GameObject savedSelection;

	public bool blockClick;

	public float _globalMouseSpeedFactor = 3.5f;

	public float _globalGamePadSpeedFactor = 0.4000000059604645f;

	[HideInInspector]
	public float globalMouseSpeedFactor = 3f;

	public float doubleClickTimer = -1f;

	public float doubleClickTime = 0.4000000059604645f;

	public int selectionIndex = -1;

	private void Start()
	{
	}

	protected virtual void Update()
	{
		if (doubleClickTimer > 0f)
		{
			doubleClickTimer -= Time.deltaTime;
		}
	}

	public void BlockClickOnce()
	{
		blockClick = true;
	}

	public void DeBlockClick()
	{
		blockClick = false;
	}

	public void ReportClickEventResult()
	{
		ScriptInterpreter.EndClickEvent(false);
	}

	public void ReportClickEventResult(bool result)
	{
		ScriptInterpreter.EndClickEvent(result);
	}

	public ClimbHandler.ClimbDirection getNext(List<Angle> list, float treshold)
	{
		if (list[0].angle > treshold)
		{
			return ClimbHandler.ClimbDirection.Nothing;
		}
		switch (list[0].name)
		{
		case "up":
			return ClimbHandler.ClimbDirection.Up;
		case "down":
			return ClimbHandler.ClimbDirection.Down;
		case "left":
			return ClimbHandler.ClimbDirection.Left;
		case "right":
			return ClimbHandler.ClimbDirection.Right;
		case "forward":
			return ClimbHandler.ClimbDirection.Forward;
		case "back":
			return ClimbHandler.ClimbDirection.Back;
		case "leftUp":
			return ClimbHandler.ClimbDirection.LeftUp;
		case "leftDown":
			return ClimbHandler.ClimbDirection.LeftDown;
		case "rightUp":
			return ClimbHandler.ClimbDirection.RightUp;
		case "rightDown":
			return ClimbHandler.ClimbDirection.RightDown;
		default:
			list.RemoveAt(0);
			return getNext(list, Data.Player.GetComponent<ClimbHandler>().differentAngle);
		}
	}

	public List<Angle> MapCameraToPlayerDirection(Vector3 vector)
	{
		List<Angle> list = new List<Angle>();
		float val = Vector3.Angle(vector, Data.Player.transform.up);
		float val2 = Vector3.Angle(vector, -Data.Player.transform.up);
		float val3 = Vector3.Angle(vector, -Data.Player.transform.right);
		float val4 = Vector3.Angle(vector, Data.Player.transform.right);
		float val5 = Vector3.Angle(vector, Data.Player.transform.forward);
		float val6 = Vector3.Angle(vector, -Data.Player.transform.forward);
		float val7 = Vector3.Angle(vector, -Data.Player.transform.right + Data.Player.transform.up);
		float val8 = Vector3.Angle(vector, -Data.Player.transform.right - Data.Player.transform.up);
		float val9 = Vector3.Angle(vector, Data.Player.transform.right + Data.Player.transform.up);
		float val10 = Vector3.Angle(vector, Data.Player.transform.right - Data.Player.transform.up);
		list.Add(new Angle("up", val));
		list.Add(new Angle("down", val2));
		list.Add(new Angle("left", val3));
		list.Add(new Angle("right", val4));
		list.Add(new Angle("forward", val5));
		list.Add(new Angle("back", val6));
		list.Add(new Angle("leftUp", val7));
		list.Add(new Angle("leftDown", val8));
		list.Add(new Angle("rightUp", val9));
		list.Add(new Angle("rightDown", val10));
		list.Sort(CompareAngles);
		return list;
	}

	private static int CompareAngles(Angle x, Angle y)
	{
		if (x == null)
		{
			if (y == null)
			{
				return 0;
			}
			return -1;
		}
		if (y == null)
		{
			return 1;
		}
		return x.angle.CompareTo(y.angle);
	}

	public void OptionsGotChanged()
	{
		if (Options.isKeyboardControl())
		{
			globalMouseSpeedFactor = _globalMouseSpeedFactor;
		}
		else
		{
			globalMouseSpeedFactor = _globalGamePadSpeedFactor;
		}
	}
}
