/*
 * Runs one character that has a CharacterController, covering both player input and scripted
 * movement over a NavMeshAgent. Move, TurnAround and Jump handle direct control. GoTo,
 * FollowWalkPath and GiveDistraction set a target and put externMode at Start; from then on Update
 * (Redirect, Start, FirstRotate) and LateUpdate (Walk, Slide, SecondRotate, End) move the
 * character one phase per frame until End starts work at a WorkPoint, resumes an interrupted task,
 * or hands control back to a script interpreter. The per-frame methods and the public calls share
 * externMode, externMovement, externWaypoint, task, lastTask, walkPath and the interpreter fields.
 * Update also runs timers for work, falling, turning and special idles. LateUpdate settles the
 * idle state and works out yDirection from vertical motion.
 */
using System;
using UnityEngine;

/// <summary>
/// Reads an Animator, NavMeshAgent, CharacterController and CharacterSetup from its own GameObject,
/// plus ClimbHandler and Animation for climbing and legacy playback, so these components must be
/// present for the matching features.
/// </summary>
public class CharacterBehavior_v1 : CharacterBehavior
{
	//
	// CharacterBehavior_v1
	// A Class which controls all Animation States and Actions, an Character should have
	// This Class is meant for Characters which have a CharacterController Component.
	//

	//Inits and overall needed stuff
	[HideInInspector]
	public Vector3 lastDirection;

	/// <summary>
	/// Caches the NavMeshAgent and Animator and records the skeleton root's default local pose.
	/// That pose is written back by SwitchAnimationSystem("mecanim") and SetToOwnPosition.
	/// </summary>
	void Awake()
	{
		navMeshAgent = gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>();
		// hRotation is the yaw accumulator that TurnAround changes and writes back as
		// localEulerAngles; it starts 90 degrees past the current Y rotation.
		hRotation = gameObject.transform.eulerAngles+new Vector3(0,90,0);
        animator = gameObject.GetComponent<Animator>();
		// Throws when skeletonRoot is unset, because the default root pose below is read from it.
		if(skeletonRoot == null)
		{
			throw new System.Exception("Dieser Charakter ist nicht richtig eingestellt. Er hat kein Modell zugewiesen.");
		}
		defaultRootPosition = skeletonRoot.transform.localPosition;
		defaultRootRotation = skeletonRoot.transform.localEulerAngles;

		// Without an explicit reference object, all waypoint distance checks in LateUpdate measure
		// from this character's own transform.
		if(referenceWalkObject == null)
		{
			referenceWalkObject = gameObject;
		}
    }

	private Vector3 defaultRootPosition;
	private Vector3 defaultRootRotation;


	/// <summary>
	/// Objects switched by setExtraCollider. Index 0 is activated in FirstRotate and deactivated
	/// when a slide begins, so the array needs at least one element whenever scripted movement
	/// runs.
	/// </summary>
	public GameObject[] extraCollider;

	/// <summary>
	/// The object whose position LateUpdate compares with waypoints and with the agent's next
	/// position.
	/// </summary>
	public GameObject referenceWalkObject;

    void Start()
    {
        // Stores the controller's height and center as the base that Update scales by the
        // animator's ColliderHeight. For NonPlayable characters, or with forceNormalValuesDummy
        // set, the inspector values stay in place.
        if (!forceNormalValuesDummy && this.gameObject.GetComponent<CharacterSetup>().CharacterType != CharacterSetup.CharacterTypes.NonPlayable)
        {
            normalColliderHeight = gameObject.GetComponent<CharacterController>().height;
            normalColliderCenter = gameObject.GetComponent<CharacterController>().center;
        }
        // Seeding the last position keeps the first LateUpdate from reading a large vertical jump
        // into yDirection.
        globalLastPosition = transform.position;

    }

	/// <summary>
	/// When true, the Redirect and Start phases never take the snap-to-waypoint shortcut and always
	/// walk or rotate first.
	/// </summary>
	public bool blockSlideOnFirstRotate = false;


	/// <summary>
	/// Counts down from turningTime while Update slerps the facing from rotateStart to
	/// rotateTarget. A value above 0 means a timed turn is running, and it is set to -1 when the
	/// turn ends.
	/// </summary>
	[HideInInspector]
	public float rotateTimer = 0.0F;

	[HideInInspector]
	public Vector3 rotateStart;
	[HideInInspector]
	public Vector3 rotateTarget;
	[HideInInspector]
	public bool turning;



	/// <summary>
	/// Target of the current scripted movement. GoTo, FollowWalkPath and GiveDistraction set it,
	/// and LateUpdate reassigns it to the reached path point before sliding.
	/// </summary>
	private GameObject externWaypoint;



	/// <summary>
	/// The "ClickWaypoint" object created by GoToPlayerInput. It is destroyed when the movement
	/// reaches End or when the next click arrives.
	/// </summary>
	private GameObject temporaryWaypoint;

	//used to find out if positioning animations (acted to a fixed position ahead, after time)
	//should go on and wait for the script intepreter
	public bool sequence = false;
	//Animations which work like this CALL the "WorkFinished" method
	public IndependentSInterpreter scriptInterpreter;

	//validate the interpreter after animation
	//possible NULLREFERENCE on invalid workpoint - ScriptInterpreter over animation - sequence
	private bool resetInterpreter = false;


	/// <summary>
	/// Points of the current patrol. walkPathPointer is the index being walked to; LateUpdate
	/// advances it, and it is kept so that work or a distraction can resume at that index.
	/// </summary>
	private GameObject[] walkPath = null;
	private int walkPathPointer = 0;

	private UnityEngine.AI.NavMeshAgent navMeshAgent;

    /// <summary>
    /// Seconds spent idle. After timeToSpecialIdle, Update picks SpecialIdle as a random integer
    /// from 1 to specialIdleCount inclusive.
    /// </summary>
    float specialIdleTimer;
    public float timeToSpecialIdle = 10;
    public int specialIdleCount = 0;


    /// <summary>
    /// Stops Start from overwriting normalColliderHeight and normalColliderCenter with the
    /// controller's values.
    /// </summary>
    public bool forceNormalValuesDummy = false;

    public float normalColliderHeight;
    public Vector3 normalColliderCenter;
    float normalGravity;

    /// <summary>
    /// Start and target orientations for the FirstRotate and SecondRotate phases.
    /// externRotateCounter counts degrees already turned, out of externRotationAngle.
    /// </summary>
    Quaternion externRotateTarget, externRotateStart;
    float externRotateCounter = 0;
    float externRotationAngle;
    /// <summary>
    /// Degrees per second, multiplied by Time.timeScale as well. For example, at 90 and 60 fps a 45
    /// degree turn advances 1.5 degrees per frame and finishes in about 30 frames.
    /// </summary>
    public float externRotationSpeed = 1.0f;

    // last style of movement. used for sensor - react - states
    public string lastStyle ;
	// style for distractions
	public string distractionStyle;

	//determined by the given string chosen walking speed
	float activeSpeed;

	//the distance and time "thresholds" for important events

	//timer that waits for a animation/process to be started
	public float turningTime = 0.2f;

	//timer which counts until the characte jumps while walking
	//-1 == inactive
	[HideInInspector]
	public float fallTimer = -1f;
	/// <summary>
	/// Seconds that fallTimer must run after SetState(Fall) before the animator's Falling bool is
	/// set.
	/// </summary>
	public float beginFallAfter = 0.3f;

	//The approximated distance between the character and a point in which he will stop
	//and count this Waypoint as reached
	public float holdingDistance = 0.1f;

	//Max distance between characters current walkPath[pointer] and character
	public float walkPathSwitchDistance = 1f;

	//timer which counts until the character stops working
	//-1 == inactive
	public float workTimer = -1f;

	//Inits and overall needed stuff
	[HideInInspector]
	public float dynamicSpeed = 1;

	/// <summary>
	/// activeSpeed is picked from these. Move uses 0.2 × activeSpeed units per second, the agent
	/// gets activeSpeed × 0.2 as its speed, and the animator's Speed gets activeSpeed / 10.
	/// </summary>
	public float walkSpeed = 1, runSpeed = 1, sneakSpeed = 1, sneakRunSpeed = 1, sneakStairsSpeed = 1, sneakStairsSpeedRun = 1, stairsSpeed = 1, stairsSpeedRun = 1;

	/// <summary>
	/// Compared with the input length in Move. Run input is normalized to length 1, so with the
	/// default of 1 only non-run input longer than 1 selects running, such as a diagonal (1,0,1) of
	/// length about 1.41.
	/// </summary>
	public float runTreshold = 1;

	/// <summary>
	/// With style "dynamic", GoTo runs to waypoints farther than this and walks to closer ones. For
	/// example, 15 units away with the default 10 gives "run".
	/// </summary>
	public float runTresholdDistance = 10;

	//some private, unexported boolean & floats
	private float noInput = 0;

	private float gravity;

	/// <summary>
	/// The animator's Moving float, read every frame. Below 0.2 it ends a jump, and below 0.5 it
	/// moves an interaction into its Reset stage.
	/// </summary>
	private float moveValue;

