/*
 * Turns touches on this object into a per-frame button state. Each frame every touch is raycast
 * from cam, and a hit counts only if the hit transform's name equals this GameObject's name. While
 * touched the state steps from nothing to down to press; once no touch hits it, press or down
 * becomes up and up becomes nothing on the next frame. Example: touch for two frames and lift
 * gives down, press, up, nothing.
 */
using UnityEngine;

[AddComponentMenu("Main/Input/Touch Button")]
public class TouchButton : MonoBehaviour
{
	public InputInterpreter.ButtonAction clicked;

	private float hitdist = 1000f;

	private Ray ray;

	private RaycastHit info;

	public GameObject cam;

	public int touchCount;

	private Touch touch;

	private bool thisClicked;

	private void Start()
	{
	}

	private void Update()
	{
		touchCount = Input.touchCount;
		if (touchCount > 0)
		{
			for (int i = 0; i < touchCount; i++)
			{
				touch = Input.GetTouch(i);
				ray = cam.GetComponent<Camera>().ScreenPointToRay(new Vector3(touch.position.x, touch.position.y, 0f));
				if (Physics.Raycast(ray, out info, hitdist) && gameObject.name == info.transform.name)
				{
					thisClicked = true;
					// The down check runs before the nothing check, so one touch advances one step
					// per frame; two fingers on the button in one frame jump from nothing straight
					// to press.
					if (clicked == InputInterpreter.ButtonAction.down)
					{
						clicked = InputInterpreter.ButtonAction.press;
						print("press");
					}
					if (clicked == InputInterpreter.ButtonAction.nothing)
					{
						clicked = InputInterpreter.ButtonAction.down;
						print("down");
					}
				}
			}
			if (!thisClicked)
			{
				if (clicked == InputInterpreter.ButtonAction.up)
				{
					clicked = InputInterpreter.ButtonAction.nothing;
				}
				if (clicked == InputInterpreter.ButtonAction.press || clicked == InputInterpreter.ButtonAction.down)
				{
					clicked = InputInterpreter.ButtonAction.up;
					print("up");
				}
			}
			else
			{
				// Reset so the next frame starts out as not hit.
				thisClicked = false;
			}
		}
		// With no touches at all the same release steps apply.
		if (touchCount != 0)
		{
			return;
		}
		if (clicked == InputInterpreter.ButtonAction.up)
		{
			clicked = InputInterpreter.ButtonAction.nothing;
		}
		if (clicked == InputInterpreter.ButtonAction.press || clicked == InputInterpreter.ButtonAction.down)
		{
			clicked = InputInterpreter.ButtonAction.up;
			print("up");
		}
	}
}
