/*
 * Keeps a rig camera at a chosen distance behind and beside its pivot, working through the
 * A3MasterCam found on the same object. Each physics step first picks target values: with
 * collision enabled and the camera manager in collision mode, raycasts shorten the back distance
 * and the side offset to the nearest obstacle, otherwise the master cam's preferred values are
 * used. The scroller, strafer and adjuster transforms are then eased toward those targets, and the
 * targets are kept for the next step to choose its easing speed. Last, renderers on a chosen mesh
 * are switched off while the camera is very close.
 */
using UnityEngine;

public class A3MCScroll : MonoBehaviour
{

	public class ToggleDistance
	{

		public bool enableToggleDistance = true;
		public string FPSKeyInput = "g";
		public bool lockDistanceWhenToggled;
		public float FPSDistance;

	};

	public class MeshHiding
	{

		public bool enableMeshHiding;
		public float MeshHideDistance = 0.5f;
		public bool hideAllChildMesh = true;
		public GameObject meshObject;

	};





	public bool enableWheelScrolling = true;
	public float mouseSpeed = 0.5f;
	public float scrollSpeed = 1.0f; //value between zero and one

	public bool enableCameraCollision;
	/// <summary>
	/// Smallest back distance allowed while collision is active; a nearer hit is raised to this
	/// value.
	/// </summary>
	public float LimitInner;
	/// <summary>
	/// Length of each back ray and the start value of the nearest-hit search, so obstacles beyond
	/// it are ignored.
	/// </summary>
	public float LimitOuter = 15.0f;
	public MeshHiding meshHiding = new MeshHiding ();
	public ToggleDistance toggleDistance = new ToggleDistance ();

	private bool activateFPS;

	public float speedFactor = 1.0f; //Value between 0 and infinite
	/// <summary>
	/// Target back distance and side offset for the current step; the side offset is kept as a
	/// negative number.
	/// </summary>
	private float setDistance;
	private float setSideDistance;
	/// <summary>
	/// Targets from the previous step, compared with the new ones to pick an easing speed; both
	/// start at zero.
	/// </summary>
	private float oldSetDistance;
	private float oldSetSideDistance;
	private float setHeightDistance;

	private A3MasterCam mc;

	private Component[] rends;



	void Awake()
	{

		// Every step reads rig parts from this component, so it must sit on the same object.
		mc = gameObject.GetComponent<A3MasterCam> ();

	}

	void Start ()
	{

	}