	public AnimatorStateInfo currentBaseState;

	/// <summary>
	/// Set by Move and cleared at the end of LateUpdate, so a frame with no Move call lets
	/// LateUpdate return the character to Idle.
	/// </summary>
	private bool moving;

	private bool isInInteraction = false;

	/// <summary>
	/// forward holds the last camera-relative horizontal input direction and is normalized before
	/// it is applied in Move.
	/// </summary>
	public Vector3 hRotation;
	public Vector3 forward;
	/// <summary>
	/// Position at the previous LateUpdate, used to classify vertical motion as Up, Down or None.
	/// </summary>
	private Vector3 globalLastPosition;

	//waits until it moves to make positioning animations process well
	private bool waitingForMovement = true;

	public float mouseSensitivity = 1;

	//used to set the horizontal rotation
	//if value is false no rotating allowed
	public bool getDirection = true; 

	public bool alternative = false;


	//Animation States derived from default Unity Mecanim Template
	static int idleState = Animator.StringToHash("BasicMovement.Idle_Simple");
	/// <summary>
	/// Name hashes compared with currentBaseState.nameHash to detect that the base layer is in
	/// normal or sneaking idle.
	/// </summary>
	static int idleStateSneak = Animator.StringToHash("BasicMovement.SneakIdle");

	/// <summary>
	/// slider grows by deltaTime × slideSpeed and the slide ends past 1, so a slide lasts about
	/// 1/slideSpeed seconds (0.33 s at 3).
	/// </summary>
	public float slideSpeed = 3f;

	Vector3 slideStartPosition;

	//used by the ClimbAnimation to slide the char to correct pos
	float slider;


	/// <summary>
	/// Seconds the character may stay on exactly the same position during a non-path walk before
	/// LateUpdate forces a slide and clears orders.
	/// </summary>
	public float timeToHold = .5f;

	/// <summary>
	/// The previous frame's ColliderHeight. The controller is only resized on frames where that
	/// value changes.
	/// </summary>
	float lastCollHeight = 0;

	[HideInInspector]
	private Vector3 lastPosition;
	/// <summary>
	/// Time spent without any change of position during Walk. It resets whenever the position
	/// changes or a slide starts.
	/// </summary>
	float positionCounter;

