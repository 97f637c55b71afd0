/*
 * Tracks click blocking, a double-click countdown and a pointer speed factor, and maps a world
 * direction onto the player's ten local climb directions. MapCameraToPlayerDirection measures the
 * angle between the given vector and each player axis or diagonal and returns them sorted nearest
 * first. getNext then reads the head of that list and turns it into a ClimbHandler.ClimbDirection
 * when it lies within a threshold. Click outcomes are passed on to
 * ScriptInterpreter.EndClickEvent, and OptionsGotChanged picks the speed factor that matches the
 * current control scheme.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Main/Input/Input Manager")]
public class InputManager : MonoBehaviour
{
	/// <summary>
	/// Pairs a direction name with the angle in degrees between a test vector and that direction;
	/// the constructor takes the name first and the angle second.
	/// </summary>
	public class Angle
	{
		public string name;

		public float angle;

		public Angle(string direction, float degrees)
		{
			angle = degrees;
			name = direction;
		}
	}

	[HideInInspector]
	public InputInterpreter inputInterpreter;

	[HideInInspector]
	public GameObject savedSelection;

	/// <summary>
	/// Set by BlockClickOnce and cleared only by DeBlockClick here, so it stays set until something
	/// calls DeBlockClick.
	/// </summary>
	public bool blockClick;

	public float _globalMouseSpeedFactor = 3.5f;

	public float _globalGamePadSpeedFactor = 0.4f;

	[HideInInspector]
	public float globalMouseSpeedFactor = 3f;

	/// <summary>
	/// A value at or below zero means no countdown is running; -1 is the idle starting value.
	/// </summary>
	public float doubleClickTimer = -1f;

	public float doubleClickTime = 0.4f;

	public int selectionIndex = -1;

	private void Start()
	{
	}

	protected virtual void Update()
	{
		// Counts down only while positive, so the timer stops at the first value at or below zero
		// and never keeps falling.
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

	/// <summary>
	/// Reads and may consume entries of a list from MapCameraToPlayerDirection, and rebuilds
	/// nothing. If the nearest angle is above the threshold the answer is Nothing, even when a
	/// farther entry has a known name. An empty list makes list[0] throw.
	/// </summary>
	public ClimbHandler.ClimbDirection getNext(List<Angle> list, float treshold)
	{
		if (list[0].angle > treshold)
		{
			return ClimbHandler.ClimbDirection.Nothing;
		}
		// Example: a vector 30 degrees from up, tilted toward left, gives up 30 and leftUp 15, so
		// leftUp heads the list and LeftUp is returned if 15 is within the threshold.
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
			// Reached only for names outside the ten cases; it drops that entry from the caller's
			// list and retries with the ClimbHandler's differentAngle as the new threshold.
			list.RemoveAt(0);
			return getNext(list, Data.Player.GetComponent<ClimbHandler>().differentAngle);
		}
	}

	/// <summary>
	/// Vector3.Angle normalises both vectors, so the unnormalised diagonals such as right plus up
	/// act as 45-degree directions between their two axes.
	/// </summary>
	public List<Angle> MapCameraToPlayerDirection(Vector3 vector)
	{
		List<Angle> list = new List<Angle>();
		float angleUp = Vector3.Angle(vector, Data.Player.transform.up);
		float angleDown = Vector3.Angle(vector, -Data.Player.transform.up);
		float angleLeft = Vector3.Angle(vector, -Data.Player.transform.right);
		float angleRight = Vector3.Angle(vector, Data.Player.transform.right);
		float angleForward = Vector3.Angle(vector, Data.Player.transform.forward);
		float angleBack = Vector3.Angle(vector, -Data.Player.transform.forward);
		float angleLeftUp = Vector3.Angle(vector, -Data.Player.transform.right + Data.Player.transform.up);
		float angleLeftDown = Vector3.Angle(vector, -Data.Player.transform.right - Data.Player.transform.up);
		float angleRightUp = Vector3.Angle(vector, Data.Player.transform.right + Data.Player.transform.up);
		float angleRightDown = Vector3.Angle(vector, Data.Player.transform.right - Data.Player.transform.up);
		list.Add(new Angle("up", angleUp));
		list.Add(new Angle("down", angleDown));
		list.Add(new Angle("left", angleLeft));
		list.Add(new Angle("right", angleRight));
		list.Add(new Angle("forward", angleForward));
		list.Add(new Angle("back", angleBack));
		list.Add(new Angle("leftUp", angleLeftUp));
		list.Add(new Angle("leftDown", angleLeftDown));
		list.Add(new Angle("rightUp", angleRightUp));
		list.Add(new Angle("rightDown", angleRightDown));
		// List.Sort is not stable, so two equal angles may come out in either order.
		list.Sort(CompareAngles);
		return list;
	}

	/// <summary>
	/// Orders null entries before any Angle, then sorts by ascending angle.
	/// </summary>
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