	void FixedUpdate ()
	{

		if (enableCameraCollision && CameraManager.dynamicMode == CameraManager.DynamicMode.COLLISION) {

			var hitCheck = false;
			var _shortest = LimitOuter;
			// Casts from the strafer toward each back collider and keeps the nearest hit; with no
			// hit _shortest stays at LimitOuter.
			for (int i = 0; i < mc.backColliders.Length; i++) {

				Vector3 heading;

				heading = mc.backColliders [i].transform.position - mc.straferObject.transform.position;
				Debug.DrawRay (mc.straferObject.transform.position, heading, Color.red);
				RaycastHit hit;
				if (Physics.Raycast (mc.straferObject.transform.position, heading, out hit, LimitOuter, mc.collisionLayerMask)) {
					if (_shortest > hit.distance) {
						_shortest = hit.distance;
					}
					hitCheck = true;
				}
			}

			// A hit only counts when it is nearer than the preferred distance, so the camera never
			// goes farther out than preferred.
			if (hitCheck && _shortest < mc.preferredDistance) {
				setDistance = _shortest;
			} else {
				setDistance = mc.preferredDistance;
			}


			if (setDistance < LimitInner) {
				setDistance = LimitInner;
			}



			hitCheck = false;
			_shortest = LimitOuter;
			var heading1 = mc.baseSideCollider.transform.position - mc.scroller.transform.position;
			Debug.DrawRay (mc.scroller.transform.position, heading1, Color.blue);
			RaycastHit hit2;
			// Anything between the scroller and the side collider within the back distance
			// collapses the side offset to zero, and the other side rays are skipped.
			if (Physics.Raycast (mc.scroller.transform.position, heading1, out hit2, setDistance, mc.collisionLayerMask)) {
				hitCheck = true;
				_shortest = 0;

			} else {

				for (int i = 0; i < mc.cameraColliders.Length; i++) {
					heading1 = mc.cameraColliders [i].transform.position - mc.baseSideCollider.transform.position;
					Debug.DrawRay (mc.baseSideCollider.transform.position, heading1, Color.blue);
					RaycastHit hit3;
					// Side rays reach only 3 units, so obstacles farther away leave the offset at
					// its preferred value.
					if (Physics.Raycast (mc.baseSideCollider.transform.position, heading1, out hit3, 3f, mc.collisionLayerMask)) {
						if (_shortest >= hit3.distance) {
							_shortest = hit3.distance;
						}
						hitCheck = true;
					}
				}

				heading1 = mc.cameraSideCollider.transform.position - mc.cam.transform.position;
				Debug.DrawRay (mc.cam.transform.position, heading1, Color.blue);
				RaycastHit hit4;
				if (Physics.Raycast (mc.cam.transform.position, heading1, out hit4, 3f, mc.collisionLayerMask)) {
					if (_shortest >= hit4.distance) {
						_shortest = hit4.distance;
					}
					hitCheck = true;
				}
			}

			if (hitCheck && _shortest < mc.preferredSideDistance) {

				// Negated so the strafer moves along negative local x; a hit at 0.8 with a
				// preferred 1.5 gives -0.8.
				setSideDistance = _shortest * -1;

			} else {
				setSideDistance = mc.preferredSideDistance * -1;
			}
		} else {
			setDistance = mc.preferredDistance;
			setSideDistance = mc.preferredSideDistance * -1;
		}


		// When the FPS toggle is active its fixed distance replaces the collision result, and the
		// LimitInner clamp does not apply to it.
		if (activateFPS) {

			setDistance = toggleDistance.FPSDistance;

		}

		float tempScrollSpeed;
		float tempStrafeSpeed;
		// A growing target (camera backing off, or side offset moving toward zero) eases at
		// speedFactor, a shrinking one at scrollSpeed; Mathf.Lerp clamps its factor to 0..1, so a
		// factor of 1 or more jumps straight to the target.
		if (setDistance > oldSetDistance) {

			tempScrollSpeed = speedFactor;
		} else {
			tempScrollSpeed = scrollSpeed;
		}

		if (setSideDistance > oldSetSideDistance) {

			tempStrafeSpeed = speedFactor;
		} else {
			tempStrafeSpeed = scrollSpeed;
		}


		// Works on the size of z and negates it, so the scroller stays behind its parent; z -4,
		// target 2 and speed 0.5 give Lerp(4, 2, 0.5) = 3, so z becomes -3.
		mc.scroller.transform.localPosition = new Vector3 (mc.scroller.transform.localPosition.x, mc.scroller.transform.localPosition.y, Mathf.Lerp (Mathf.Abs (mc.scroller.transform.localPosition.z), setDistance, tempScrollSpeed) * -1);
		mc.straferObject.transform.localPosition = new Vector3 (Mathf.Lerp (mc.straferObject.transform.localPosition.x, setSideDistance, tempStrafeSpeed), mc.straferObject.transform.localPosition.y, mc.straferObject.transform.localPosition.z);
		// Raises the adjuster as side room shrinks, toward (preferredSideDistance +
		// setSideDistance) / 1.5; preferred 1.5 with offset 0 gives 1, no obstacle gives 0.
		mc.adjuster.transform.localPosition = new Vector3 (mc.adjuster.transform.localPosition.x, Mathf.Lerp (mc.adjuster.transform.localPosition.y, (mc.preferredSideDistance - (-1 * setSideDistance)) / 1.5f, tempStrafeSpeed), mc.adjuster.transform.localPosition.z);

		oldSetDistance = setDistance;
		oldSetSideDistance = setSideDistance;

		if (meshHiding.enableMeshHiding) {
			// The scroller's z is negative, so this holds when the camera is within
			// MeshHideDistance of its pivot; with 0.5, z -0.3 hides. meshObject must be set when
			// hiding is on, and renderers are fetched again every step.
			if (mc.scroller.transform.localPosition.z > meshHiding.MeshHideDistance * -1) {
				if (meshHiding.hideAllChildMesh) {
					rends = meshHiding.meshObject.GetComponentsInChildren (typeof(Renderer));
					foreach (Renderer rend in rends) {
						rend.enabled = false;
					}
				} else {
					meshHiding.meshObject.GetComponent<Renderer> ().enabled = false;
				}
			} else {
				if (meshHiding.hideAllChildMesh) {
					rends = meshHiding.meshObject.GetComponentsInChildren (typeof(Renderer));
					foreach (Renderer rend in rends) {
						rend.enabled = true;

					}
				} else {
					meshHiding.meshObject.GetComponent<Renderer> ().enabled = true;
				}
			}

		}

	}

}