	/// <summary>
	/// When not Not, Move ignores the input length and applies this style, and GoTo resolves
	/// "dynamic" from it.
	/// </summary>
	CharacterBehaviorEnums.WalkStyle forcedWalkStyle = CharacterBehaviorEnums.WalkStyle.Not;
	/// <summary>
	/// Distance at which a non-path walk releases its interpreter before arriving; -1 turns this
	/// off.
	/// </summary>
	private float earlyActionDistance=-1;
	/// <summary>
	/// Runs before LateUpdate every frame. It reads animator parameters first so that the timers
	/// and phase changes below all use the same frame's values.
	/// </summary>
	void Update()
	{
		currentBaseState = animator.GetCurrentAnimatorStateInfo(0);

		moveValue = animator.GetFloat("Moving");
		gravity = animator.GetFloat("GravityMultiplier");
		noInput = animator.GetFloat("NoInput");
		float height = animator.GetFloat("ColliderHeight");
		// A ColliderHeight of 0 counts as full height, so an unset parameter does not shrink the
		// controller to nothing.
		if(height==0)
		{
			height=1;
		}


        #region WORKTIMER

        // The work timer only runs during Work or Investigate. When it expires, the animator value
        // saved by StartWork is restored and the task before the work or distraction is resumed.
        if (this.task == CharacterBehaviorEnums.MovementTask.Work || this.task == CharacterBehaviorEnums.MovementTask.Investigate)
		{
			workTimer -= Time.deltaTime;

			//if timerexpires stop the working and continue pathfollow
			if (workTimer < 0)
			{
				ReactivateInitialValue();
			
				//continue distraction
				if(lastTask==CharacterBehaviorEnums.MovementTask.Stand&&holdWaypoint!=null)
				{
					// A character that was standing at a hold point walks back to it in the
					// distraction's style.
					GoTo(holdWaypoint, distractionStyle, scriptInterpreter, inCutscene);
				}
				//continue normal walkpath, which was interrupted by a distraction
				else
				{
					if(lastTask == CharacterBehaviorEnums.MovementTask.Cycle || lastTask == CharacterBehaviorEnums.MovementTask.Path )
					{
						// Resumes the patrol at the saved pointer. StartWork on a mid-path
						// WorkPoint runs after the pointer was already advanced, so the walk
						// continues at the next point.
						FollowWalkPath(walkPath, lastTask, lastStyle, scriptInterpreter, inCutscene, walkPathPointer);
					}
				}
			}
		}

		#endregion

		#region EXTERN_WALKING & ROTATING




		// The first scripted-movement phases. Slide, SecondRotate and End follow in LateUpdate.
		if (externMovement)
		{

			// Redirect comes from GoTo when the new target lies within 70 degrees of the current
			// walk direction. The agent is retargeted without a first rotation, or the character
			// snaps into place if it is already close.
			if (externMode == CharacterBehaviorEnums.externMovements.Redirect)
			{
				// The snap shortcut only applies to non-path tasks within holdingDistance (0.1 by
				// default) and when blockSlideOnFirstRotate is off.
				if (Vector3.Distance(gameObject.transform.position, externWaypoint.transform.position) <= holdingDistance && !blockSlideOnFirstRotate && task != CharacterBehaviorEnums.MovementTask.Cycle && task != CharacterBehaviorEnums.MovementTask.Path)
				{
					//if near enough teleport to position
					gameObject.transform.position = externWaypoint.transform.position;
					animator.SetFloat("Speed", 0);

					// Only the yaw of the waypoint is adopted; X and Z rotation are kept from the
					// character.
					externRotateTarget = Quaternion.Euler(gameObject.transform.eulerAngles.x, externWaypoint.transform.eulerAngles.y, gameObject.transform.eulerAngles.z);


					// The angle between the two forward vectors is the turning budget that
					// SecondRotate spends in degrees.
					externRotationAngle = Vector3.Angle(gameObject.transform.forward, externWaypoint.transform.forward);
					externRotateCounter = 0;
					externRotateStart = Quaternion.Euler(gameObject.transform.eulerAngles);
					// Only an exact quaternion match skips the final rotation; any difference goes
					// through SecondRotate.
					if (gameObject.transform.rotation == externRotateTarget)
					{
						externMode = CharacterBehaviorEnums.externMovements.End;
					}
					else
					{
						externMode = CharacterBehaviorEnums.externMovements.SecondRotate;
					}
				}
				else
				{
					// The agent takes over moving the transform, and the CharacterController is
					// switched off for as long as it does.
					this.gameObject.GetComponent<CharacterController>().enabled = false;

					navMeshAgent.enabled = true;
					navMeshAgent.destination = externWaypoint.transform.position;
					// Example: walkSpeed 5 gives an agent speed of 1.0 and an animator Speed of
					// 0.5.
					navMeshAgent.speed = activeSpeed*0.2f;
					this.animator.SetFloat("Speed", activeSpeed / 10);
					waitingForMovement = true;
					externMode = CharacterBehaviorEnums.externMovements.Walk;
				}
			}



			//START - set certain movement var, depending on angle
			if (externMode == CharacterBehaviorEnums.externMovements.Start)
			{
				// Cleared here so that FirstRotate on the following frames turns toward the target
				// before the agent starts.
				waitingForMovement = false;


				// Same snap shortcut as in Redirect, for a character that already stands on the
				// target.
				if(Vector3.Distance(gameObject.transform.position, externWaypoint.transform.position) <= holdingDistance && !blockSlideOnFirstRotate && task != CharacterBehaviorEnums.MovementTask.Cycle && task != CharacterBehaviorEnums.MovementTask.Path)
				{
                    //if near enough teleport to position
					gameObject.transform.position = externWaypoint.transform.position;
					animator.SetFloat("Speed", 0);

					externRotateTarget = Quaternion.Euler(gameObject.transform.eulerAngles.x, externWaypoint.transform.eulerAngles.y, gameObject.transform.eulerAngles.z);


					externRotationAngle = Vector3.Angle(gameObject.transform.forward, externWaypoint.transform.forward);
					externRotateCounter = 0;
					externRotateStart = Quaternion.Euler(gameObject.transform.eulerAngles);
					if (gameObject.transform.rotation == externRotateTarget)
					{
						externMode = CharacterBehaviorEnums.externMovements.End;
					}
					else
					{
						externMode = CharacterBehaviorEnums.externMovements.SecondRotate;
					}
				}
				else
				{
					// Otherwise the character first turns to face the waypoint. The target is
					// flattened to the character's own height so that only yaw changes.
					externRotateStart = Quaternion.Euler(gameObject.transform.eulerAngles);

                    externRotateTarget = Quaternion.LookRotation(new Vector3(externWaypoint.transform.position.x, gameObject.transform.position.y, externWaypoint.transform.position.z) - gameObject.transform.position);           
                    externRotationAngle = Quaternion.Angle(externRotateStart, externRotateTarget);
                    externRotateCounter = 0;
                    externMode = CharacterBehaviorEnums.externMovements.FirstRotate;
				
				}
			}
			//External rotation to the next pos other warp to it
			if (externMode == CharacterBehaviorEnums.externMovements.FirstRotate)
			{

				// Rotation finishing sets waitingForMovement, so on the next frame this switches
				// to Walk and turns on the first extra collider. The agent then drives the
				// character from LateUpdate.
				if (waitingForMovement)
				{
					waitingForMovement = false;
					externMode = CharacterBehaviorEnums.externMovements.Walk;
					extraCollider[0].SetActive(true);
				}

				// Rotation counts as finished when the next step would reach the angle. The agent
				// is started at that point instead of snapping the last fraction of the turn.
				if (externRotateCounter + Time.timeScale * externRotationSpeed * Time.deltaTime >= externRotationAngle)
				{
					this.gameObject.GetComponent<CharacterController>().enabled = false;

					navMeshAgent.enabled = true;
					navMeshAgent.destination = externWaypoint.transform.position;
					navMeshAgent.speed = activeSpeed*0.2f;
					this.animator.SetFloat("Speed", activeSpeed / 10);
					waitingForMovement = true;
				}
				else
				{
					externRotateCounter += Time.timeScale * Time.deltaTime * externRotationSpeed;
					// Lerp fraction runs from 0 to 1 as the counter approaches
					// externRotationAngle.
					gameObject.transform.rotation = Quaternion.Lerp(externRotateStart, externRotateTarget, externRotateCounter / externRotationAngle);
				}

			}

		}

		#endregion



		#region JUMP

		if (State == CharacterBehaviorEnums.Movements.Jump)
        {

            // A jump ends once the animator's Moving value drops below 0.2, and only outside
            // scripted movement.
            if (moveValue < 0.2f && !externMovement)
            {
                animator.SetBool("Jump", false);
                State = CharacterBehaviorEnums.Movements.Idle;
            }

        }

        #endregion
        
        #region INTERACTION



        // Interaction stages run ToIdle, then Start once the animator is idle, then Interaction
        // once it has left idle, then Reset when Moving is below 0.5, then Nothing on returning to
        // idle. An interaction requested mid-movement therefore waits for idle first.
        if (State == CharacterBehaviorEnums.Movements.Interaction)
        {
            //Magic - do not change
            if (currentBaseState.nameHash == idleState || currentBaseState.nameHash == idleStateSneak)
            {
                if (interactionState == CharacterBehaviorEnums.interactState.ToIdle)
                {
                    interactionState = CharacterBehaviorEnums.interactState.Start;

                }
            }

            if (currentBaseState.nameHash != idleState && currentBaseState.nameHash != idleStateSneak&&interactionState==CharacterBehaviorEnums.interactState.Start)
            {
                // As soon as the clip has taken the animator out of idle, the request integer is
                // cleared back to 0.
                animator.SetInteger("Interaction", 0);
                interactionState = CharacterBehaviorEnums.interactState.Interaction;             
            }

            //if near to idle start validation of interpreter
            if (moveValue < 0.5f && interactionState == CharacterBehaviorEnums.interactState.Interaction)
            {
                // Releases the waiting script only when PlayInteraction was called with wait. With
                // no interpreter instance and no sequence the static ScriptInterpreter flag is
                // set; otherwise the instance's interpreterWork is set.
                if (resetInterpreter)
                {
                    if(scriptInterpreter == null && !sequence)
                    {
						print("ResetInterpreter");
						ScriptInterpreter.interpreterWorkAnimation = true;
                    }
                    else
                    {
                        scriptInterpreter.interpreterWork = true;

                    }
                }
                resetInterpreter = false;
                interactionState = CharacterBehaviorEnums.interactState.Reset;
            }


            //ending movement, back to idle process
            if (currentBaseState.nameHash == idleState || currentBaseState.nameHash == idleStateSneak)
            {
                if (interactionState == CharacterBehaviorEnums.interactState.Interaction || interactionState == CharacterBehaviorEnums.interactState.Reset)
                {
					animator.SetInteger("Interaction", 0);
					animator.SetFloat("Interaction2", 0);
					interactionState = CharacterBehaviorEnums.interactState.Nothing;
                   
                    State = CharacterBehaviorEnums.Movements.Idle;

					// Game state is restored only for interactions not started from text. The
					// animation-cutscene flag is cleared in every case.
					if(!ScriptInterpreter.cutsceneIsFromText)
					{
						Data.ChangeGameState(Data.overallGameState);
					}
					ScriptInterpreter.cutsceneIsFromAnimation = false;
				}
			}
        }

        #endregion

        #region FALL

        //Fallen nach bestimmtem Intervall, aendert auch Mecanim Ani
        if (fallTimer > -1)
        {
            // fallTimer is -1 when inactive. SetState(Fall) arms it at 0, and after beginFallAfter
            // seconds Falling is set once and the timer stops.
            fallTimer += Time.deltaTime;
            if (fallTimer > beginFallAfter)
            {
                animator.SetBool("Falling", true);
                fallTimer = -1;
            }
        }

        #endregion
        

        #region COLLIDER_CHANGE


        //used for modifying collider height (e.g. used in crouching)

        if (this.gameObject.GetComponent<CharacterSetup>().CharacterType != CharacterSetup.CharacterTypes.NonPlayable)
        {
            // Resizes the collider only when ColliderHeight changed. Example: a normal height of
            // 1.8 with ColliderHeight 0.5 gives height 0.9 and center y 0.459, which leaves the
            // bottom 0.009 above the origin.
            if (lastCollHeight != height)
            {

                this.gameObject.GetComponent<CharacterController>().height = height * normalColliderHeight;
                this.gameObject.GetComponent<CharacterController>().center = new Vector3(normalColliderCenter.x, height * normalColliderHeight * 0.51f, normalColliderCenter.z);
            }
        }
        #endregion

        #region ROTATION

        // Timed turn started in Move. With turningTime 0.2, after 0.05 s the timer reads 0.15 and
        // the slerp fraction is 0.25; at expiry the character faces rotateTarget exactly.
        if (rotateTimer > 0)
        {
            rotateTimer -= Time.deltaTime;
            if (rotateTimer <= 0)
            {

                rotateTimer = -1;
                turning = false;

                transform.LookAt(transform.position + rotateTarget);
            }
            else
            {
                transform.LookAt(transform.position + Vector3.Slerp(rotateStart, rotateTarget, 1 - rotateTimer / turningTime));

            }

        }

        #endregion

        #region SPECIAL_IDLE
        // SpecialIdle is set on the frame the timer first passes the threshold. On the next frame
        // this branch puts it back to 0 and restarts the count, so the integer stays non-zero for
        // one frame.
        if (specialIdleTimer > timeToSpecialIdle && State == CharacterBehaviorEnums.Movements.Idle)
        {
            animator.SetInteger("SpecialIdle", 0);
            specialIdleTimer = 0;
        }
        else if (State == CharacterBehaviorEnums.Movements.Idle)
        {
            specialIdleTimer += Time.deltaTime;
            if (specialIdleTimer > timeToSpecialIdle)
            {

                animator.SetInteger("SpecialIdle", UnityEngine.Random.Range(1, specialIdleCount + 1));
            }
        }

        #endregion
        // Stored after the collider step so that the change test there compares against the
        // previous frame.
        lastCollHeight = height;
    }

	//Moves the character in camera relative direction and updates movement states

