/*
 * A touch joystick read from screen offsets. Start stores the screen position of this object as
 * the centre and does not update it later. Each frame the first touch whose raycast hits an object
 * named like clickPlane sets xDirection and yDirection to its pixel offset from that centre times
 * sensitivity over 100; without such a touch both are zero. positionStick then moves the Stick
 * model within a clamped square.
 */
using UnityEngine;

[AddComponentMenu("Main/Input/Virtual Joystick")]
public class VirtualJoystick_v2 : MonoBehaviour
{
	public float xSensitive = 10f;

	public float ySensitive = 10f;

	public bool joystickOn;

	public bool useJoystick = true;

	public Vector3 position;

	public GameObject clickPlane;

	public float xDirection;

	public float yDirection;

	private float hitdist = 1000f;

	private Ray ray;

	private RaycastHit info;

	public GameObject cam;

	public GameObject Stick;

	public int touchCount;

	private Touch touch;

	private bool noHit;

	private void Start()
	{
		position = cam.GetComponent<Camera>().WorldToScreenPoint(gameObject.transform.position);
	}

	private void Update()
	{
		touchCount = Input.touchCount;
		noHit = true;
		if (touchCount > 0)
		{
			for (int i = 0; i < touchCount; i++)
			{
				// Once one touch hits, later touches are skipped; touches that missed before it
				// set zero and are overwritten.
				if (noHit)
				{
					touch = Input.GetTouch(i);
					ray = cam.GetComponent<Camera>().ScreenPointToRay(new Vector3(touch.position.x, touch.position.y, 0f));
					if (Physics.Raycast(ray, out info, hitdist) && clickPlane.name == info.transform.name)
					{
						// Example: with xSensitive 10, a touch 20 pixels right of centre gives 2;
						// 40 pixels gives 4, which only the stick position clamps.
						xDirection = (touch.position.x - position.x) * (xSensitive / 100f);
						yDirection = (touch.position.y - position.y) * (ySensitive / 100f);
						noHit = false;
					}
					else
					{
						xDirection = 0f;
						yDirection = 0f;
					}
				}
			}
		}
		else
		{
			xDirection = 0f;
			yDirection = 0f;
		}
		positionStick();
	}

	private void positionStick()
	{
		// Clamps each axis to the range -2.75 to 2.75 for display only; xDirection and yDirection
		// keep their unclamped values. Screen y drives local z, and the height stays at 0.4.
		float x = ((!(xDirection > 2.75f)) ? ((!(xDirection < -2.75f)) ? xDirection : (-2.75f)) : 2.75f);
		float y = ((!(yDirection > 2.75f)) ? ((!(yDirection < -2.75f)) ? yDirection : (-2.75f)) : 2.75f);
		Stick.gameObject.transform.localPosition = new Vector3(x, 0.4f, y);
	}
}
