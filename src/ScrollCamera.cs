/*
 * Moves the view over a backdrop by writing into the camera's projection matrix instead of its
 * transform: m02 shifts the picture sideways, m12 vertically, and m22 with m32 form a zoom value
 * kept between -1 and 0. After Awake and InitializePlayer derive aspect limits and start offsets,
 * Update tracks the no-zoom box and mouse dragging, FixedUpdate follows the player and picks a
 * zoom speed that StartZoom applies, and LateUpdate shifts parallax objects by how far the matrix
 * moved since a snapshot. GetZoomPoint pushes the current view onto zoomPoints and starts a timed
 * flight stepped in FixedUpdate, and ZoomBack replays saved views in reverse.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


public class ScrollCamera : MonoBehaviour {

		/// <summary>
		/// Multiplies both size arguments of createBackground before the plane is sized and placed.
		/// </summary>
		public float globalScaleFactor = 1;
		/// <summary>
		/// Viewport offset that Awake applies on either side of each parallax element, once along x
		/// and once along viewport depth, to get the endpoints LateUpdate interpolates between.
		/// </summary>
		public float parallaxScrollDistance = 1;
		[HideInInspector]
		public float beginZoomingDepth = 1;
		/// <summary>
		/// Decay factor for the vertical speed boost in ScrollingUpAndDown; the boost is multiplied
		/// by it each frame and held between this value and 2.
		/// </summary>
		public float scrollingBuffer = 0.92f;
		public float zoomingBuffer = 0.7f;
		/// <summary>
		/// Gates the player-following scroll and zoom in FixedUpdate; cleared by a mouse-key press,
		/// ignorePlayer, notActive and ZoomToPoint, and set again in Update once the player has
		/// moved.
		/// </summary>
		[HideInInspector]
		public bool automaticScrolling = true;
		/// <summary>
		/// Depth value whose negative reciprocal is the lowest m22 that StartZoom and
		/// inZoneZooming(bool) allow while keepZoom is set, e.g. 2 gives -0.5; GetZoomPoint and
		/// ZoomBack overwrite it with the target depth of a flight.
		/// </summary>
		[HideInInspector]
		public float zoomFactor = 2;
		/// <summary>
		/// Percentage of the horizontal offset limit after which Scrolling starts slowing down; 40
		/// means damping begins at 40 percent of the limit and reaches zero at the limit.
		/// </summary>
		public float marginBuffer = 40.0f;
		private bool getZoomBegin = true;
		/// <summary>
		/// Divisor in the per-step speeds of Scrolling and the automatic zoom, so doubling it
		/// halves each step.
		/// </summary>
		public float scrollAndZoomTimeToTarget = 2;
		/// <summary>
		/// Smallest gap, in m02 units, between the horizontal offset and the player's mapped
		/// viewport x that Scrolling still acts on.
		/// </summary>
		public float scrollTolerance = 0.08f;

		/// <summary>
		/// Inspector description of the backdrop: width and height give planeAspect and
		/// screenOrigin, and name is how GetZoomPoint and GetPlanarPosition find the plane object.
		/// </summary>
		[System.Serializable]
				public class Background
		{
			public float planeWidth;
			public float planeHeight;
			public GameObject plane;
			public Shader shader;
			public string name = "Background";
		}

		/// <summary>
		/// Per-element parallax data; obj must be set, since Awake reads its position for every
		/// entry.
		/// </summary>
		[System.Serializable]
				public class parallaxObject
		{
				public GameObject obj;
				public float parallaxFactor;
				/// <summary>
				/// Viewport point of obj captured in Awake; the four endpoints below are world
				/// points around it whose midpoints equal obj's starting position.
				/// </summary>
				[HideInInspector]
				public Vector3 viewport;
				[HideInInspector]
				public Vector3 scrollStart;
				[HideInInspector]
				public Vector3 scrollEnd;
				[HideInInspector]
				public Vector3 zoomStart;
				[HideInInspector]
				public Vector3 zoomEnd;
				[HideInInspector]
				public float scrollDistance = 1;
				[HideInInspector]
				public float zoomDistance = 1;
		}

	/// <summary>
	/// One remembered view for ZoomBack: the m02 and m12 offsets as position, the depth -1/m22 and
	/// the flight time.
	/// </summary>
	public class ZoomPoint
	{
		public Vector2 position;
		public float zoomDepth;
		public float time;
	}

		/// <summary>
		/// Manager taken from Data in Awake; supplies zoomSpeed, scrollSpeed, scrollAreaInPercent,
		/// mouseScrollFactor and the blackBands switch that picks between two sets of zoom limits.
		/// </summary>
		private ScrollCamera_Manager script;

		private SceneManagerClasses.SceneManager_Data dataScript;

	public Camera cam;

	/// <summary>
	/// Replaced by Data.Player in InitializePlayer and whenever it is null in Update.
	/// </summary>
	public GameObject player;

	/// <summary>
	/// When set, FixedUpdate clears automaticScrolling on every step, so the camera stops
	/// following.
	/// </summary>
	public bool ignorePlayer;

	/// <summary>
	/// InitializePlayer zeroes both offsets instead of starting at the player, but only when
	/// planeAspect is at least camAspect.
	/// </summary>
	public bool startCentered;
	/// <summary>
	/// Camera aspect read once in Awake; every scroll and zoom limit derives from it.
	/// </summary>
	[HideInInspector]
	public float camAspect;
	/// <summary>
	/// Width over height of the background, e.g. 1920 by 1080 gives about 1.778.
	/// </summary>
	[HideInInspector]
	public float planeAspect;
	/// <summary>
	/// Half the surplus of plane aspect over camera aspect: 1.778 and 1.333 give 0.222, and
	/// 2*scrollAspect/camAspect = 0.333 is then the horizontal offset limit at m22 = -1. It is
	/// negative when the plane is narrower than the camera.
	/// </summary>
	[HideInInspector]
	public float scrollAspect;

	/// <summary>
	/// Static, so shared by every ScrollCamera; holds a recent m22 and sets the offset limits,
	/// horizontal ±(2*scrollAspect/camAspect + 1 + value) and vertical ±(1 + value), e.g. -0.5
	/// gives ±0.833 and ±0.5.
	/// </summary>
	public static float zoom_scrollBorder;

	/// <summary>
	/// Object whose viewport depth divides the player's in deltaDistance; falls back to the player.
	/// </summary>
	public GameObject zoomOrigin;

	/// <summary>
	/// Added to the player's position for playerViewport and deltaDistance; Scrolling's own player
	/// lookup leaves it out.
	/// </summary>
	public Vector3 playerPositionOffset;

	public Background backgroundPlane;

	public parallaxObject[] parallaxElements;

	/// <summary>
	/// Refreshed each Update and read by Scrolling, inZoneScrolling and ScrollingUpAndDown to pick
	/// direction and strength.
	/// </summary>
	private Vector3 playerViewport;

	private Vector3 playerOrigin;

	private bool zoomout_enabled;

	private bool upDownScrolling_enabled;

		/// <summary>
		/// Player depth relative to zoomOrigin's depth plus 1/m22, e.g. equal depths and m22 = -0.5
		/// give 1 - 2 = -1; with keepZoom the stored flight difference is added.
		/// </summary>
		private float deltaDistance = new float();

		/// <summary>
		/// m02 and m22 snapshots taken by GetParallaxValues; LateUpdate measures parallax from
		/// them.
		/// </summary>
		private float cameraScrollvalueForParallax;

		private float cameraZoomvalueForParallax;

		/// <summary>
		/// Stays false for about half a second after the player is ready; until then Update starts
		/// another GetParallaxValues every frame.
		/// </summary>
		private bool startParallax;

		/// <summary>
		/// Set once InitializePlayer has run; Update and FixedUpdate skip all player work before
		/// that.
		/// </summary>
		[HideInInspector]
		public bool ready = false;

		/// <summary>
		/// Player position captured while dragging; Update turns following back on as soon as the
		/// player differs from it. Before any drag it is the zero vector.
		/// </summary>
		private Vector3 currentPlayerPosition;

		private Vector3 currentMousePosition;

		public KeyCode mouseScrollKey;

		/// <summary>
		/// Awake swaps the manager's speeds for 0.6 and 0.8 while this is set, keeping the
		/// originals in tempZoomSpeed and tempScrollSpeed; InstantScrolling restores them after
		/// half a second.
		/// </summary>
		public bool goToPlayerInstantly = false;

		[HideInInspector]
		public float tempZoomSpeed;

		[HideInInspector]
		public float tempScrollSpeed;

		/// <summary>
		/// Lower-left corner of the background in the plane's local units, half its width and
		/// height divided by 100: 1920 by 1080 gives (-9.6, -5.4, 0). GetZoomPoint adds point/100
		/// to it.
		/// </summary>
		[HideInInspector]
		public Vector3 screenOrigin;

		/// <summary>
		/// While true, FixedUpdate calls Zoom every step; TimeToPoint clears it after zoomTime
		/// seconds.
		/// </summary>
		[HideInInspector]
		public bool zoomToPoint = false;

		/// <summary>
		/// Flight direction per axis, chosen in ZoomToPoint; left as before when that axis is
		/// already at its target.
		/// </summary>
		private bool scrollRight;

		private bool scrollUp;

		private Vector2 targetPoint;

		/// <summary>
		/// Flight duration in seconds; also divides the per-step offset speed in ScrollRight and
		/// ScrollUp.
		/// </summary>
		[HideInInspector]
		public float zoomTime;

		/// <summary>
		/// Per-axis offset distance times 0.02; divided by zoomTime on each step.
		/// </summary>
		[HideInInspector]
		public Vector2 zoomToPoint_scrollspeed;

		/// <summary>
		/// Amount added to m22 and m32 on every FixedUpdate step of a flight.
		/// </summary>
		[HideInInspector]
		public float zoomToPointSpeed;

		/// <summary>
		/// Passed to TimeToPoint; when true, notActive is cleared after the flight so following can
		/// resume.
		/// </summary>
		[HideInInspector]
		public bool activateAutoscroll;

		/// <summary>
		/// While true, Update clears automaticScrolling each frame and does not restore it; set by
		/// ZoomToPoint, cleared by dragging, by TimeToPoint with autoOn and by ZoomBack.
		/// </summary>
		private bool notActive = false;

		[HideInInspector]
		public Vector2 targetPointDistance;

		/// <summary>
		/// Projection from Awake; GetZoomPoint swaps it in briefly so targets are measured against
		/// the unshifted, unzoomed view.
		/// </summary>
		[HideInInspector]
		public Matrix4x4 startMatrix;

		/// <summary>
		/// deltaDistance at the start of a flight; Zoom stores its gap to the current value in
		/// deltaDistance_difference, which is added back while keepZoom is set.
		/// </summary>
		private float deltaDistance_beforeZooming;

		private float deltaDistance_difference;

		/// <summary>
		/// When set, zoom clamps also keep m22 and m32 at or above -1/zoomFactor, and deltaDistance
		/// gets the flight difference added.
		/// </summary>
		[HideInInspector]
		public bool keepZoom;

		/// <summary>
		/// Trigger box; while the player is inside, FixedUpdate holds the zoom and re-samples its
		/// baseline. Awake creates an invisible cube when none is assigned.
		/// </summary>
		public GameObject noZoomArea;

		/// <summary>
		/// Baseline m22 from the first LateUpdate, refreshed each following step while the player
		/// is in the box; outside, the target zoom is this baseline shifted by 0.03 per world unit
		/// of distance to the box.
		/// </summary>
		private float zoomValueAtBegin;

		private float DistanceToZoomobject;

		private float targetZoomValue;

		private float zoomingDistance;

		private float zoomingSpeed;

		private bool player_inNoZoomArea;

		/// <summary>
		/// Stack of views saved by GetZoomPoint; ZoomBack_Steps(int) pops from the end,
		/// ZoomBack_Steps() returns to the first and clears them all.
		/// </summary>
		public List<ZoomPoint> zoomPoints;

		/// <summary>
		/// Kept equal to zoomPoints.Count by pairing each Add, RemoveAt and Clear with a change
		/// here.
		/// </summary>
		private int zoomPointsCount;

		/// <summary>
		/// Static scratch offsets shared by every instance; mat_scroll2 carries the last vertical
		/// value into a drag while vertical dragging is off.
		/// </summary>
		private static float mat_scroll;

		private static float mat_scroll2;

		private static float mat_zoom;

		/// <summary>
		/// Runs before InitializePlayer; backgroundPlane must be set with a non-zero height, since
		/// planeAspect divides by it.
		/// </summary>
		public void Awake()
		{
				cam = GetComponent<Camera> ();
				// Fetched first because the goToPlayerInstantly branch below writes to it.
				script = Data.scrollCamManager;

				if (noZoomArea == null) {
						noZoomArea = GameObject.CreatePrimitive (PrimitiveType.Cube);
						noZoomArea.name = "NoZoomArea";
				}
				// Layer 2 is Unity's built-in Ignore Raycast layer; an assigned object needs a
				// Renderer and a Collider for these lines.
				noZoomArea.layer = 2;
				noZoomArea.GetComponent<Renderer>().enabled = false;
				noZoomArea.GetComponent<Collider> ().isTrigger = true;

				if (goToPlayerInstantly) {
						tempZoomSpeed = script.zoomSpeed;
						tempScrollSpeed = script.scrollSpeed;
						script.zoomSpeed = 0.6f;
						script.scrollSpeed = 0.8f;
				}
			
				zoomPoints = new List<ZoomPoint> ();

				camAspect = cam.aspect;
				planeAspect = backgroundPlane.planeWidth / backgroundPlane.planeHeight;

				scrollAspect = (planeAspect - camAspect) / 2;

				startMatrix = cam.projectionMatrix;

				screenOrigin = new Vector3 (-backgroundPlane.planeWidth / 200, -backgroundPlane.planeHeight / 200, 0);

				// The player may still be null here; InitializePlayer and Update fill in
				// zoomOrigin and playerOrigin later.
				if (zoomOrigin == null) {
						zoomOrigin = player;
				}
				if (zoomOrigin != null) {
						playerOrigin = cam.WorldToViewportPoint(zoomOrigin.transform.position + playerPositionOffset);
				}

				// Viewport z is distance from the camera in world units, so zoomStart and zoomEnd
				// lie parallaxScrollDistance nearer and farther on the same sight line, while
				// scrollStart and scrollEnd are offset sideways in viewport units.
				for (int i = 0; i < parallaxElements.Length; i++) {
						parallaxElements [i].viewport = cam.WorldToViewportPoint (parallaxElements [i].obj.transform.position);
						parallaxElements [i].scrollStart = cam.ViewportToWorldPoint (new Vector3 (parallaxElements [i].viewport.x - parallaxScrollDistance, parallaxElements [i].viewport.y, parallaxElements [i].viewport.z));
						parallaxElements [i].scrollEnd = cam.ViewportToWorldPoint (new Vector3 (parallaxElements [i].viewport.x + parallaxScrollDistance, parallaxElements [i].viewport.y, parallaxElements [i].viewport.z));
						parallaxElements [i].zoomStart = cam.ViewportToWorldPoint (new Vector3 (parallaxElements [i].viewport.x, parallaxElements [i].viewport.y, parallaxElements [i].viewport.z - parallaxScrollDistance));
						parallaxElements [i].zoomEnd = cam.ViewportToWorldPoint (new Vector3 (parallaxElements [i].viewport.x, parallaxElements [i].viewport.y, parallaxElements [i].viewport.z + parallaxScrollDistance));
				}
		}

		/// <summary>
		/// Called by Update on the first frame that has a player while ready is false; sets
		/// starting zoom and offsets, then raises ready.
		/// </summary>
		public void InitializePlayer()
		{
				// Uses the current player reference, which the next statement replaces with
				// Data.Player.
				playerViewport = cam.WorldToViewportPoint (player.transform.position + playerPositionOffset);
				player = Data.Player;


				if (!script.blackBands) {
					// Without black bands m22 may go down to -planeAspect/camAspect, e.g. -1.333
					// for a 16:9 plane on a 4:3 camera.
					cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 2, 2, Mathf.Clamp (cam.projectionMatrix.m22, -1 / (camAspect / planeAspect), 0));
				}
			
				// Clamped to [-1, 0] so both offset limits start non-negative.
				zoom_scrollBorder = Mathf.Clamp(cam.projectionMatrix.m22, -1, 0);

				if (planeAspect >= camAspect) {
						// Starts on the player: viewport x 0.8 maps to 0.6, which the 0.333 limit
						// at a border of -1 clamps to 0.333.
						cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 0, 2, Mathf.Clamp (((playerViewport.x - 0.5f) * 2), -1.0f / (camAspect / 2 / scrollAspect) - (1.0f + zoom_scrollBorder), 1.0f / (camAspect / 2 / scrollAspect) + (1.0f + zoom_scrollBorder)));
						if (startCentered) {
								cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 0, 2, 0);
								cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 1, 2, 0);
						}
				}

				if (zoomOrigin == null) {
						zoomOrigin = player;
						playerOrigin = cam.WorldToViewportPoint(zoomOrigin.transform.position + playerPositionOffset);
				}

				ready = true;

		}

	/// <summary>
	/// Each running copy clears begin after half a second; Update starts one per frame until the
	/// first of them finishes.
	/// </summary>
	public IEnumerator InZoneZoomingAtBegin()
	{
		yield return new WaitForSeconds (0.5f);
		begin = false;
	}

	/// <summary>
	/// While true, Update re-clamps the zoom with inZoneZooming every frame.
	/// </summary>
	private bool begin = true;

		/// <summary>
		/// Per-frame state: finds the player, initializes once, then refreshes zoom clamps,
		/// reference points and deltaDistance, and lets the mouse key drag the offsets.
		/// </summary>
		public void Update()
		{

				if (player == null) {
						player = Data.Player;

				}
			
				if (player != null && !ready) {
						InitializePlayer ();
				}
				if (player != null) if (ready) {

					//Zudem falls der Spieler ausserhalb der No-Zoom-Zone am Anfang startet
					if (begin) {
						StartCoroutine(InZoneZoomingAtBegin());
						inZoneZooming (true);
					}

						// bounds is the collider's world-space axis-aligned box, so a rotated box
						// is tested by its enclosing box.
						if (noZoomArea && noZoomArea.GetComponent<Collider>().bounds.Contains (player.transform.position)) {
										player_inNoZoomArea = true; //die Kamera ignoriert das zoomen bis target-Wert
								} else { 
										player_inNoZoomArea = false;
								}
						if (notActive) {
								automaticScrolling = false;
						}

						if (!startParallax) {
								StartCoroutine (GetParallaxValues ());
						}

						// Started every frame until InstantScrolling clears the flag half a second
						// later.
						if (goToPlayerInstantly) {
								StartCoroutine (InstantScrolling ());
						}

						if (!script.blackBands) {	
								// m32 gets the same floor as m22 so the pair stays together.
								cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 2, 2, Mathf.Clamp (cam.projectionMatrix.m22, -1 / (camAspect / planeAspect), 0));
								cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 3, 2, Mathf.Clamp (cam.projectionMatrix.m32, -1 / (camAspect / planeAspect), 0));
					}
						playerOrigin = cam.WorldToViewportPoint (zoomOrigin.transform.position + playerPositionOffset);

						// Skipped at m22 <= -1, where the range ±(1 + m22) would be empty or
						// reversed.
						if (cam.projectionMatrix.m22 > -1.0f) {
								cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 1, 2, Mathf.Clamp (cam.projectionMatrix.m12, -1.0f - zoom_scrollBorder, 1.0f + zoom_scrollBorder));
						}

						deltaDistance = cam.WorldToViewportPoint (player.transform.position + playerPositionOffset).z / playerOrigin.z + 1 / cam.projectionMatrix.m22;

						if (keepZoom) {
								deltaDistance += deltaDistance_difference;
						}

						playerViewport = cam.WorldToViewportPoint (player.transform.position + playerPositionOffset);

						// No clamp here, unlike InitializePlayer, so a value below -1 narrows the
						// horizontal limit below 2*scrollAspect/camAspect.
						zoom_scrollBorder = cam.projectionMatrix.m22;

						if (cam.projectionMatrix.m22 <= -1.0f) {
								zoomout_enabled = false;
						}
						if (cam.projectionMatrix.m32 <= -1.0f) {
								upDownScrolling_enabled = false;
						} else
								upDownScrolling_enabled = true;

						//MaussScrolling
						if (Input.GetKeyDown (mouseScrollKey)) {
								// Records the drag start and hands control to the mouse.
								currentMousePosition = Input.mousePosition;
								automaticScrolling = false;
						}

						if (Input.GetKey (mouseScrollKey)) {
								// Dragging works only while zoomed in past the full-width value
								// -planeAspect/camAspect.
								if (cam.projectionMatrix.m22 > -1.0f / (camAspect / planeAspect)) {
										notActive = false;
										currentPlayerPosition = player.transform.position;

										if (Input.mousePosition != currentMousePosition) {
												Vector3 moveMouse = Input.mousePosition - currentMousePosition;
												Vector2 screenFaktorMouse = (Vector2)moveMouse;

												// Pixels become offset units: with mouseScrollFactor
												// 1, a 50-pixel move adds 0.05.
												screenFaktorMouse.x /= (1000.0f / script.mouseScrollFactor);
												screenFaktorMouse.y /= (1000.0f / script.mouseScrollFactor);

												mat_scroll = cam.projectionMatrix.m02 + screenFaktorMouse.x;
												if (cam.projectionMatrix.m22 > -1.0f) {
														mat_scroll2 = cam.projectionMatrix.m12 + screenFaktorMouse.y;
												}
												// Horizontal offset kept 0.01 inside its limit,
												// vertical up to its limit.
												mat_scroll = Mathf.Clamp (mat_scroll, -1.0f / (camAspect / 2 / scrollAspect) - (1 + zoom_scrollBorder) + 0.01f, 1.0f / (camAspect / 2 / scrollAspect) + (1 + zoom_scrollBorder) - 0.01f);
												mat_scroll2 = Mathf.Clamp (mat_scroll2, -1.0f - zoom_scrollBorder, 1.0f + zoom_scrollBorder);

												cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 0, 2, mat_scroll);
												cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 1, 2, mat_scroll2);
												currentMousePosition = Input.mousePosition;
										}
								}
						}

						// Before any drag currentPlayerPosition is zero, so a player away from the
						// origin re-enables following here every frame unless notActive is set.
						if (currentPlayerPosition != player.transform.position && !notActive) {
								automaticScrolling = true;
						}
				}
			
		}

		/// <summary>
		/// Steps any zoom flight, then, while following, scrolls toward the player and sets a zoom
		/// target from the player's position relative to the no-zoom box.
		/// </summary>
		public void FixedUpdate()
		{
				if (ignorePlayer) {
						automaticScrolling = false;
				}

				// Runs whether or not following is on, since ZoomToPoint switches following off.
				if (zoomToPoint) {
						Zoom (targetPoint, targetPointDistance);
				}


				//Player exists
				if (player != null) if (ready) if (automaticScrolling) {
							//Viewport of the player

							if (planeAspect > camAspect || cam.projectionMatrix.m22 > -1.0f / (camAspect / planeAspect)) {
									// scrollAreaInPercent is a fraction: 0.3 reacts when the
									// player is left of 0.3 or right of 0.7 in viewport x.
									if (playerViewport.x < script.scrollAreaInPercent) {
											Scrolling (false);
									} else if (playerViewport.x > 1.0f - script.scrollAreaInPercent) {
											Scrolling (true);
									}
							}

							if (player_inNoZoomArea) {
									// Holding the baseline at the current m22 with zero speed
									// makes StartZoom only re-clamp while inside the box.
									zoomValueAtBegin = cam.projectionMatrix.m22;
									zoomingSpeed = 0;
							} else {
									// Distance to the nearest point on the box's bounds.
									Vector3 point = noZoomArea.GetComponent<Collider>().ClosestPointOnBounds (player.transform.position);
									DistanceToZoomobject = Vector3.Distance (point, player.transform.position);


									// If the player is farther from the camera than the box
									// centre, the target moves toward 0, otherwise away: baseline
									// -0.8 and distance 5 give -0.65 or -0.95.
									if (Vector3.Distance (transform.position, player.transform.position) > Vector3.Distance (transform.position, noZoomArea.transform.position)) {
											targetZoomValue = zoomValueAtBegin + DistanceToZoomobject * 0.03f;
											zoomingDistance = targetZoomValue - cam.projectionMatrix.m22;
											// Speed is 0.04 * gap / scrollAndZoomTimeToTarget, so
											// a 0.15 gap with time 2 gives 0.003 per step;
											// recomputing it each step shrinks it as the gap
											// closes.
											zoomingSpeed = 0.002f * (zoomingDistance * 10) * 2 / scrollAndZoomTimeToTarget;
									} else {
											targetZoomValue = zoomValueAtBegin - DistanceToZoomobject * 0.03f;
											zoomingDistance = targetZoomValue - cam.projectionMatrix.m22; 
											zoomingSpeed = 0.002f * (zoomingDistance * 10) * 2 / scrollAndZoomTimeToTarget;
									}
							}

							StartZoom ();
					}

		}

		/// <summary>
		/// Takes the first zoom baseline once, then positions parallax elements each frame.
		/// </summary>
		public void LateUpdate()
		{
				if (getZoomBegin) {
						zoomValueAtBegin = cam.projectionMatrix.m22;
						getZoomBegin = false;
				}

				//Parallax
				if (startParallax) if (parallaxElements != null) if (parallaxElements.Length > 0) {
										for (int i = 0; i < parallaxElements.Length; i++) {
												// Average of two interpolations: sideways with t =
												// 0.5 + (snapshot m02 - m02)/10 * factor, in depth
												// with t = 0.5 + (snapshot m22 - m22) * factor/2.
												// With no change both return the Awake position; m02
												// moved by +0.2 with factor 1 gives t = 0.48.
												// Vector3.Lerp clamps t to [0, 1].
												parallaxElements [i].obj.transform.position = (Vector3.Lerp (parallaxElements [i].scrollStart, parallaxElements [i].scrollEnd, 0.5f + (cameraScrollvalueForParallax - cam.projectionMatrix.m02) / 10 * parallaxElements [i].parallaxFactor) + Vector3.Lerp (parallaxElements [i].zoomStart, parallaxElements [i].zoomEnd, 0.5f + (cameraZoomvalueForParallax - cam.projectionMatrix.m22) * parallaxElements [i].parallaxFactor / 2)) / 2;
										}
								}

		}

		/// <summary>
		/// Adds zoomingSpeed to m22 and m32, clamps them, re-clamps the offsets and refreshes
		/// deltaDistance; FixedUpdate calls it each following step, so a player is required.
		/// </summary>
		public void StartZoom()
		{
				zoomout_enabled = true;

				float v2 = new float ();
				float v3 = new float ();

				v2 = cam.projectionMatrix.m22;
				v3 = cam.projectionMatrix.m32;

				float zoomScroll = 1;
				float zoomScrollValue;
				float zoomingEnd = 0.05f;


				// Zooming out near the floor scales the step down linearly over a 0.05 band: with
				// black bands the stop is -0.95, and at m22 = -0.97 the factor is 1 + (-0.02/0.05)
				// = 0.6, reaching 0 at -1. Without black bands the stop lies 0.05 above
				// -planeAspect/camAspect.
				if (!script.blackBands) {

						if (zoomingSpeed < 0 && v2 < -1 / (camAspect / planeAspect) + 0.05f + zoomingEnd) {
								zoomScrollValue = -1 / (camAspect / planeAspect) + 0.05f + zoomingEnd;

								zoomScroll = 1 + ((v2 - zoomScrollValue) / (zoomingEnd));
						}

				} else {
						if (zoomingSpeed < 0 && v2 < -1 + zoomingEnd) {
								zoomScrollValue = -1 + zoomingEnd;
								zoomScroll = 1 + ((v2 - zoomScrollValue) / (zoomingEnd));
						}
				}
				// Same step for both so they stay equal.
				v2 += zoomingSpeed * zoomScroll;
				v3 += zoomingSpeed * zoomScroll;

				//Damit die Tiefe fix bleibt
				if (keepZoom) {
						// With keepZoom the floor rises to -1/zoomFactor, e.g. -0.25 for
						// zoomFactor 4; the ceiling -0.02 keeps both away from 0.
						if (!script.blackBands) {
								v2 = Mathf.Clamp (v2, -1 / (camAspect / planeAspect) + 0.05f, -0.02f);
								v3 = Mathf.Clamp (v3, -1 / (camAspect / planeAspect) + 0.05f, -0.02f);
						}
						v2 = Mathf.Clamp (v2, -(1 / zoomFactor), -0.02f);
						v3 = Mathf.Clamp (v3, -(1 / zoomFactor), -0.02f);
				} else { 
						// Without keepZoom and with black bands, only the final [-1, 0] clamp
						// applies.
						if (!script.blackBands) {
								v2 = Mathf.Clamp (v2, -1 / (camAspect / planeAspect) + 0.05f, -0.02f);
								v3 = Mathf.Clamp (v3, -1 / (camAspect / planeAspect) + 0.05f, -0.02f);
						}
				}

				//-1 and 0 not possibe so that the Plane can be seen
				v2 = Mathf.Clamp (v2, -1.0f, 0);
				v3 = Mathf.Clamp (v3, -1.0f, 0);

				cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 2, 2, v2);
				cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 3, 2, v3);

				// Offsets are clamped again because the new zoom may narrow the limits;
				// zoom_scrollBorder still holds the value from the last Update.
				if (camAspect <= planeAspect || cam.projectionMatrix.m22 > -1 / (camAspect / planeAspect)) {
						cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 0, 2, Mathf.Clamp (cam.projectionMatrix.m02, -1.0f / (camAspect / 2 / scrollAspect) - (1.0f + zoom_scrollBorder) + 0.01f, 1.0f / (camAspect / 2 / scrollAspect) + (1.0f + zoom_scrollBorder) - 0.01f));
						cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 1, 2, Mathf.Clamp (cam.projectionMatrix.m12, -1.0f - zoom_scrollBorder, 1.0f + zoom_scrollBorder));
				}
			
				if (script.blackBands) {
						// With black bands, once m22 drops below -planeAspect/camAspect + 0.05,
						// the horizontal offset is reset to 0.
						if (cam.projectionMatrix.m22 < -1 / (camAspect / planeAspect) + 0.05f) {
								cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 0, 2, 0);
						}
				}
			

				deltaDistance = cam.WorldToViewportPoint (player.transform.position + playerPositionOffset).z / playerOrigin.z + 1 / cam.projectionMatrix.m22;

				if (keepZoom) {
						deltaDistance += deltaDistance_difference;
				}
		}

		/// <summary>
		/// Horizontales Kamera-Scrolling
		/// </summary>
		/// <param name="right">Wahr - rechts / Falsch - links</param>
		public void Scrolling(bool right)
		{		
				// One horizontal follow step toward the player; does nothing when zoomed out past
				// full width.
				if (cam.projectionMatrix.m22 < -1 / (camAspect / planeAspect)) {
						return;
				}

				float viewportTarget;


				if (!right) {
						// Depth into the edge band: with 0.3 and the player at x 0.1 this is -0.2;
						// on the right at 0.9 it is 0.2.
						viewportTarget = -(script.scrollAreaInPercent - playerViewport.x);
				} else {
						viewportTarget = playerViewport.x - (1 - script.scrollAreaInPercent);
				}

				mat_scroll = cam.projectionMatrix.m02;

				float matrixPlayer;
				float movingDistance;
				float movingSpeed;


				if (right) {
						// The player's viewport x mapped to [-1, 1], the scale of m02;
						// movingDistance is positive while the player lies in the scrolling
						// direction.
						matrixPlayer = (cam.WorldToViewportPoint (player.transform.position).x - 0.5f) * 2;
						movingDistance = matrixPlayer - (cam.projectionMatrix.m02);
				} else {
						matrixPlayer = (cam.WorldToViewportPoint (player.transform.position).x - 0.5f) * 2;
						movingDistance = (cam.projectionMatrix.m02) - matrixPlayer;
				}

				if (Mathf.Abs (movingDistance) < scrollTolerance) {
						return;
				}


				// 0.04 * distance / time: distance 0.5 and time 2 give 0.01, which times -0.2
				// moves m02 by -0.002.
				movingSpeed = 0.002f * (10 * movingDistance) * 2 / scrollAndZoomTimeToTarget;


				// maxMarginal is the horizontal limit, e.g. 0.823 for a limit term of 0.333 and
				// m22 -0.5; marginBuffer 40 puts marginalBorder at 0.329 and leaves 0.494 for
				// damping.
				float maxMarginal = 1.0f / (camAspect / 2 / scrollAspect) + (1 + zoom_scrollBorder) - 0.01f;
				float marginalBorder = maxMarginal * (marginBuffer / 100);
				float marginal = maxMarginal - marginalBorder;

				float borderBuffer;

				if (!right) {
						// Reduces to 1 - (|mat_scroll| - marginalBorder)/marginal, falling from 1
						// at marginalBorder to 0 at the limit, e.g. about 0.5 at -0.574; the clamp
						// keeps the sign and at least 0.01 of movement.
						if (mat_scroll <= -marginalBorder) {
								borderBuffer = 1 + (mat_scroll + marginalBorder) / (marginal / 100) / 100;
								viewportTarget *= borderBuffer;
								viewportTarget = Mathf.Clamp (viewportTarget, -1, -0.01f);
						}
				} else if (mat_scroll >= marginalBorder) {
						borderBuffer = 1 - (mat_scroll - marginalBorder) / (marginal / 100) / 100;
						viewportTarget *= borderBuffer;
						viewportTarget = Mathf.Clamp (viewportTarget, 0.01f, 1);
				}

					
				mat_scroll += movingSpeed * viewportTarget;
				mat_scroll = Mathf.Clamp (mat_scroll, -1.0f / (camAspect / 2 / scrollAspect) - (1 + zoom_scrollBorder) + 0.01f, 1.0f / (camAspect / 2 / scrollAspect) + (1 + zoom_scrollBorder) - 0.01f);
				cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 0, 2, mat_scroll);
		}

		/// <summary>
		/// Scrollingmethode wenn man in der No-Zoom-Zone ist (besondere Zone für Anleitungen)
		/// </summary>
		/// <param name="left">Wenn scrolling in die eine Richtung initialisert ist, so wird der linke Wert ignoriert.</param>
		public void inZoneScrolling(bool left)
		{
				// Same edge damping as Scrolling, but each step is the manager's scrollSpeed times
				// viewportTarget with no tolerance or distance term; it first pulls the zoom into
				// its permitted range.
				float v2 = cam.projectionMatrix.m22;
				float v3 = cam.projectionMatrix.m32;

				if (!script.blackBands) {
						v2 = Mathf.Clamp (v2, -1 / (camAspect / planeAspect) + 0.05f, 0);
						v3 = Mathf.Clamp (v3, -1 / (camAspect / planeAspect) + 0.05f, 0);
				}

				if (!script.blackBands) {	
						cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 2, 2, Mathf.Clamp (v2, -1 / (camAspect / planeAspect), 0));
				} else {
						cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 2, 2, v2);
				}
				cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 3, 2, v3);

				if (cam.projectionMatrix.m22 < -1 / (camAspect / planeAspect)) {
						return;
				}

				float viewportTarget;
					

				if (left) {
						viewportTarget = -(script.scrollAreaInPercent - playerViewport.x);
				} else {
						viewportTarget = playerViewport.x - (1 - script.scrollAreaInPercent);
				}

				mat_scroll = cam.projectionMatrix.m02;

				float maxMarginal = 1.0f / (camAspect / 2 / scrollAspect) + (1 + zoom_scrollBorder) - 0.01f;
				float marginalBorder = maxMarginal * (marginBuffer / 100);
				float marginal = maxMarginal - marginalBorder;

				float borderBuffer;

				if (left) {
						if (mat_scroll <= -marginalBorder) {
								borderBuffer = 1 + (mat_scroll + marginalBorder) / (marginal / 100) / 100;
								viewportTarget *= borderBuffer;
								viewportTarget = Mathf.Clamp (viewportTarget, -1, -0.01f);
						}
				} else if (mat_scroll >= marginalBorder) {
						borderBuffer = 1 - (mat_scroll - marginalBorder) / (marginal / 100) / 100;
						viewportTarget *= borderBuffer;
						viewportTarget = Mathf.Clamp (viewportTarget, 0.01f, 1);
				}

				mat_scroll += script.scrollSpeed * viewportTarget;
				mat_scroll = Mathf.Clamp (mat_scroll, -1.0f / (camAspect / 2 / scrollAspect) - (1 + zoom_scrollBorder) + 0.01f, 1.0f / (camAspect / 2 / scrollAspect) + (1 + zoom_scrollBorder) - 0.01f);
				cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 0, 2, mat_scroll);

		}

		/// <summary>
		/// vertikales Kamera-Scrolling
		/// </summary>
		public IEnumerator ScrollingUpAndDown()
		{
				// Coroutine, one step per frame: while the player is above 0.6 in viewport y, m12
				// rises by 0.000125 times a boost that is 2 above 0.75 and decays by
				// scrollingBuffer below it, e.g. 2, 1.84, 1.69 for 0.92. The second loop mirrors
				// this below 0.4 and 0.25; both stop once m22 reaches -1.
				float buffer0 = 2;
		
				while (playerViewport.y > 0.6) {
						if (cam.projectionMatrix.m22 <= -1.0f) {
								break;
						}

						mat_scroll2 = cam.projectionMatrix.m12;

						mat_scroll2 += 0.000125f * buffer0;

						if (playerViewport.y < 0.75f) {
								buffer0 *= scrollingBuffer;
								buffer0 = Mathf.Clamp (buffer0, scrollingBuffer, 2);
						} else {
								buffer0 = 2;
						}
				
						mat_scroll2 = Mathf.Clamp (mat_scroll2, -1.0f - zoom_scrollBorder + 0.01f, 1.0f + zoom_scrollBorder - 0.01f);
						cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 1, 2, mat_scroll2);
						// Yielding a plain value resumes the coroutine on the next frame.
						yield return false;
				}
		
				while (playerViewport.y < 0.4) {
						if (cam.projectionMatrix.m22 <= -1.0f) {
								break;
						}

						mat_scroll2 = cam.projectionMatrix.m12;

						mat_scroll2 -= 0.000125f * buffer0;

						if (playerViewport.y > 0.25f) {
								buffer0 *= scrollingBuffer;
								buffer0 = Mathf.Clamp (buffer0, scrollingBuffer, 2);
						} else {
								buffer0 = 2;
						}
				
						mat_scroll2 = Mathf.Clamp (mat_scroll2, -1.0f - zoom_scrollBorder + 0.01f, 1.0f + zoom_scrollBorder - 0.01f);
						cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 1, 2, mat_scroll2);
						yield return false;
				}
		}

		/// <summary>
		/// Zooming-Methode, wenn man sich in einer no-Zoom-Zone befindet.
		/// </summary>
		/// <param name="inZoom">Zoomt rein im wert true (true = nah) (false = fern)</param>
		public void inZoneZooming(bool inZoom)
		{
				// Applies no speed: clamps m22 and m32 into the range keepZoom and blackBands
				// allow, re-clamps the offsets, recentres with black bands and refreshes
				// deltaDistance, so it needs a player.
				zoomout_enabled = true;

				float v2 = new float ();
				float v3 = new float ();

				v2 = cam.projectionMatrix.m22;
				v3 = cam.projectionMatrix.m32;

			
				//Damit die Tiefe fix bleibt
				if (keepZoom) {
						if (!script.blackBands) {
								v2 = Mathf.Clamp (v2, -1 / (camAspect / planeAspect) + 0.05f, 0);
								v3 = Mathf.Clamp (v3, -1 / (camAspect / planeAspect) + 0.05f, 0);
						}
						v2 = Mathf.Clamp (v2, -(1 / zoomFactor), 0);
						v3 = Mathf.Clamp (v3, -(1 / zoomFactor), 0);
				} else {
						if (!script.blackBands) {
								v2 = Mathf.Clamp (v2, -1 / (camAspect / planeAspect) + 0.05f, 0);
								v3 = Mathf.Clamp (v3, -1 / (camAspect / planeAspect) + 0.05f, 0);
						} else {
								v2 = Mathf.Clamp (v2, -1, 0);
								v3 = Mathf.Clamp (v3, -1, 0);
						}
				}

				//-1 and 0 not possibe so that the Plane can be seen
				v2 = Mathf.Clamp (v2, -1.0f, 0);
				v3 = Mathf.Clamp (v3, -1.0f, 0);

				cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 2, 2, v2);
				cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 3, 2, v3);

				if (camAspect <= planeAspect || cam.projectionMatrix.m22 > -1 / (camAspect / planeAspect)) {
						cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 0, 2, Mathf.Clamp (cam.projectionMatrix.m02, -1.0f / (camAspect / 2 / scrollAspect) - (1.0f + zoom_scrollBorder) + 0.01f, 1.0f / (camAspect / 2 / scrollAspect) + (1.0f + zoom_scrollBorder) - 0.01f));
						cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 1, 2, Mathf.Clamp (cam.projectionMatrix.m12, -1.0f - zoom_scrollBorder, 1.0f + zoom_scrollBorder));
				}

				if (script.blackBands) {
						if (cam.projectionMatrix.m22 < -1 / (camAspect / planeAspect) + 0.05f) {
								cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 0, 2, 0);
						}
				}
				deltaDistance = cam.WorldToViewportPoint (player.transform.position + playerPositionOffset).z / playerOrigin.z + 1 / cam.projectionMatrix.m22;

				if (keepZoom) {
						deltaDistance += deltaDistance_difference;
				}
		}

		/// <summary>
		/// Erstellt eine Background Plane in der Kamera
		/// </summary>
		/// <param name="frustumHeight">width of camera / height of Plane</param>
		/// <param name="width">width of the Plane itself</param>
		/// <param name="cam">Kamera</param>
		public void createBackground(float frustumHeight, float width, Camera cam)
		{
				// Sizes, turns and places the plane so it fills the view height at its distance.
				frustumHeight *= globalScaleFactor;
				width *= globalScaleFactor;

			
				// Distance at which the vertical field of view spans frustumHeight/100 units, e.g.
				// 1080 at 60 degrees gives 5.4 / tan 30° ≈ 9.35. The angle comes from this
				// object's Camera, while placement follows the cam argument.
				float distance = (frustumHeight / 100) * 0.5f / Mathf.Tan (GetComponent<Camera>().fieldOfView * 0.5f * Mathf.Deg2Rad);	//putting my given height, divided by 2, divided by the result of the tangent of the given fileOfView
				float fHeight = 2.0f * distance * Mathf.Tan (GetComponent<Camera>().fieldOfView * 0.5f * Mathf.Deg2Rad);	//putting the given fOV, divided by 2, converted to degree in the tangent, times the distance - times all times 2
				float fWidth = fHeight * camAspect;	//putting the height times my aspect. In this case the aspect is (16, 9)

				//change the scale of the plane with its height and width.
				backgroundPlane.plane.transform.localScale = new Vector3 (width / 1000, backgroundPlane.plane.transform.localScale.y, frustumHeight / 1000);					//10 and 10 is the initial size of the plane (10, 10) - it needs to be change.

				//change the angle - its on the floor normally
				backgroundPlane.plane.transform.eulerAngles = new Vector3 (90 - cam.transform.localEulerAngles.x, 180 + cam.transform.localEulerAngles.y, 0);

				//position it in the front of the camera
				backgroundPlane.plane.transform.position = cam.transform.position;
				backgroundPlane.plane.transform.position += cam.transform.TransformDirection (new Vector3 (0, 0, distance));

				//change the shader to emphasise the game play.
				backgroundPlane.plane.GetComponent<Renderer>().material.shader = backgroundPlane.shader;

			backgroundPlane.plane.GetComponent<Renderer> ().enabled = true;
		}

		/// <summary>
		/// Methode, um von Zoomen Gebrauch zu machen
		/// </summary>
		/// <param name="projection">Projection.</param>
		/// <param name="zoomvalue">Wert für das Zoomen</param>
		public float multMatrix(Matrix4x4 projection, float zoomvalue)
		{
				// Left-multiplying by diag(1, 1, z, z) scales rows 2 and 3 of projection by z,
				// clamped to [0.1, 1]; the camera gets the product and its m22 is returned, e.g. z
				// 0.5 turns m22 -1 into -0.5.
				Matrix4x4 zoommatrix = new Matrix4x4 ();
				zoommatrix.m00 = 1;
				zoommatrix.m01 = 0;
				zoommatrix.m02 = 0;
				zoommatrix.m03 = 0;
				zoommatrix.m10 = 0;
				zoommatrix.m11 = 1;
				zoommatrix.m12 = 0;
				zoommatrix.m13 = 0;
				zoommatrix.m20 = 0;
				zoommatrix.m21 = 0;
				zoommatrix.m22 = zoomvalue;
				zoommatrix.m23 = 0;
				zoommatrix.m30 = 0;
				zoommatrix.m31 = 0;
				zoommatrix.m32 = 0;
				zoommatrix.m33 = zoomvalue;

				zoommatrix.m22 = Mathf.Clamp (zoommatrix.m22, 0.1f, 1);
				zoommatrix.m33 = Mathf.Clamp (zoommatrix.m33, 0.1f, 1);

				cam.projectionMatrix = zoommatrix * projection;


				return cam.projectionMatrix [2,2];
		}

		/// <summary>
		/// Matrix4x4 is a struct, so mat is a copy and callers must assign the result back; row
		/// picks the row and slot the column, so row 0, slot 2 writes m02. A slot outside 0 to 3
		/// writes the row back unchanged.
		/// </summary>
		public Matrix4x4 setMatrixValue(Matrix4x4 mat, int row, int slot, float val)
		{

				//Gibt die Reihe des Meatrixwerte aus
				Vector4 vec = mat.GetRow (row);
				switch (slot) {
				case 0:
						vec = new Vector4 (val, vec.y, vec.z, vec.w);
						break;
				case 1:
						vec = new Vector4 (vec.x, val, vec.z, vec.w);
						break;
				case 2:
						vec = new Vector4 (vec.x, vec.y, val, vec.w);
						break;
				case 3:
						vec = new Vector4 (vec.x, vec.y, vec.z, val);
						break;
				}

				mat.SetRow (row, vec);

				return mat;
		}


		/// <summary>
		/// Starts a flight to target, given in m02/m12 units, and to depth m22 = -1/zoomFactor. At
		/// the default fixed step of 0.02 s a flight has zoomTime/0.02 steps, so 0.02·d/zoomTime
		/// per step sums to d: a 0.4 gap over 2 s moves 0.004 for 100 steps.
		/// </summary>
		public void ZoomToPoint(Vector2 target)
		{
				notActive = true;
				automaticScrolling = false;
			
				targetPointDistance = new Vector2 (target.x - cam.projectionMatrix.m02, target.y - cam.projectionMatrix.m12);
				zoomToPoint_scrollspeed.x = 0.002f * (10 * targetPointDistance.x);
				zoomToPoint_scrollspeed.y = 0.002f * (10 * targetPointDistance.y);

				// Baseline from which Zoom computes deltaDistance_difference.
				deltaDistance_beforeZooming = deltaDistance;

				keepZoom = true;

				if (cam.projectionMatrix.m02 != target.x) {
						if (target.x > cam.projectionMatrix.m02) {
								scrollRight = true;
						} else
								scrollRight = false;
				}
				if (cam.projectionMatrix.m12 != target.y) {
						if (target.y > cam.projectionMatrix.m12) {
								scrollUp = true;
						} else
								scrollUp = false;
				}

				zoomToPoint = true;

				//values from 100 to 0 converted to 0 to 1 --> is a delta
				float fac;
				if (!script.blackBands && zoomFactor == 1f)
					fac = -(cam.projectionMatrix.m22 + 1 / zoomFactor);
				else
					fac = -(cam.projectionMatrix.m22 + 1 / zoomFactor);

zoomToPointSpeed = 0.002f * (fac * 10) / zoomTime;

				targetPoint = target;

				// The timer, not reaching the target, ends the flight.
				StartCoroutine (TimeToPoint (zoomTime, activateAutoscroll));
		
		}
	

		/// <summary>
		/// Zoomt bis zu einem Punkt je nach Tiefe und Zeit.
		/// </summary>
		/// <param name="theTarget"></param>
		/// <param name="theDistance"></param>
		private void Zoom(Vector2 theTarget, Vector2 theDistance)
		{
				// One FixedUpdate step of a flight: advances depth, moves each offset toward its
				// target while still short of it, clamps to the limits without the 0.01 inset and
				// records the deltaDistance gap.
				float v0;
				float v1;
				float v2;
				float v3;

				v0 = cam.projectionMatrix.m02;
				v1 = cam.projectionMatrix.m12;
				v2 = cam.projectionMatrix.m22;
				v3 = cam.projectionMatrix.m32;
			
				//Depth
				inZoneZooming ((zoomFactor));

				//Scrolling

				//right or left
				v0 = ScrollRight (scrollRight, v0, theTarget.x);
				v1 = ScrollUp (scrollUp, v1, theTarget.y);
			
				v0 = Mathf.Clamp (v0, -1.0f / (camAspect / 2 / scrollAspect) - (1.0f + zoom_scrollBorder), 1.0f / (camAspect / 2 / scrollAspect) + (1.0f + zoom_scrollBorder));
				v1 = Mathf.Clamp (v1, -1.0f - zoom_scrollBorder, 1.0f + zoom_scrollBorder);

				cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 0, 2, v0);
				cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 1, 2, v1);


				deltaDistance_difference = deltaDistance_beforeZooming - deltaDistance;
		}

		/// <summary>
		/// Adds one step only while the target still lies ahead in the chosen direction; a leftward
		/// flight has a negative speed, so both branches approach the target and overshoot by at
		/// most one step.
		/// </summary>
		public float ScrollRight(bool right, float value, float target)
		{
				if (right) {
						if (target > value) {
								value += zoomToPoint_scrollspeed.x / zoomTime;
						}
				} else if (!right) {
						if (target < value) {
								value += zoomToPoint_scrollspeed.x / zoomTime;
						}
				}

				return value;
		}

		/// <summary>
		/// Vertical twin of ScrollRight using the y speed.
		/// </summary>
		public float ScrollUp(bool up, float value, float target)
		{
				if (up) {
						if (target > value) {
								value += zoomToPoint_scrollspeed.y / zoomTime;
						}
				} else if (!up) {
						if (target < value) {
								value += zoomToPoint_scrollspeed.y / zoomTime;
						}
				}
				return value;
		}

		/// <summary>
		/// Flight depth step: adds zoomToPointSpeed to m22 and m32 and keeps them between -0.02 and
		/// the blackBands floor, then re-clamps the offsets as StartZoom does; no clamp here stops
		/// at -1/zoomFactor, so the timer decides the end.
		/// </summary>
		public void inZoneZooming(float depth)
		{
				float v2;
				float v3;
				float ua;

				v2 = cam.projectionMatrix.m22;
				v3 = cam.projectionMatrix.m32;

				v2 += zoomToPointSpeed;
				v3 += zoomToPointSpeed;

				//Begrenzung 
				if (!script.blackBands) {
						v2 = Mathf.Clamp (v2, -1 / (camAspect / planeAspect) + 0.05f, -0.02f);
						v3 = Mathf.Clamp (v3, -1 / (camAspect / planeAspect) + 0.05f, -0.02f);
				} else {
						v2 = Mathf.Clamp (v2, -1, -0.02f);
						v3 = Mathf.Clamp (v3, -1, -0.02f);
				}
					

				cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 2, 2, v2);
				cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 3, 2, v3);


				if (camAspect <= planeAspect || cam.projectionMatrix.m22 > -1 / (camAspect / planeAspect)) {
						cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 0, 2, Mathf.Clamp (cam.projectionMatrix.m02, -1.0f / (camAspect / 2 / scrollAspect) - (1.0f + zoom_scrollBorder) + 0.01f, 1.0f / (camAspect / 2 / scrollAspect) + (1.0f + zoom_scrollBorder) - 0.01f));
						cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 1, 2, Mathf.Clamp (cam.projectionMatrix.m12, -1.0f - zoom_scrollBorder, 1.0f + zoom_scrollBorder));
				}

				if (script.blackBands) {
						if (cam.projectionMatrix.m22 < -1 / (camAspect / planeAspect) + 0.05f) {
								cam.projectionMatrix = setMatrixValue (cam.projectionMatrix, 0, 2, 0);
						}
				}



		}


		/// <summary>
		/// Werte für den Parallax-Effekt
		/// </summary>
		/// <returns>Pause</returns>
		public IEnumerator GetParallaxValues()
		{
				// After half a second, snapshots m02 and m22 as the parallax reference; since
				// Update keeps starting it until the flag is set, each started copy writes its
				// snapshot in turn and the last one stays.
				yield return new WaitForSeconds (0.5f);
				cameraScrollvalueForParallax = cam.projectionMatrix.m02;
				cameraZoomvalueForParallax = cam.projectionMatrix.m22;

				startParallax = true;

		}

		public IEnumerator InstantScrolling()
		{
				// Restores the saved manager speeds after half a second; each running copy writes
				// the same saved values.
				yield return new WaitForSeconds (0.5f);

				script.zoomSpeed = tempZoomSpeed;
				script.scrollSpeed = tempScrollSpeed;
				goToPlayerInstantly = false;
		}



		/// <summary>
		/// Nach einer bestimmter Zeit wird die Methode ZoomToPoint geschlossen. 
		/// </summary>
		/// <returns>Pause</returns>
		/// <param name="time">Zeit im Sekunden</param>
		/// <param name="autoOn">falls man die Kamera auf AutoZoom setzen möchte</param>
		public IEnumerator TimeToPoint(float time, bool autoOn)
		{
				// Ends the flight after time seconds; with autoOn, following may resume and the
				// flight's deltaDistance difference is folded into the current value.
				yield return new WaitForSeconds (time);
				zoomToPoint = false;
				if (autoOn) {
						notActive = false;
						keepZoom = true;
						deltaDistance += deltaDistance_difference;
				}
		}

	/// <summary> 
	/// Zoomt zu einem bestimmten Gameobject in der Szene. Die Tiefe gibt an, um wievielen Meter die aktuelle Tiefe nach dem Zoom bingedeutet.
	/// </summary>
	/// <param name="zoomObject">Gemeint ist der Name des Gameobjects</param>
	/// <param name="time">Die Zeit ist die benötigte Zeit, die die Kamera dafür benötigt.</param>
	/// <param name="depth">Damit gibt man den Wert der Tiefe an. Werte können von 1 bis 100 liegen (int, float)</param>
	/// <param name="On">Falls man einstellen möchte, dass die Kamera automatisch später noch drehen kann, kann die hier auf true eingestellt werden.</param>
	public void GetZoomPoint(string zoomObject, float time, float? depth = null, bool On = false)
	{
		// GameObject.Find returns null when no active object has that name, and the GameObject
		// overload then fails in FetchPosition.
		GameObject obj = GameObject.Find (zoomObject); 
		GetZoomPoint (obj, time, depth, On);
	}

	/// <summary> 
	/// Zoomt zu einem bestimmten Punkt in der Szene. Die Tiefe gibt an, um wievielen Meter die aktuelle Tiefe nach dem Zoom bingedeutet.
	/// </summary>
	/// <param name="zoomPoint">Gemeint sind dabei die x und y Werte als Vector2</param> x und y in cm! 
		/// <param name="time">Die Zeit ist die benötigte Zeit, die die Kamera dafür benötigt.</param>
	/// <param name="depth">Damit gibt man den Wert der Tiefe an. Werte können von 1 bis 100 liegen (int, float)</param>
	/// <param name="On">Falls man einstellen möchte, dass die Kamera automatisch später noch drehen kann, kann die hier auf true eingestellt werden.</param>
	public void GetZoomPoint(Vector2 zoomPoint, float time, float? depth = null, bool On = false)
	{
		// Flight to a point on the background given from its lower-left corner in plane size
		// units: normalizes depth, places a temporary child, reads its viewport position under
		// startMatrix, saves the current view, then calls ZoomToPoint.
		if (On) {
			activateAutoscroll = true;
		} else {
			activateAutoscroll = false;
		}

			// Lifted comparisons on a null depth are false, so only the null case applies to it;
			// above 100 becomes 100, zero or below becomes 1, and null keeps the current depth
			// -1/m22, e.g. 2 for m22 -0.5.
			if (depth > 100)
				depth = 100;
			if (depth <= 0)
				depth = 1;
			if (depth == null)
				depth = -1 / cam.projectionMatrix.m22;

			GameObject obj = new GameObject ();
			// The plane is found by backgroundPlane.name on each call; localPosition is in the
			// plane's own scaled space.
			obj.transform.parent = GameObject.Find (backgroundPlane.name).transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localPosition = screenOrigin;
			obj.transform.localPosition += new Vector3 (zoomPoint.x / 100, zoomPoint.y / 100, 0);

			Matrix4x4 tempMat;

			tempMat = cam.projectionMatrix;
			cam.projectionMatrix = startMatrix;
			Vector3 targetViewport = cam.WorldToViewportPoint (obj.transform.position);
			// Viewport position mapped to [-1, 1]; x is clamped to the limit at a border of 0,
			// ±(2*scrollAspect/camAspect + 1), and y to ±1.
			float t_x = Mathf.Clamp ((targetViewport.x - 0.5f) * 2, -1.0f / (camAspect / 2 / scrollAspect) - 1, 1.0f / (camAspect / 2 / scrollAspect) + 1);
			float t_y = Mathf.Clamp ((targetViewport.y - 0.5f) * 2, -1, 1);

			cam.projectionMatrix = tempMat;

			// Destroy takes effect at the end of the frame; the object is only needed for the
			// reading above.
			Destroy (obj);

			zoomTime = time;
			zoomFactor = (float)depth;

			ZoomPoint point = new ZoomPoint();
			// Saves the view before the flight so ZoomBack can return to it; ZoomToPoint itself
			// saves nothing.
			point.position = new Vector2 (cam.projectionMatrix.m02, cam.projectionMatrix.m12);
			point.time = zoomTime;
			point.zoomDepth = (-1 / cam.projectionMatrix.m22);

			zoomPointsCount++;
			zoomPoints.Add (point);

			ZoomToPoint (new Vector2 (t_x, t_y));
	}

	/// <summary>
	/// Same flight as the Vector2 overload, but the target is where the ray from the camera through
	/// zoomObject hits the background, found by FetchPosition.
	/// </summary>
	public void GetZoomPoint(GameObject zoomObject, float time, float? depth = null, bool On = false)
		{
			if (On) {
				activateAutoscroll = true;
			} else {
				activateAutoscroll = false;
			}

			if (depth > 100)
				depth = 100;
			if (depth <= 0)
				depth = 1;
			if (depth == null)
				depth = -1 / cam.projectionMatrix.m22;


			GameObject obj = new GameObject ();
			obj.transform.parent = GameObject.Find (backgroundPlane.name).transform;
			obj.transform.localPosition = FetchPosition (zoomObject);

			Matrix4x4 tempMat;

			tempMat = cam.projectionMatrix;
			cam.projectionMatrix = startMatrix;
			Vector3 targetViewport = cam.WorldToViewportPoint (obj.transform.position);
			float t_x = Mathf.Clamp ((targetViewport.x - 0.5f) * 2, -1.0f / (camAspect / 2 / scrollAspect) - 1, 1.0f / (camAspect / 2 / scrollAspect) + 1);
			float t_y = Mathf.Clamp ((targetViewport.y - 0.5f) * 2, -1, 1);

			cam.projectionMatrix = tempMat;

			Destroy (obj);

			targetPointDistance = new Vector2 (t_x - cam.projectionMatrix.m02, t_y - cam.projectionMatrix.m12);
			zoomToPoint_scrollspeed.x = 0.002f * (10 * targetPointDistance.x);
			zoomToPoint_scrollspeed.y = 0.002f * (10 * targetPointDistance.y);

			zoomTime = time;
			zoomFactor = (float)depth;

			ZoomPoint point = new ZoomPoint ();
			point.position = new Vector2 (cam.projectionMatrix.m02, cam.projectionMatrix.m12);
			point.time = zoomTime;
			point.zoomDepth = (-1 / cam.projectionMatrix.m22);

			zoomPointsCount++;
			zoomPoints.Add (point);

			ZoomToPoint (new Vector2 (t_x, t_y));
		}

	/// <summary>
	/// Parents the object under the background, gets the hit point in the plane's local space, then
	/// restores the original parent; only x and y are kept, with z set to 0.
	/// </summary>
	private Vector3 FetchPosition (GameObject theObject)
	{
		Transform savedParent = theObject.transform.parent;
		theObject.transform.parent = GameObject.Find (backgroundPlane.name).transform;

		Vector3 returnValue = GetPlanarPosition (theObject);
		Vector3 localReturnValue = new Vector3 (returnValue.x, returnValue.y, 0);


		theObject.transform.parent = savedParent;
		return localReturnValue;
	}

	/// <summary>
	/// Casts a ray from the camera through obj onto the background and returns the hit in the
	/// background's local coordinates, or the zero vector when nothing is hit.
	/// </summary>
	private Vector3 GetPlanarPosition(GameObject obj)
	{
		bool isPos = false;

		// Mask value 2 is bit 1, so the ray only hits layer 1, the layer given below to the
		// background or its children.
		LayerMask layerMask = 2;
		GameObject bg = GameObject.Find (backgroundPlane.name);


		// A child counts when the text before its first '0' is "Background", e.g. "Background01";
		// for a plane with another name, the part after the last underscore is checked, e.g.
		// "Level_Background02".
		if (bg.name == "Background") {
			foreach (Transform child in bg.transform) {
				string[] splitted = child.name.Split (char.Parse ("0"));
				if (splitted [0] == "Background") {
					child.gameObject.layer = 1;
					isPos = true;
				}
			}
		} else {
			foreach (Transform child in bg.transform) {
				string[] splitted = child.name.Split (char.Parse ("_"));
				string[] subSplit = splitted [splitted.Length - 1].Split (char.Parse ("0"));
				if (subSplit [0] == "Background") {
					child.gameObject.layer = 1;
					isPos = true;
				}
			}
		}

		//Falls ein kein Child existiert
		if (!isPos) {
			
			// No matching child: the plane itself gets a temporary box collider with its local z
			// size set to 0 and moves to layer 1, both undone after a hit.
			bg.AddComponent<BoxCollider> ();
			bg.GetComponent<BoxCollider> ().size = new Vector3 (bg.GetComponent<BoxCollider> ().size.x, bg.GetComponent<BoxCollider> ().size.y, 0);
			LayerMask savedMask;
			savedMask = bg.layer;
			bg.layer = 1;

			// Detaching keeps obj's world position, which gives the ray direction.
			obj.transform.parent = null;
			RaycastHit hit;
			Vector3 direction = obj.transform.position - transform.position;
			if (Physics.Raycast (transform.position, direction, out hit, 100000, layerMask)) {


				GameObject hitpoint = new GameObject ();

				hitpoint.transform.position = hit.point;

				// Parenting the temporary object under the plane converts the world hit into the
				// plane's local space.
				hitpoint.transform.parent = bg.transform;
				Vector3 toReturn = hitpoint.transform.localPosition;
				DestroyImmediate (hitpoint);
				DestroyImmediate (bg.GetComponent<BoxCollider> ());
				bg.layer = savedMask;
				return toReturn;
			}
		} else {

			obj.transform.parent = null;

			// With matching children, every child gets a collider with zero z size and layer 1;
			// after a hit each child takes the plane's layer and loses its collider.
			foreach (Transform child in bg.transform) {
				child.gameObject.AddComponent<BoxCollider> ();
				child.gameObject.GetComponent<BoxCollider> ().size = new Vector3 (child.gameObject.GetComponent<BoxCollider> ().size.x, child.gameObject.GetComponent<BoxCollider> ().size.y, 0);
				child.gameObject.layer = 1;
			}

			RaycastHit hit;
			Vector3 direction = obj.transform.position - transform.position;
			if (Physics.Raycast (transform.position, direction, out hit, 100000, layerMask)) {


				GameObject hitpoint = new GameObject ();

				hitpoint.transform.position = hit.point;

				hitpoint.transform.parent = bg.transform;
				Vector3 toReturn = hitpoint.transform.localPosition;

				DestroyImmediate (hitpoint);

				foreach (Transform child in bg.transform) {
					child.gameObject.layer = bg.layer;
					DestroyImmediate (child.gameObject.GetComponent<BoxCollider> ());
				}

				return toReturn;
			}
	
		}
		Debug.Log ("nicht getroffen");
		return new Vector3 (0, 0, 0);
	}

	/// <summary>
	/// null returns to the oldest saved view and clears all; 0 steps back once; a positive index
	/// steps back that many times, capped at the count; a negative index starts nothing.
	/// </summary>
	public void ZoomBack (int? index = null)
	{
		if (zoomPointsCount > 0) {
			if (index == null) {
				StartCoroutine (ZoomBack_Steps ());
			} else if (index == 0 && index != null) {
				StartCoroutine (ZoomBack_Steps (1));
			} else if (index != null && index > 0) {
				if (index != null && index > zoomPointsCount) {
					index = zoomPointsCount;
				}
				StartCoroutine (ZoomBack_Steps ((int)index));
			} 

		} else {
			Debug.LogError ("No Zoompoints available");
		}

		// StartCoroutine runs a coroutine up to its first yield, so the first ZoomToPoint has
		// already set keepZoom before this clears it.
		keepZoom = false;
	}
		

	/// <summary>
	/// Flies back to the oldest view with its time and depth, and after that time drops every saved
	/// view.
	/// </summary>
	public IEnumerator ZoomBack_Steps()
	{
		zoomTime = zoomPoints [0].time;
		zoomFactor = zoomPoints [0].zoomDepth;

		ZoomToPoint (zoomPoints [0].position);
		yield return new WaitForSeconds (zoomTime);

		zoomPoints.Clear ();
		zoomPointsCount = 0;

		notActive = false;

		keepZoom = false;
	}



	/// <summary>
	/// Walks back from the newest view count times, removing each after its flight: with three
	/// views and count 2 it flies to the third, then the second, leaving only the first stored.
	/// </summary>
	public IEnumerator ZoomBack_Steps(int count)
	{
		for (int i = 0; i < count; i++) {


			zoomTime = zoomPoints [(zoomPointsCount - 1)].time;
			// Using the saved depth as zoomFactor makes the flight end at the saved m22, since
			// ZoomToPoint targets -1/zoomFactor.
			zoomFactor = zoomPoints [(zoomPointsCount - 1)].zoomDepth;

			ZoomToPoint (zoomPoints [(zoomPointsCount - 1)].position);
			yield return new WaitForSeconds (zoomTime);

			zoomPoints.RemoveAt (zoomPointsCount - 1);

			zoomPointsCount--;
		}

		notActive = false;

		keepZoom = false;
	}
}