	public override void Move(Vector3 direction, bool run)
	{
			//he can only move if he doesnt turn
			if (noInput<0.1f)
			{
				

				// Only runs when the animator's NoInput is below 0.1. Marking moving keeps
				// LateUpdate from switching to Idle on this frame.
				moving = true;
				
				// Speed is chosen from scratch on every call. A forced style other than Not, Walk
				// or Sneak matches no case below, so activeSpeed stays 0 and the controller is not
				// moved.
				activeSpeed = 0f;

				Transform camFor = Camera.main.transform;
				var mag = direction.magnitude;

				// Input is turned into camera space and flattened. Without run it keeps the
				// input's length, so a partial stick tilt gives a lower Speed and may stay under
				// runTreshold.
				forward = camFor.TransformDirection(direction);

				forward = new Vector3(forward.x, 0, forward.z);

				forward = forward.normalized;
				if (!run)
				{
					forward = forward * mag;
				}

				//selecting forward direction/vector

				//Start Turning if he walks into an direction so hes face the camera direction
				if (Vector3.Angle(gameObject.transform.forward, Camera.main.transform.forward) > 10 && !turning)
				{
					// Runs when the character faces more than 10 degrees away from the camera's
					// forward and no turn is already running: a timed turn from the current facing
					// to the input direction starts, and Update performs it.
					rotateStart = gameObject.transform.TransformDirection(Vector3.forward);
					
					rotateStart.y = 0;

					rotateTarget = camFor.TransformDirection(direction);
					rotateTarget.y = 0;

					rotateTimer = turningTime;

					turning = true;
				}
				//set target rot which makes fluent turning possible
				else
				{
					// While turning, or when already aligned with the camera, the facing follows
					// the input directly. During a timed turn this also refreshes the turn's end
					// direction.
					rotateTarget = camFor.TransformDirection(direction);
					rotateTarget.y = 0; 

					transform.LookAt(transform.position + rotateTarget);
				}

				#region SPEED
				//adjust animation speed
				
				if (forcedWalkStyle==CharacterBehaviorEnums.WalkStyle.Not)
                {
                    // Above runTreshold the running variant of the current ground type is used,
                    // below it the walking one. Stairs only count while yDirection shows vertical
                    // motion, and a jump keeps its state and changes speed only.
                    if (forward.magnitude > runTreshold)
					{

						if(State == CharacterBehaviorEnums.Movements.Jump)
						{
							activeSpeed = runSpeed;
						}
						else if (sneaking && onStairs&&yDirection!=CharacterBehaviorEnums.Directions.None)
						{
							State = CharacterBehaviorEnums.Movements.StairsRun;
							activeSpeed = sneakStairsSpeedRun;
						}
						else if (onStairs && yDirection != CharacterBehaviorEnums.Directions.None)
						{
							State = CharacterBehaviorEnums.Movements.StairsRun;
							activeSpeed = stairsSpeedRun;
						}
						else if (sneaking)
						{
							State = CharacterBehaviorEnums.Movements.SneakRun;
							activeSpeed = sneakRunSpeed;
						}
						else
						{
							State = CharacterBehaviorEnums.Movements.Run;
							activeSpeed = runSpeed;
						}


					}
					else
					{

						if (State == CharacterBehaviorEnums.Movements.Jump)
						{
							activeSpeed = walkSpeed;
						}
						else if (sneaking && onStairs && yDirection != CharacterBehaviorEnums.Directions.None)
						{
							State = CharacterBehaviorEnums.Movements.Stairs;
							activeSpeed = sneakStairsSpeed;
						}
						else if (onStairs && yDirection != CharacterBehaviorEnums.Directions.None)
						{
							State = CharacterBehaviorEnums.Movements.Stairs;
							activeSpeed = stairsSpeed;
						}
						else if (sneaking)
						{
							State = CharacterBehaviorEnums.Movements.Sneak;
							activeSpeed = sneakSpeed;
						}
						else
						{
							State = CharacterBehaviorEnums.Movements.Walk;
							activeSpeed = walkSpeed;
						}
					}
                    // Speed receives the length of the input before normalization.
                    animator.SetFloat("Speed", forward.magnitude);
                }
				else
				{
					// Forced Walk and Sneak always play at Speed 0.5 and also set sneaking to
					// match.
					switch(forcedWalkStyle)
					{
						case CharacterBehaviorEnums.WalkStyle.Walk:
							State = CharacterBehaviorEnums.Movements.Walk;
							activeSpeed = walkSpeed;
							animator.SetFloat("Speed", 0.5f);

							sneaking = false;
							break;
						case CharacterBehaviorEnums.WalkStyle.Sneak:
							State = CharacterBehaviorEnums.Movements.Sneak;
							activeSpeed = sneakSpeed;
							animator.SetFloat("Speed", 0.5f);
							sneaking = true;
							break;
					}

				}
				// Normalized so that distance per frame depends only on activeSpeed, not on the
				// input length.
				forward = forward.normalized;
				
				#endregion

				if (activeSpeed > 0)
				{
					// Example: walkSpeed 5 at 60 fps and timeScale 1 moves 0.2 × 5 / 60, about
					// 0.017 units per frame or 1 unit per second.
					this.gameObject.GetComponent<CharacterController>().Move(forward *(0.2f * activeSpeed * Time.timeScale * Time.deltaTime));
				}
			}
	}

	//idles everything that could be set otherwise by inheriters
	public override void ReleaseMovement()
	{
		// Re-enables horizontal turning, which NoTurnInput switches off.
		getDirection = true;
	}


	//this method gets called if the user wants to turn around
	public override void TurnAround(float horiz)
	{

		//first rotates without actually moving the character
		float newHoriz = hRotation.y - ((horiz) * 22);
		// Each call changes yaw by horiz × 22 degrees, so 0.5 turns 11 degrees. The change is per
		// call, not scaled by frame time.
		hRotation = new Vector3(hRotation.x, newHoriz, hRotation.z);

		this.gameObject.transform.localEulerAngles = hRotation;
		getDirection = true;
	}

	public override void NoTurnInput()
	{
		getDirection = false;
	}

	/// <summary>
	/// Refused while falling, already jumping, or moving upward. If no Move call follows in the
	/// same frame, LateUpdate's idle step clears the jump again.
	/// </summary>
	public override void Jump()
	{
		if (this.State != CharacterBehaviorEnums.Movements.Fall 
			&& this.State != CharacterBehaviorEnums.Movements.Jump 
			&& yDirection != CharacterBehaviorEnums.Directions.Up)
		{
			animator.SetBool("Jump", true);
			State = CharacterBehaviorEnums.Movements.Jump;
		}
	}


	//Ends ANimationhandling, e.g. reset states, adjust some things
	public void LateUpdate()
	{
		// Runs after every Update, so the agent's movement for this frame is known before the
		// slide decision is made.
		moveValue = animator.GetFloat("Moving");


		if (externMovement)
		{
			// Walk phase: decides whether the character has reached its target and should slide
			// onto it. lPos is the step the agent is about to take.
			if (externMode == CharacterBehaviorEnums.externMovements.Walk)
			{
				Vector3 lPos = navMeshAgent.nextPosition - referenceWalkObject.transform.position;

				bool slide = false;

				// Path tasks move on to the next point within walkPathSwitchDistance. WorkPoints
				// and the final point need the tighter holdingDistance and end in a slide.
				if(task == CharacterBehaviorEnums.MovementTask.Cycle || task == CharacterBehaviorEnums.MovementTask.Path)
				{
					if(Vector3.Distance (referenceWalkObject.transform.position, walkPath[walkPathPointer].transform.position)<=walkPathSwitchDistance)
					{
						if(walkPathPointer<walkPath.Length-1)
						{
							// At a WorkPoint the pointer is advanced before the slide, so resuming
							// after the work starts at the following point.
							if(walkPath[walkPathPointer].GetComponent<WorkPoint>())
							{
								if(Vector3.Distance(referenceWalkObject.transform.position, walkPath[walkPathPointer].transform.position) <= holdingDistance)
								{
									externWaypoint = walkPath[walkPathPointer];
									walkPathPointer++;
									slide = true;
								}
							}
							else
							{
								// A plain point only retargets the agent, and walking continues
								// without stopping.
								walkPathPointer++;
								navMeshAgent.destination = walkPath[walkPathPointer].transform.position;
							}
						}
						else
						{
							if(Vector3.Distance(referenceWalkObject.transform.position, walkPath[walkPathPointer].transform.position) <= holdingDistance)
							{
								// A Path ends at its last point. A Cycle stops there only for a
								// WorkPoint; otherwise it wraps to index 0, and that also needs
								// holdingDistance.
								if(task == CharacterBehaviorEnums.MovementTask.Path)
								{
									externWaypoint = walkPath[walkPathPointer];
									slide = true;
								}
								else
								{
									if(walkPath[walkPathPointer].GetComponent<WorkPoint>())
									{
										externWaypoint = walkPath[walkPathPointer];
										slide = true;
									}
									else
									{
										walkPathPointer = 0;

										navMeshAgent.destination = walkPath[walkPathPointer].transform.position;

									}
								}
							}
						}
					}
				}
				else
				{
					// Early action releases the interpreter and restores game state while the
					// character keeps walking. It fires on every frame inside that distance, and
					// while it holds, the holding, backward and stuck checks below are not
					// reached.
					if (earlyActionDistance != -1 && Vector3.Distance(referenceWalkObject.transform.position, externWaypoint.transform.position) <= earlyActionDistance)
					{
						waitingForMovement = false;
						if (scriptInterpreter == null && !sequence)
						{
							ScriptInterpreter.interpreterWorkAnimation = true;
						}
						else
						{
							scriptInterpreter.interpreterWork = true;

						}

						if (!inCutscene && Data.gameState != Data.GameState.Cutscene && scriptInterpreter == null && !sequence)
						{
							Data.ChangeGameState(lastGameState);
						}
					}
					//Setting true, if Character is to close to its position
					else if(Vector3.Distance(referenceWalkObject.transform.position, externWaypoint.transform.position)<=holdingDistance)
					{
						slide = true;
					}
					//sets slide, if the chacter walks backwards so he doesnt spin at hes backwards direction
					//(200+ angle between direction steered and actual direction causes sliding)
					else if (Vector3.Angle(lastDirection, lPos) > 170f)
					{
						// Example: last frame's step pointed north and this frame's points south
						// (180 degrees), which means the target was overshot.
						slide = true;
					}
					//sliding also happens, if the character cant get a grip on the destination and wont move anymore for a certain time.
					else if (this.lastPosition == this.gameObject.transform.position)
					{
						// Exact position equality is required. After timeToHold seconds without
						// any change the character slides onto the target and all pending
						// interpreter orders are cleared.
						positionCounter += Time.deltaTime;
						if (positionCounter >= timeToHold)
						{
							slide = true;
							ScriptInterpreter.ClearOrders();
						}
					}
					else
					{
						positionCounter = 0;
					}
				}


				//if we arent close enough or false direction walk, else -> stop positioning and start aligning
				if (slide)
				{
					// Freezes the walk animation and records where the slide starts. Slide then
					// interpolates from here to the waypoint.
					positionCounter = 0;
					animator.SetFloat("Speed", 0);

					slideStartPosition = gameObject.transform.position;
					slider = 0;
					externMode = CharacterBehaviorEnums.externMovements.Slide;
					extraCollider[0].SetActive(false);
				}
				// Saved for next frame's standing-still and reversal checks.
				lastPosition = this.gameObject.transform.position;
				lastDirection = lPos;
			}

			//slide character into direction of the position target
			if (externMode == CharacterBehaviorEnums.externMovements.Slide)
			{
				// Once slider passes 1 the character is placed exactly on the waypoint, the agent
				// is switched off and the controller is enabled again.
				slider += Time.deltaTime * slideSpeed;
				if (slider > 1f)
				{
					gameObject.transform.position = externWaypoint.transform.position;
					navMeshAgent.enabled = false;



					this.gameObject.GetComponent<CharacterController>().enabled = true;


					// Sets up the final turn so the character matches the waypoint's yaw.
					externRotateTarget = Quaternion.Euler(gameObject.transform.eulerAngles.x, externWaypoint.transform.eulerAngles.y, gameObject.transform.eulerAngles.z);


					externRotationAngle = Vector3.Angle(gameObject.transform.forward, externWaypoint.transform.forward);
					externRotateCounter = 0;

					externRotateStart = Quaternion.Euler(gameObject.transform.eulerAngles);



					// WorkPoints with blockRotation, such as click waypoints, skip the final turn.
					if (externWaypoint.GetComponent<WorkPoint>() && externWaypoint.GetComponent<WorkPoint>().blockRotation)
					{
						externMode = CharacterBehaviorEnums.externMovements.End;
					}
					else
					{
						externMode = CharacterBehaviorEnums.externMovements.SecondRotate;
					}
				}
				else
				{
					gameObject.transform.position = Vector3.Lerp(slideStartPosition, externWaypoint.transform.position, slider);
				}
			}

			//rotate character inth the position target direction so theyre facing the waypoint forward direction
			if (externMode == CharacterBehaviorEnums.externMovements.SecondRotate)
			{
				// The counter is advanced before the test, so the last step snaps straight to the
				// target rotation.
				externRotateCounter += Time.timeScale * Time.deltaTime * externRotationSpeed;
				if (externRotateCounter + Time.timeScale * externRotationSpeed * Time.deltaTime >= externRotationAngle)
				{
					this.gameObject.transform.rotation = externRotateTarget;
					externMode = CharacterBehaviorEnums.externMovements.End;
				}
				else
				{
					this.gameObject.transform.rotation = Quaternion.Lerp(externRotateStart, externRotateTarget, externRotateCounter / externRotationAngle);

				}
			}

			//start animation, caused by the waypoint after finishing all externmovement
			if (externMode == CharacterBehaviorEnums.externMovements.End)
			{
				// Arrival has three outcomes: a WorkPoint with a work style starts work, an
				// interrupted stand or patrol resumes after a distraction, or the movement ends
				// and control returns.
				if (externWaypoint != null && externWaypoint.GetComponent<WorkPoint>() && externWaypoint.GetComponent<WorkPoint>().workStyle != CharacterBehaviorEnums.WorkStyle.None)
				{
					StartWork(externWaypoint.GetComponent<WorkPoint>());
				}
				else if(task==CharacterBehaviorEnums.MovementTask.Distraction&&(lastTask==CharacterBehaviorEnums.MovementTask.Stand&&holdWaypoint!=null||lastTask==CharacterBehaviorEnums.MovementTask.Cycle||lastTask==CharacterBehaviorEnums.MovementTask.Path))
				{
					//continue distraction
					if(lastTask==CharacterBehaviorEnums.MovementTask.Stand&&holdWaypoint!=null)
					{
						GoTo(holdWaypoint, distractionStyle, scriptInterpreter, inCutscene);
					}
					//continue normal walkpath, which was interrupted by a distraction
					else
					{
						FollowWalkPath(walkPath, lastTask, lastStyle, scriptInterpreter, inCutscene, walkPathPointer);
					}
				}
				else
				{
					// Plain arrival: the character stands, the interpreter is released, the agent
					// is disabled and the controller takes over again.
					task = CharacterBehaviorEnums.MovementTask.Stand;
					waitingForMovement = false;
					externMovement = false;
					if (scriptInterpreter == null && !sequence)
					{
						ScriptInterpreter.interpreterWorkAnimation = true;
					}
					else
					{
						scriptInterpreter.interpreterWork = true;

					}
					navMeshAgent.enabled = false;


					if (!this.gameObject.GetComponent<CharacterController>().enabled)
					{
						this.gameObject.GetComponent<CharacterController>().enabled = true;
					}

					// Game state returns to the value saved when the movement started, but only
					// outside cutscenes and when no interpreter is involved.
					if (!inCutscene && Data.gameState != Data.GameState.Cutscene && scriptInterpreter == null && !sequence)
					{
						Data.ChangeGameState(lastGameState);
					}
					externMode = CharacterBehaviorEnums.externMovements.Nothing;

				}
				// Called on every End, so a click waypoint never outlives its arrival.
				DestroyTemporaryWaypoint();

			}
		}




		#region STANDING
		//no movement - idle
		if (!moving && State != CharacterBehaviorEnums.Movements.Idle && State != CharacterBehaviorEnums.Movements.Interaction && !externMovement)
		{
			// Nothing called Move this frame and no scripted movement is running: the character
			// returns to Idle, and jump and special-idle timing are reset.
			animator.SetFloat("Speed", 0);
			State = CharacterBehaviorEnums.Movements.Idle;
			animator.SetBool("Jump", false);
			specialIdleTimer = 0;
		}
		#endregion

		if (State == CharacterBehaviorEnums.Movements.Interaction && waitingForMovement == true)
		{
			waitingForMovement = false;
		}

		// Stairs is -1 going down, 1 going up and 0 when flat or off stairs.
		if (yDirection == CharacterBehaviorEnums.Directions.Down && onStairs)
		{
			animator.SetInteger("Stairs",-1);
		}
		else if(yDirection == CharacterBehaviorEnums.Directions.Up && onStairs)
		{
			animator.SetInteger("Stairs", 1);
		}
		else if(yDirection==CharacterBehaviorEnums.Directions.None||!onStairs)
		{
			animator.SetInteger("Stairs", 0);
		}

		

		// Cleared so that the next frame idles unless Move is called again.
		moving = false;





		// Vertical change per frame, scaled by 4 when running and by 8 otherwise, then compared
		// with ±0.04. Walking therefore counts a rise above 0.005 units per frame as Up; for
		// example 0.006 gives 0.048.
		float ydis = this.transform.position.y - globalLastPosition.y;
		if(State==CharacterBehaviorEnums.Movements.Run)
		{
			ydis *= 4;
		}
		else
		{
			ydis *= 8;
		}
		if (ydis < -0.04f)
		{
			yDirection = CharacterBehaviorEnums.Directions.Down;
		}
		else if (ydis > 0.04f)
		{
			yDirection = CharacterBehaviorEnums.Directions.Up;

		}
		else
		{
			yDirection = CharacterBehaviorEnums.Directions.None;
		}



		globalLastPosition = transform.position;




	}



	//sets the state and changes responnsible animator vars

	public override void SetState(CharacterBehaviorEnums.Movements newState)
	{
		// Leaving Fall or Climb for Idle clears the matching animator parameter first.
		if (newState == CharacterBehaviorEnums.Movements.Idle && State == CharacterBehaviorEnums.Movements.Fall)
		{
			animator.SetBool("Falling", false);
		}
		else if (newState == CharacterBehaviorEnums.Movements.Idle && State == CharacterBehaviorEnums.Movements.Climb)
		{
			animator.SetInteger("Climb", 0);
		}
		

		// A Fall request outside scripted movement only arms fallTimer and leaves State as it is;
		// Update sets Falling later. An Idle request during Interaction only clears the
		// animation-cutscene flag, and Update's interaction stages end the state.
		if (newState == CharacterBehaviorEnums.Movements.Fall && !externMovement)
		{
			fallTimer = 0;
		}
		else if (newState == CharacterBehaviorEnums.Movements.Idle && State == CharacterBehaviorEnums.Movements.Interaction)
		{
			ScriptInterpreter.cutsceneIsFromAnimation = false;
		}
		else
		{
			// Every other request sets State directly and cancels any pending fall.
			State = newState;
			animator.SetBool("Falling", false);
			fallTimer = -1;
		}
	}

    //Startsand Stops climbing animation

    public override void StartClimb(GameObject startObj, bool withAni)
	{
		// AvoidAni is the inverse of withAni. Climb 2 starts climbing and 3 starts hanging; the
		// controller is shrunk and disabled while ClimbHandler moves the character.
		animator.SetBool("AvoidAni", !withAni);
		animator.SetInteger("Climb",2);
        SetState(CharacterBehaviorEnums.Movements.Climb);
		this.GetComponent<ClimbHandler>().enabled=true;
		GetComponent<CharacterController>().height = 0;
		GetComponent<CharacterController>().enabled = false;
        GetComponent<ClimbHandler>().GrabStone(startObj, withAni);
    }


	public override void StartHang(GameObject startObj, bool withAni)
	{
		animator.SetBool("AvoidAni", !withAni);
		animator.SetInteger("Climb", 3);
		SetState(CharacterBehaviorEnums.Movements.Climb);
		this.GetComponent<ClimbHandler>().enabled = true;
		GetComponent<CharacterController>().height = 0;
		GetComponent<CharacterController>().enabled = false;
		GetComponent<ClimbHandler>().GrabStone(startObj, withAni);
	}



    /// <summary>
    /// Climb -1 plays the drop. SetState(Fall) arms the fall timer, and the controller comes back
    /// with height 0 until ResumeColliderHeight restores it.
    /// </summary>
    public override void StopClimbDown(bool withAni)
    {
		animator.SetBool("AvoidAni", !withAni);
		animator.SetInteger("Climb", -1);
		
		this.GetComponent<ClimbHandler>().enabled=false;
		SetState(CharacterBehaviorEnums.Movements.Fall);
		GetComponent<CharacterController>().enabled = true;

		GetComponent<CharacterController>().height = 0;
		Data.ChangeGameState(Data.GameState.Normal);

	}


    /// <summary>
    /// Unlike StopClimbDown, this does not re-enable the controller; it sets Climb to 0 and height
    /// to 0.
    /// </summary>
    public override void StopClimbUp(bool withAni)
    {
		animator.SetBool("AvoidAni", !withAni);
		animator.SetInteger("Climb", 0);
		this.GetComponent<ClimbHandler>().enabled=false;
		SetState(CharacterBehaviorEnums.Movements.Fall);
		
		GetComponent<CharacterController>().height = 0;
		Data.ChangeGameState(Data.GameState.Normal);

	}

	public override void GoToPlayerInput(Vector3 position)
	{
		// If a click comes during a walk and points more than 70 degrees away from the current
		// destination, the walk is stopped so that GoTo starts over with a turn. Otherwise GoTo
		// below picks Redirect.
		if(externMovement)
		{
			if (externMode!=CharacterBehaviorEnums.externMovements.Walk)
			{
				externMode = CharacterBehaviorEnums.externMovements.Start;
			}
			else
			{
				Vector3 currentDir = navMeshAgent.destination - gameObject.transform.position;
				Vector3 newDir = position - gameObject.transform.position;

				if(Vector3.Angle(currentDir,newDir)>70)
				{
					StopWalk();
				}
			}
		}

		// The previous click waypoint and pending orders are dropped before the new target is
		// built.
		DestroyTemporaryWaypoint();
		ScriptInterpreter.ClearOrders();
		temporaryWaypoint = new GameObject("ClickWaypoint");
		temporaryWaypoint.transform.position= position;
		WorkPoint point = temporaryWaypoint.AddComponent<WorkPoint>();
		
		// blockRotation makes arrival skip the final turn to the waypoint's yaw.
		point.blockRotation = true;
		GoTo(temporaryWaypoint, "dynamic", null, false, false, true);
	}

	/// <summary>
	/// Short form: no early action, and the waypoint is used exactly where it is.
	/// </summary>
	public override void GoTo(GameObject waypoint, string style, IndependentSInterpreter interpreter, bool cut)
	{
		GoTo(waypoint, style, interpreter, cut, true, false);
	}
	public override void GoTo(GameObject waypoint, string style, IndependentSInterpreter interpreter, bool cut, bool actionAfterwards, bool interpolateToNearest)
	{
		GoTo(waypoint, style, interpreter, cut, actionAfterwards, interpolateToNearest, -1f);
	}
	//start move to a certain position and sequence workflow e.g. work and animations
	public override void GoTo(GameObject waypoint, string style, IndependentSInterpreter interpreter, bool cut, bool actionAfterwards, bool interpolateToNearest, float _earlyActionDistance)
	{
		// Each call replaces earlyActionDistance; the shorter overloads pass -1, which turns it
		// off.
		print("EARLYACTION:"+ _earlyActionDistance);
		earlyActionDistance = _earlyActionDistance;

		// Searches for a reachable point when the target itself cannot be reached. The caller's
		// waypoint transform is moved to the point that is found.
		if (interpolateToNearest)
        {
            var agent = this.GetComponent<UnityEngine.AI.NavMeshAgent>();
            agent.enabled = true;

            var target = waypoint.transform.position;
            var done = false;

            UnityEngine.AI.NavMeshPath path = new UnityEngine.AI.NavMeshPath();

            // test 1: is the given target point reachable?
            if (!done)
            {
				print("Direkter Test");
                // First the exact target is tried.
                if (agent.CalculatePath(target, path))
                {
                    done = true;
					
                }
            }

            // test 2: partial interpolation 0.9 / 0.1
            if (!done)
            {
				// Moves from the target toward the character's XZ position at the target's height,
				// 10 percent of the remaining gap per step. Starting 20 units away this takes
				// about 29 steps before the gap drops under 1 unit and the search gives up.
				bool check = true;
                var p1 = target;
                var p2 = new Vector3(this.transform.position.x, target.y, this.transform.position.z);
                while (check)
                {
					p1 += (p2 - p1) * 0.1f;
                    if (agent.CalculatePath(p1, path))
                    {
						check = false;
						waypoint.transform.position = p1;
                        done = true;
                        
                    }
                    if (Vector3.Distance(p1, p2) < 1.0f)
                    {
						check = false;
					}
                }
            }

			// test 3: other partial interpolation 0.9 / 0.1
			if (!done)
			{
				// The same search again, this time at the character's own height.
				bool check = true;
				var p1 = new Vector3(target.x, this.transform.position.y, target.z);
				var p2 = this.transform.position;
				while (check)
				{
					p1 += (p2 - p1) * 0.10f;
					if (agent.CalculatePath(p1, path))
					{
						check = false;
						waypoint.transform.position = p1;
						done = true;

					}
					if (Vector3.Distance(p1, p2) < 1.0f)
					{
						check = false;
					}
				}
			}
			// The agent enabled for path tests is switched off again unless it is already walking.
			if(externMode!=CharacterBehaviorEnums.externMovements.Walk)
			{
				agent.enabled = false;
			}


		}

		//Start backup - returning the data.overall state after automatic work ended
		this.lastGameState = Data.overallGameState;



		// sequence follows whether an interpreter instance was given. That decides later whether
		// the instance or the static ScriptInterpreter flag is released.
		if (interpreter == null)
		{
			this.sequence = false;
		}
		else
		{
			this.sequence = true;
		}
		this.scriptInterpreter = interpreter;

		// Also stored as the first "last" values for a later resume, together with lastGameState
		// above.
		this.externWaypoint = waypoint;

		this.inCutscene = cut;


		//if he comes back from seeking for a distraction the normal search begins again
		if (this.task == CharacterBehaviorEnums.MovementTask.Investigate)
		{
			// A move after investigating becomes Return; anything else, including a running
			// patrol, becomes Straight.
			this.task = CharacterBehaviorEnums.MovementTask.Return;
		}
		else
		{
			this.task = CharacterBehaviorEnums.MovementTask.Straight;
		}

		// "dynamic" resolves to "run" or "walk" by distance, or by the forced style. Forced Sneak
		// gives "walk" here, which uses walkSpeed and leaves sneaking unchanged.
		if (style == "dynamic")
		{
			if (forcedWalkStyle == CharacterBehaviorEnums.WalkStyle.Not || forcedWalkStyle == CharacterBehaviorEnums.WalkStyle.SneakDynamic)
			{
				if (Vector3.Distance(this.transform.position, waypoint.transform.position) > runTresholdDistance)
				{
					style = "run";
				}
				else
				{
					style = "walk";
				}
			}
			else
			{
				switch (forcedWalkStyle)
				{
					case CharacterBehaviorEnums.WalkStyle.Walk:
						style = "walk";
						break;

					case CharacterBehaviorEnums.WalkStyle.Run:
						style = "run";
						break;

					case CharacterBehaviorEnums.WalkStyle.Sneak:
						style = "walk";
						break;
					case CharacterBehaviorEnums.WalkStyle.SneakRun:
						style = "run";
						break;
				}

			}
		}

		if (inCutscene)
		{
			Data.ChangeGameState(Data.GameState.Cutscene);
		}

		//Select movement style
		switch (style)
		{
			// Style strings that match no case leave State and activeSpeed from before.
			case "run":
				this.State = CharacterBehaviorEnums.Movements.Run;
				this.activeSpeed = this.runSpeed;
				break;
			case "walk":
				this.State = CharacterBehaviorEnums.Movements.Walk;
				this.activeSpeed = this.walkSpeed;
				break;
			case "sneak":
				this.sneaking = true;
				this.State = CharacterBehaviorEnums.Movements.Sneak;
				this.activeSpeed = this.sneakSpeed;
				break;
			case "sneakRun":
				this.sneaking = true;
				this.State = CharacterBehaviorEnums.Movements.SneakRun;
				this.activeSpeed = this.sneakRunSpeed;
				break;
		}


		this.externMovement = true;



		// Outside the Walk phase movement restarts with a turn. Mid-walk, a target within 70
		// degrees of the current direction is redirected in place.
		if (externMode != CharacterBehaviorEnums.externMovements.Walk)
		{
			externMode = CharacterBehaviorEnums.externMovements.Start;
		}
		else
		{
			Vector3 currentDir = navMeshAgent.destination - gameObject.transform.position;
			Vector3 newDir = externWaypoint.transform.position - gameObject.transform.position;

			if (Vector3.Angle(currentDir, newDir) > 70)
			{
				externMode = CharacterBehaviorEnums.externMovements.Start;
			}
			else
			{
				externMode = CharacterBehaviorEnums.externMovements.Redirect;
			}
		}
	}

	public override void ResetEarlyActionDistance()
	{
		earlyActionDistance = -1;
	}




	//only turn character, used after certain conditions, e.g. animation
	//is able to knock on door
	public override void TurnTo(GameObject obj, bool block, IndependentSInterpreter interpreter)
	{
		// maxAngle 0 means any non-zero difference causes a turn.
		TurnTo(obj,0,block, interpreter);
	}
	public override void TurnTo(GameObject obj, float maxAngle, bool block, IndependentSInterpreter interpreter)
	{
		if (interpreter == null)
		{
			this.sequence = false;
		}
		else
		{
			this.sequence = true;
		}
		scriptInterpreter = interpreter;
		this.externRotateStart = Quaternion.Euler(gameObject.transform.eulerAngles);
		Vector3 dir = obj.transform.position - gameObject.transform.position;
		// Only yaw is considered; vertical offset to the object is dropped.
		dir = new Vector3(dir.x, 0, dir.z);
		this.externRotateTarget = Quaternion.LookRotation(dir);
		this.externRotationAngle = Quaternion.Angle(this.externRotateStart, this.externRotateTarget);
		// Differences within maxAngle change nothing. Otherwise SecondRotate runs in LateUpdate
		// and then reaches End like a finished walk.
		if (this.externRotationAngle > maxAngle)
		{
			this.externMode = CharacterBehaviorEnums.externMovements.SecondRotate;
			this.externMovement = true;
			// With block, the interpreter is held until End releases it.
			if (block)
			{
				if (interpreter != null)
				{
					scriptInterpreter.interpreterWorkAnimation = false;
				}
				else
				{
					ScriptInterpreter.interpreterWorkAnimation = false;
				}
			}
		}
		this.externRotateCounter = 0f;
	}

	//start and end of balancing
	public override void StartBalance()
	{
		animator.SetBool("Balancing", true);
	}

	public override void EndBalance()
	{
		animator.SetBool("Balancing", false);
	}

	//delayed animation controll
	//delayed rest is appyling the ScriptInterpreter etc.
	//becomes set by the method and if e.g. whished false animation gets deactivated by the ScriptInterpreter once he is done
	public override void PlayInteraction(int interactionType, float interactionNumber, bool wait)
	{
		// Puts the interaction stages in Update into motion from ToIdle. With no interpreter, the
		// static ScriptInterpreter flag is released if wait is true.
		StopMovement();
		State = CharacterBehaviorEnums.Movements.Interaction;
		animator.SetFloat("Interaction2", interactionNumber);
		animator.SetInteger("Interaction",interactionType);
		StopMovement();
		resetInterpreter = wait;
		sequence = false;
		scriptInterpreter = null;
		//ignore movement incase of external flag
		waitingForMovement = true;
		isInInteraction = false;

		interactionState = CharacterBehaviorEnums.interactState.ToIdle;
	}

	public override void PlayInteraction(int interactionType, float interactionNumber, bool wait, IndependentSInterpreter interpreter)
	{
		StopMovement();
		State = CharacterBehaviorEnums.Movements.Interaction;
		animator.SetFloat("Interaction2", interactionNumber);
		animator.SetInteger("Interaction", interactionType);
		isInInteraction = false;
		// Same as above, but the given interpreter instance is released instead.
		resetInterpreter = wait;
		sequence = true;
		scriptInterpreter = interpreter;
		waitingForMovement = true;

		interactionState = CharacterBehaviorEnums.interactState.ToIdle;
	}


	//interactiontype 2 - turn and wait until wait is called, no actions afterward
	public override void PlayInteraction(int interactionType)
	{
		// Only sets the integer. State and interactionState are left untouched, so Update's
		// interaction stages do not clear it.
		animator.SetInteger("Interaction", interactionType);
		waitingForMovement = true;
	}

	//some methods for PlayerAnimations, making it able to controll the Character per inspector or skripts
	public override void SwitchAnimationSystem(string system)
	{
		switch (system)
		{
			case "mecanim":
				// The default root pose is restored before the Animator is re-enabled, so the
				// model does not keep an offset left by legacy clips. Unknown system names are
				// ignored.
				skeletonRoot.transform.localPosition = defaultRootPosition;
				skeletonRoot.transform.localEulerAngles = defaultRootRotation;
				this.GetComponent<Animator>().enabled = true;
				this.gameObject.GetComponent<Animation>().Stop();
				this.GetComponent<Animation>().enabled = false;
				break;
			case "legacy":
				this.GetComponent<Animator>().enabled = false;
				this.GetComponent<Animation>().enabled = true;
				break;
		}
	}

	public override void SetAnimationExtern(CharacterBehaviorEnums.ValueType type, string valueName, string val)
	{
		switch (type)
		{
			case CharacterBehaviorEnums.ValueType.Bool:
				// Only the string "1" means true; any other text sets false.
				if (val == "1")
				{
					print("animator.SetBool(" + valueName + ",true);");
					animator.SetBool(valueName, true);
				}
				else
				{
					print("animator.SetBool(" + valueName + ",false);");
					animator.SetBool(valueName, false);
				}
				break;
			case CharacterBehaviorEnums.ValueType.Integer:
				int i = 0;
				// Text that is not an integer is ignored and the parameter keeps its value.
				if (int.TryParse(val,out i))
				{
					animator.SetInteger(valueName, i);
				}
				break;
			case CharacterBehaviorEnums.ValueType.Float:
				print("animator.SetFloat(valueName,  float.Parse(val));");
				break;
		}
	}

	//stops the character from moving forward
	public override void StopMovement()
	{
		// Only zeroes the animator's Speed and does not stop the NavMeshAgent; StopWalk does both.
		animator.SetFloat("Speed", 0);
	}

	public override void ToggleSneaking()
	{
		sneaking = true;
	}
	public override void DeToggleSneaking()
	{
		sneaking = false;
	}

	public override void SetToOwnPosition()
	{
		// Moves the object to the root's world position minus its default local offset, taken in
		// world axes, and then puts the root back at its default local pose.
		this.gameObject.transform.position = this.skeletonRoot.transform.position -defaultRootPosition;
		skeletonRoot.transform.localPosition = defaultRootPosition;
		skeletonRoot.transform.localEulerAngles = defaultRootRotation;
	}

	public override void setExtraCollider(bool enable)
	{
		foreach(GameObject extra in extraCollider)
		{
			extra.SetActive(enable);
		}
	}

    //Walkpath System - Like WalkCycleHandler - but more efficient and better readable

    public override void FollowWalkPath(GameObject[] path, CharacterBehaviorEnums.MovementTask _task, string style, IndependentSInterpreter interpreter, bool cut)
    {
        // Starts at the first point.
        FollowWalkPath(path, _task, style, interpreter, cut, 0);
    }
    /// <summary>
    /// path must not be empty and startPoint must be a valid index, since path[startPoint] is read
    /// directly.
    /// </summary>
    public override void FollowWalkPath(GameObject[] path,CharacterBehaviorEnums.MovementTask _task, string style, IndependentSInterpreter interpreter, bool cut, int startPoint)
    {

        //Start - Context for resuming afterwards coming back from workpoints etc.

        lastGameState = Data.overallGameState;
        walkPath = path;
        walkPathPointer = startPoint;

        task = _task;

        if (interpreter == null)
        {
            this.sequence = false;
        }
        else
        {
            this.sequence = true;
        }
        this.scriptInterpreter = interpreter;

        externWaypoint = path[walkPathPointer];

        this.inCutscene = cut;

        // The agent moves the character from here on. The snap shortcut in Start and Redirect
        // never applies to path tasks.
        this.GetComponent<CharacterController>().enabled = false;

        if (inCutscene)
        {
            Data.ChangeGameState(Data.GameState.Cutscene);
        }


        //Select movement style
        switch (style)
        {
            case "run":
                this.State = CharacterBehaviorEnums.Movements.Run;
                this.activeSpeed = this.runSpeed;
                break;
            case "walk":
                this.State = CharacterBehaviorEnums.Movements.Walk;
                this.activeSpeed = this.walkSpeed;
                break;
            case "sneak":
                this.sneaking = true;
                this.State = CharacterBehaviorEnums.Movements.Sneak;
                this.activeSpeed = this.sneakSpeed;
                break;
            case "sneakRun":
                this.sneaking = true;
                this.State = CharacterBehaviorEnums.Movements.SneakRun;
                this.activeSpeed = this.sneakRunSpeed;
                break;
        }


        navMeshAgent.enabled = true;
        this.externMovement = true;

        // Starts with a turn toward path[startPoint], then walks from point to point in
        // LateUpdate.
        this.externMode = CharacterBehaviorEnums.externMovements.Start;


    }

    //So no walkcyclehandler is needed, the following methods are called by the handler
    public override void GiveDistraction(GameObject waypoint, string style, IndependentSInterpreter interpreter, bool cut)
    {
        //if investigating this prevents breaking back to investigating from a new distraction

        ReactivateInitialValue();


        // lastTask is only overwritten outside a distraction, work, return or investigate chain,
        // so the original patrol or stand survives nested distractions.
        lastGameState = Data.overallGameState;

        if (task != CharacterBehaviorEnums.MovementTask.Distraction && task != CharacterBehaviorEnums.MovementTask.Work && task != CharacterBehaviorEnums.MovementTask.Return && task != CharacterBehaviorEnums.MovementTask.Investigate)
        {
            lastTask = task;
        }
        task = CharacterBehaviorEnums.MovementTask.Distraction;
        distractionStyle = style;

        if (task != CharacterBehaviorEnums.MovementTask.Stand)
        {
            switch (State)
            {
                case CharacterBehaviorEnums.Movements.Walk:
                    lastStyle = "walk";
                    break;

                case CharacterBehaviorEnums.Movements.Run:
                    lastStyle = "run";
                    break;

                case CharacterBehaviorEnums.Movements.Sneak:
                    lastStyle = "sneak";
                    break;

                case CharacterBehaviorEnums.Movements.SneakRun:
                    lastStyle = "sneakRun";
                    break;
            }
        }

        if (interpreter == null)
        {
            this.sequence = false;
        }
        else
        {
            this.sequence = true;
        }
        this.scriptInterpreter = interpreter;

		externWaypoint = waypoint;
        this.inCutscene = cut;

        // The agent is stopped and disabled; FirstRotate enables it again after turning toward the
        // new target.
        navMeshAgent.speed = 0;
        this.animator.SetFloat("Speed", 0);
        this.GetComponent<CharacterController>().enabled = false;

        if (inCutscene)
        {
            Data.ChangeGameState(Data.GameState.Cutscene);
        }


        //Select movement style
        switch (style)
        {
            case "run":
                this.State = CharacterBehaviorEnums.Movements.Run;
                this.activeSpeed = this.runSpeed;
                break;
            case "walk":
                this.State = CharacterBehaviorEnums.Movements.Walk;
                this.activeSpeed = this.walkSpeed;
                break;
            case "sneak":
                this.sneaking = true;
                this.State = CharacterBehaviorEnums.Movements.Sneak;
                this.activeSpeed = this.sneakSpeed;
                break;
            case "sneakRun":
                this.sneaking = true;
                this.State = CharacterBehaviorEnums.Movements.SneakRun;
                this.activeSpeed = this.sneakRunSpeed;
                break;
        }


        navMeshAgent.enabled = false;
        this.externMovement = true;

        this.externMode = CharacterBehaviorEnums.externMovements.Start;
    }

    //Lil method for starting work.(user ScriptInterpreter work, animaiton and so on)
    public override void StartWork(WorkPoint workPoint)
	{
		// Keeps the task and style to resume after the timer, unless this work ends a distraction,
		// which keeps the earlier values.
		if(task!= CharacterBehaviorEnums.MovementTask.Distraction)
		{
			lastTask = task;
			switch (State)
			{
				case CharacterBehaviorEnums.Movements.Walk:
					lastStyle = "walk";
					break;

				case CharacterBehaviorEnums.Movements.Run:
					lastStyle = "run";
					break;

				case CharacterBehaviorEnums.Movements.Sneak:
					lastStyle = "sneak";
					break;

				case CharacterBehaviorEnums.Movements.SneakRun:
					lastStyle = "sneakRun";
					break;
			}
		}

		if (task == CharacterBehaviorEnums.MovementTask.Distraction)
		{
			task = CharacterBehaviorEnums.MovementTask.Investigate;
		}
		else
		{
			task = CharacterBehaviorEnums.MovementTask.Work;
		}
		// Ends scripted movement; externMode stays at End until the next GoTo or path call sets
		// Start.
		externMovement = false;

		if (workPoint.animatorValue != null)
		{
			switch (workPoint.animatorValue.kindOfValue)
			{
				case WorkPoint.ValueKind.Bool:
					// The animator's current value is saved only if nothing is saved yet, so the
					// first override in a chain is the one restored later.
					if (initialValue.name == string.Empty)
					{
						initialValue = new WorkPoint.AnimatorValue();
						initialValue.name = workPoint.animatorValue.name;

						initialValue.kindOfValue = WorkPoint.ValueKind.Bool;
						initialValue.boolValue = animator.GetBool(workPoint.animatorValue.name);
						
					}
					animator.SetBool(workPoint.animatorValue.name, workPoint.animatorValue.boolValue);
					break;
				case WorkPoint.ValueKind.Integer:
					if (initialValue.name == string.Empty)
					{
						initialValue = new WorkPoint.AnimatorValue();
						initialValue.name = workPoint.animatorValue.name;

						initialValue.kindOfValue = WorkPoint.ValueKind.Integer;
						initialValue.intValue = animator.GetInteger(workPoint.animatorValue.name);

					}


					animator.SetInteger(workPoint.animatorValue.name, workPoint.animatorValue.intValue);
					break;
				case WorkPoint.ValueKind.Float:
					if (initialValue.name == string.Empty)
					{
						initialValue = new WorkPoint.AnimatorValue();
						initialValue.name = workPoint.animatorValue.name;

						initialValue.kindOfValue = WorkPoint.ValueKind.Float;
						initialValue.floatValue = animator.GetFloat(workPoint.animatorValue.name);

					}

					animator.SetFloat(workPoint.animatorValue.name, workPoint.animatorValue.floatValue);
					break;

			}

		}
			
		// Update counts this down and resumes the saved task when it drops below 0.
		workTimer = workPoint.time;
		
	}

	//Stop walking
	public override void StopWalk()
	{
		// Hands the character back to the controller and clears all scripted-movement state,
		// including any work override and early action.
		navMeshAgent.enabled = false;
		GetComponent<CharacterController>().enabled = true;
		waitingForMovement = false;
		externMovement = false;
		externMode = CharacterBehaviorEnums.externMovements.Nothing;
		StopMovement();
		task = CharacterBehaviorEnums.MovementTask.Stand;
		ReactivateInitialValue();
		ResetEarlyActionDistance();
	}
	//Reactivate default stuff
	public override void ReactivateInitialValue()
	{
		// Writes the saved value back once. Clearing the name makes later calls do nothing until
		// StartWork saves a new value.
		if(initialValue.name != string.Empty)
		{
			switch (initialValue.kindOfValue)
			{
				case WorkPoint.ValueKind.Bool:
					animator.SetBool(initialValue.name, initialValue.boolValue);
					break;
				case WorkPoint.ValueKind.Integer:
					animator.SetInteger(initialValue.name, initialValue.intValue);
					break;
				case WorkPoint.ValueKind.Float:
					animator.SetFloat(initialValue.name, initialValue.floatValue);
					break;

			}
		}
		initialValue.name = string.Empty;
	}
	
	//Resume Plaer, used for climbing,
	public override void ResumeColliderHeight()
	{
		// Restores the stored collider after climbing. It does nothing if the stored height is 0
		// or already in place.
		if (this.gameObject.GetComponent<CharacterController>().height != normalColliderHeight && normalColliderHeight != 0)
		{
			this.gameObject.GetComponent<CharacterController>().height = normalColliderHeight;
			this.gameObject.GetComponent<CharacterController>().center = normalColliderCenter;
		}
	}

	public override void ForceWalkStyle(CharacterBehaviorEnums.WalkStyle walkStyle)
	{
		this.forcedWalkStyle = walkStyle;
		// Not clears sneaking, and Sneak or SneakRun set it. Other styles leave sneaking as it is.
		if (walkStyle == CharacterBehaviorEnums.WalkStyle.Not)
		{
			this.sneaking = false;
		}
		if (walkStyle == CharacterBehaviorEnums.WalkStyle.Sneak || walkStyle == CharacterBehaviorEnums.WalkStyle.SneakRun)
		{
			this.sneaking = true;

		}
	}


	/// <summary>
	/// Removes the click waypoint made by GoToPlayerInput, if there is one.
	/// </summary>
	public override void DestroyTemporaryWaypoint()
	{
		if(this.temporaryWaypoint!=null)
		{
			GameObject.Destroy(this.temporaryWaypoint);
		}
	}
}
