/*
 * Drives a character's locomotion in two modes that share the animator parameters, the
 * NavMeshAgent and the CharacterController. In target mode, SetNewTarget picks a walk or run speed
 * and resolves a reachable point with GetNearestPoint. StartExternWalk then chooses a turning
 * start transition, and Update moves externMode through Redirect, FirstRotate and Walk, where
 * ReportEndOfTransition lets the agent follow the path, then SecondRotate, a final turn to the
 * waypoint's yaw, and End. In direct mode, DirectMovement turns camera-relative input into a
 * heading, and Update steps directMovement through Start, Redirect, Walk and End, moving with the
 * CharacterController only where the navmesh continues. Path walking runs with the agent on and
 * the controller off, while turns in place and direct steps switch the agent off and the
 * controller on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using System;


public class WalkingBehavior : MonoBehaviour {

    private Animator animator;
    public CharacterBehavior_v2 charBehav;
    /// <summary>
    /// Agent acceleration read in Awake; the Walk state puts it back once the start turn is over,
    /// replacing the per-transition acceleration set in StartExternWalk.
    /// </summary>
    public float defaultAcceleration;
    /// <summary>
    /// Awake sets this to Off when there is no CharacterBehavior_v2 or its mainTestState is Off;
    /// Test01 makes StartExternWalk drop a sphere at each path corner.
    /// </summary>
    public CharacterBehaviorEnums.TestState testState = CharacterBehaviorEnums.TestState.Test01;
    /// <summary>
    /// Largest change per frame of the bend value in the Walk state, and the step by which
    /// rotateAmount decays toward zero when the agent is off.
    /// </summary>
    public float rotateDeltaAmount = 0.1f;
    /// <summary>
    /// Clamp for the bend value, which counts 20 degrees of difference between agent velocity and
    /// facing as 1.
    /// </summary>
    public float maxRotate = 0.5f;
    public float rootRotation;
    /// <summary>
    /// Scratch value reused by several states: the accumulated start-turn angle, the eased yaw in
    /// direct Walk, and the bend value, clamped to [-1, 1] at the end of every Update that gets
    /// past the direct-movement block.
    /// </summary>
    public float rotateAmount;
    public float dynamicSpeed = 1;
    public float walkSpeed = 1;
    public float runSpeed = 1;
    public float sneakSpeed = 1;
    public float sneakRunSpeed = 1;
    public float sneakStairsSpeed = 1;
    public float sneakStairsSpeedRun = 1;
    public float stairsSpeed = 1;
    public float stairsSpeedRun = 1;
    /// <summary>
    /// Speed of the chosen style. The agent gets activeSpeed * 0.2, direct steps cover 0.2 *
    /// activeSpeed units per second, and the animator gets activeSpeed / 10, or activeSpeed /
    /// SpeedValueFactor while the agent walks; runSpeed 10 gives an agent speed of 2 and a Speed
    /// value of 1.
    /// </summary>
    private float activeSpeed;
    /// <summary>
    /// Compared with activeSpeed / 10 to choose run or normal transition acceleration, and with the
    /// raw input magnitude in DirectMovement to choose running.
    /// </summary>
    public float runTreshold = 1;
    /// <summary>
    /// Targets farther than this are run to when no style, or SneakDynamic, is forced;
    /// runMinTresholdDistance is the same cut-off when Run is forced.
    /// </summary>
    public float runTresholdDistance = 10;
    public float runMinTresholdDistance = 1;
    public string speedValue = "Speed";

    GameObject externWaypoint;
    GameObject temporaryWaypoint;
    public string bendValue = "Direction";
    public float bendFactor = 1;
    public float slowDownDistance = 0.5f;
    /// <summary>
    /// Cooldown loaded into waitTimer when a walk ends; while it counts down, DirectMovement
    /// ignores input and the Start and FirstRotate states hold.
    /// </summary>
    public float waitToWalkAgain = 0.2f;
    public CharacterBehaviorEnums.externMovements externMode = CharacterBehaviorEnums.externMovements.Nothing;
    /// <summary>
    /// -1 switches the early hand-back off; any other value makes the Walk state call
    /// ReturnToInterpreter on every frame the agent is closer than this to its destination.
    /// </summary>
    [HideInInspector]
    public float earlyActionDistance = -1;
    NavMeshAgent navAgent;
    CharacterController controller;
    /// <summary>
    /// Bend value of the previous frame, used to limit how fast the bend may change.
    /// </summary>
    float lastAngle = 0;
    /// <summary>
    /// Seconds left of the cooldown, counted down at the top of Update.
    /// </summary>
    public float waitTimer = 0;
    /// <summary>
    /// Arrival radius checked every frame while the agent runs; stopingDistance02 is the radius
    /// within which StartExternWalk does not walk at all and only turns or stops.
    /// </summary>
    public float stopingDistance = 1f;
    public float stopingDistance02 = 1.5f;
    public float endWalkRotateSpeed = 5;
    /// <summary>
    /// Seconds since the current transition began, checked against walkDelay and rotateTime. Both
    /// state machines share it, and it is not reset between FirstRotate and Walk, so Walk picks up
    /// the start turn where FirstRotate left it.
    /// </summary>
    public float walkDelayCounter;
    public bool externWalk = false;
    /// <summary>
    /// In target mode, the signed turn in degrees relative to the facing at the start; in direct
    /// mode, an absolute yaw that Start and Redirect may shift by 360 to take the shorter way.
    /// </summary>
    public float targetAngle;
    public float bendRotate;
    public Vector3 targetPos;
    public float startAngle;
    /// <summary>
    /// Part of targetAngle already applied, so each frame rotates only by the new difference.
    /// </summary>
    public float lastAmount;
	public float navAngle;
    public bool interpolateToNearest = true;
    /// <summary>
    /// False until the agent first reports a non-zero velocity after SetNewTarget; arrival counts
    /// only once it is true, so a destination near the start cannot end the walk before it begins.
    /// </summary>
    bool moved = false;
    public Vector3 startPosition;

    public CharacterBehaviorEnums.Movements style = CharacterBehaviorEnums.Movements.Run;
    /// <summary>
    /// Destination given to the agent in ReportEndOfTransition.
    /// </summary>
    public Vector3 nextTarget;
    List<GameObject> testObjects;

    /// <summary>
    /// State of input-driven movement; any value other than Nothing makes Update run only the
    /// direct-movement branch.
    /// </summary>
    public CharacterBehaviorEnums.externMovements directMovement = CharacterBehaviorEnums.externMovements.Nothing;
    public float adjustDirectionTreshhold = 90;
    /// <summary>
    /// Search radius for navmesh sampling, and the look-ahead distance in
    /// CheckDirectMovementPossibility.
    /// </summary>
    public float navMeshDistance = 2;
	/// <summary>
	/// Rotation at the end of the SecondRotate turn. externRotationAngle holds the signed turn in
	/// degrees within [-180, 180], and externRotateCounter how much of it has been applied.
	/// </summary>
	public Quaternion externRotateTarget;
	public float externRotationAngle;
	public float externRotateCounter;

    /// <summary>
    /// Start transitions, chosen by the signed angle to the first path corner or to the input
    /// direction: forwardStart within ±67.5 degrees, the 90-degree starts up to ±110.5, and the
    /// 180-degree starts beyond that.
    /// </summary>
    public TransitionAnimation forwardStart;
    public TransitionAnimation left90degree;
    public TransitionAnimation right90degree;
    public TransitionAnimation left180degree;
    public TransitionAnimation right180degree;

    /// <summary>
    /// Per-transition tuning: agent acceleration for run and normal speeds, walkDelay seconds
    /// before the agent takes over, and rotateTime seconds over which the start turn is spread.
    /// </summary>
    [Serializable]
    public class TransitionAnimation {
        public float runAcceleration;
        public float acceleration;
        public float walkDelay;
        public float rotateTime = 0.35f;
        public float directMovementRotateTime = 1;
    }
    /// <summary>
    /// Built fresh in StartExternWalk and DirectMovement by copying one of the five presets, so a
    /// walk never changes the presets themselves.
    /// </summary>
    [HideInInspector]
    public TransitionAnimation activeTransition;
    /// <summary>
    /// Divides the Speed parameter while the agent walks; ScaleToScene scales it along with the
    /// speeds, so a scaled character sends the same animation value.
    /// </summary>
    private float SpeedValueFactor = 10;
    public CharacterBehaviorEnums.WalkStyle forcedWalkStyle = CharacterBehaviorEnums.WalkStyle.None;
    /// <summary>
    /// World-space unit heading of direct movement, flat on the ground; StopWalk zeroes it.
    /// </summary>
    public Vector3 forward;
    /// <summary>
    /// Yaw when a direct movement starts; the Start and Redirect turns interpolate from it.
    /// </summary>
    public float startAngle2;
    /// <summary>
    /// How SetNewTarget reacts when a new target lies more than 70 degrees off the current
    /// destination: StopAndStart restarts with a new start transition, and the other two send the
    /// agent straight to the new target.
    /// </summary>
    public enum RedirectStyle {
        FastRotate,
        StopAndStart,
        Transition
    }
    public RedirectStyle redirectStyle = RedirectStyle.FastRotate;
    /// <summary>
    /// Pause before a StopAndStart restart takes effect; waitForWalk is set by that redirect and
    /// cleared by StopWalk.
    /// </summary>
    public float waitForWalkTime = 0.5f;
    public bool waitForWalk = false;
    public WalkingSound walkingSound;
    void Awake() {
        charBehav = GetComponent<CharacterBehavior_v2>();
        animator = GetComponent<Animator>();
        // Store the starting rotation of the character
        rootRotation = gameObject.transform.eulerAngles.y;
        navAgent = GetComponent <NavMeshAgent>();
        controller = GetComponent<CharacterController>();
        // Test helpers are switched off when there is no character behaviour, or when its main
        // test state is Off.
        if(charBehav == null || charBehav.mainTestState == CharacterBehaviorEnums.TestState.Off) {
            testState = CharacterBehaviorEnums.TestState.Off;
        }
        defaultAcceleration = navAgent.acceleration;
    }

	void Start () {
        // The snap runs before ScaleToScene, so it uses the unscaled navMeshDistance.
        jumpOnNavMesh();

        //jump skaling
        if (Data.sceneInfos!=null && Data.sceneInfos.characterScale != 1) {
            ScaleToScene(Data.sceneInfos.characterScale);
        }
    }

    /// <summary>
    /// Multiplies every speed, distance, acceleration and agent dimension by the scene's character
    /// scale, so motion keeps its proportions; durations such as walkDelay, rotateTime and
    /// waitToWalkAgain stay unchanged.
    /// </summary>
    private void ScaleToScene(float scale) {
        transform.localScale *= scale;
        dynamicSpeed *= scale;
        walkSpeed *= scale;
        runSpeed *= scale;
        sneakSpeed *= scale;
        sneakRunSpeed *= scale;
        sneakStairsSpeed *= scale;
        sneakStairsSpeedRun *= scale;
        stairsSpeed *= scale;
        stairsSpeedRun *= scale;
        runTresholdDistance *= scale;
        runMinTresholdDistance *= scale;
        slowDownDistance *= scale;
        earlyActionDistance *= scale;
        stopingDistance *= scale;
        stopingDistance02 *= scale;
        endWalkRotateSpeed *= scale;

        forwardStart.acceleration *= scale;
        forwardStart.runAcceleration *= scale;
        left90degree.acceleration *= scale;
        left90degree.runAcceleration *= scale;
        right90degree.acceleration *= scale;
        right90degree.runAcceleration *= scale;
        left180degree.acceleration *= scale;
        left180degree.runAcceleration *= scale;
        right180degree.acceleration *= scale;
        right180degree.runAcceleration *= scale;

        navMeshDistance *= scale;
        navAgent.acceleration *= scale;
        navAgent.speed *= scale;
        navAgent.baseOffset *= scale;
        navAgent.radius *= scale;
        navAgent.stoppingDistance*= scale;

        SpeedValueFactor *= scale;
}

    /// <summary>
    /// Moves the character to the nearest navmesh point within navMeshDistance. Warp needs an
    /// enabled agent, so the agent is switched on only for the call and left off afterwards; if no
    /// point is found, position and agent stay as they were.
    /// </summary>
    private void jumpOnNavMesh() {
        NavMeshHit hit;
        if (NavMesh.SamplePosition(transform.position, out hit, navMeshDistance, navAgent.walkableMask)) {
            navAgent.enabled = true;
            navAgent.Warp(hit.position);
            navAgent.enabled = false;
        }
    }

    // Update is called once per frame
    void Update() {
        // Counts down the cooldown that blocks new direct input and holds the Start and
        // FirstRotate states.
        if (waitTimer > 0) {
            waitTimer -= Time.deltaTime;
        }

        //DirectMovement START
        if (directMovement != CharacterBehaviorEnums.externMovements.Nothing) {
            switch (directMovement) {
                // Waits out the cooldown, then turns from startAngle2 toward targetAngle. After
                // walkDelay it moves to Redirect without resetting the counter, so the turn keeps
                // the same timing.
                case CharacterBehaviorEnums.externMovements.Start:
                    if (waitTimer > 0)
                        return;
                    walkDelayCounter += Time.deltaTime;
                    if (walkDelayCounter > activeTransition.walkDelay) {
                        directMovement = CharacterBehaviorEnums.externMovements.Redirect;
                        externWalk = false;
                        print("endOfTransition");
                    }
                    // Shifts targetAngle by 360 so the interpolation goes the short way:
                    // startAngle2 350 and targetAngle 10 differ by 340, so targetAngle becomes 370
                    // and the turn is 20 degrees.
                    if (startAngle2 > targetAngle && startAngle2 - targetAngle > 180) {
                        targetAngle += 360;
                    }
                    if (startAngle2 < targetAngle && targetAngle - startAngle2 > 180) {
                        targetAngle -= 360;
                    }
                    // Mathf.Lerp clamps its factor to [0, 1], so the yaw holds at targetAngle once
                    // walkDelayCounter passes rotateTime.
                    float _angle = Mathf.Lerp(startAngle2, targetAngle, walkDelayCounter / activeTransition.rotateTime);
                    gameObject.transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, _angle,transform.localEulerAngles.z);
                    animator.SetFloat(speedValue, activeSpeed / 10);
                break;
                // Keeps turning and starts stepping forward; once rotateTime has passed it becomes
                // Walk and starts the walking sound.
                case CharacterBehaviorEnums.externMovements.Redirect:
                    walkDelayCounter += Time.deltaTime;
                    if (walkDelayCounter > activeTransition.rotateTime) {
                        directMovement = CharacterBehaviorEnums.externMovements.Walk;
                        externWalk = false;
                        print("endOfTransition");
                        StartWalkSound();
                    }
                    if (startAngle2 > targetAngle && startAngle2 - targetAngle > 180) {
                        targetAngle += 360;
                    }
                    if (startAngle2 < targetAngle && targetAngle - startAngle2 > 180) {
                        targetAngle -= 360;
                    }
                    _angle = Mathf.Lerp(startAngle2, targetAngle, walkDelayCounter / activeTransition.rotateTime);
                    gameObject.transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, _angle, transform.localEulerAngles.z);
                    animator.SetFloat(speedValue, activeSpeed / 10);
                    if (activeSpeed > 0) {
                        // Step length is 0.2 * activeSpeed units per second, scaled by timeScale;
                        // activeSpeed 5 at 60 frames per second gives about 0.017 units per frame.
                        Vector3 nextStep = forward * (0.2f * activeSpeed * Time.timeScale * Time.deltaTime);
                        
                        // The step is replaced by the offset to the nearest navmesh point, and
                        // movement ends when the navmesh does not continue ahead.
                        bool _check = CheckDirectMovementPossibility(nextStep, out nextStep);
                        if (_check) {
                            gameObject.GetComponent<CharacterController>().Move(nextStep);
                        } else {
                            directMovement = CharacterBehaviorEnums.externMovements.End;
                        }
                    }
                    break;
                case CharacterBehaviorEnums.externMovements.Walk:
                    // Eases the yaw 10 percent of the remaining difference toward targetAngle each
                    // frame, so later DirectMovement calls steer smoothly.
                    rotateAmount = Mathf.Lerp(gameObject.transform.localEulerAngles.y, targetAngle, 0.1f);
                    gameObject.transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, rotateAmount, transform.localEulerAngles.z);
                    if (activeSpeed > 0) {
                        Vector3 nextStep = forward * (0.2f * activeSpeed * Time.timeScale * Time.deltaTime);
                        
                        bool _check = CheckDirectMovementPossibility(nextStep, out nextStep);
                        if (_check) {
                            gameObject.GetComponent<CharacterController>().Move(nextStep);
                        } else {
                            directMovement = CharacterBehaviorEnums.externMovements.End;
                        }
                    }
                    
                    animator.SetFloat(speedValue, activeSpeed / 10);
                    break;
                // Stops the animation and arms waitTimer, so new input is ignored until
                // waitToWalkAgain has passed.
                case CharacterBehaviorEnums.externMovements.End:
                    if (animator) {
                        animator.SetFloat(speedValue, 0);
                    }
                    
                    directMovement = CharacterBehaviorEnums.externMovements.Nothing;
                    waitTimer = waitToWalkAgain;
                    break;
            }
            return;
        }
        //DirectMovement END

        if (navAgent.enabled) {
            // The first frame with agent velocity marks the walk as started; SetNewTarget resets
            // moved, so this happens once per target.
            if (navAgent.velocity.magnitude > 0 && moved == false) {
                externMode = CharacterBehaviorEnums.externMovements.Walk;
                moved = true;
                StartWalkSound();
            }

            // On arrival the controller takes over from the agent, and the final turn toward the
            // waypoint's yaw is prepared.
            if (Vector3.Distance(gameObject.transform.position, navAgent.destination) < stopingDistance) {
                if (moved) {
                    navAgent.enabled = false;
                    controller.enabled = true;
					// Keeps the character's pitch and roll and takes only the waypoint's yaw.
					externRotateTarget = Quaternion.Euler(gameObject.transform.eulerAngles.x, externWaypoint.transform.eulerAngles.y, gameObject.transform.eulerAngles.z);
					externRotationAngle = externWaypoint.transform.eulerAngles.y - gameObject.transform.eulerAngles.y;

					// Brings the difference into [-180, 180] so the turn goes the short way:
					// waypoint yaw 10 and character yaw 350 give -340, which becomes 20, a right
					// turn of 20 degrees.
					if (externRotationAngle > 180){
						externRotationAngle = -(360-externRotationAngle);
					}
				
					if (externRotationAngle < -180){
						externRotationAngle = 360+externRotationAngle;
					}
					externRotateCounter = 0;

                    waitTimer = waitToWalkAgain;
                    externMode = CharacterBehaviorEnums.externMovements.SecondRotate;
                }
            }
        }

        // Turns at endWalkRotateSpeed degrees per second until externRotateCounter passes
        // externRotationAngle, then snaps to externRotateTarget; a turn of -30 at speed 5 takes
        // about six seconds.
        if (externMode == CharacterBehaviorEnums.externMovements.SecondRotate) {
            if (animator) {
                animator.SetFloat(speedValue, 0);
            }
            // Clears the Turn value that TurnTo sets once layer 0 is blending into another state.
            if (animator.IsInTransition(0)) {
                animator.SetFloat("Turn", 0);
            }
            // Waypoints whose WorkPoint has blockRotation, such as those SetNewTarget(Vector3)
            // creates, end the walk with no final turn.
            if (externWaypoint != null && externWaypoint.GetComponent<WorkPoint>() && externWaypoint.GetComponent<WorkPoint>().blockRotation ){
                externMode = CharacterBehaviorEnums.externMovements.End;
            } else {
                bool _turnLeft = false;
                if (externRotationAngle < 0) {
                    externRotateCounter -= Time.timeScale * Time.deltaTime * endWalkRotateSpeed;
                    _turnLeft = true;
                }else {
                    externRotateCounter += Time.timeScale * Time.deltaTime * endWalkRotateSpeed;
                }
                if ((!_turnLeft && externRotateCounter >= externRotationAngle) || (_turnLeft && externRotateCounter <= externRotationAngle)) {
                    gameObject.transform.rotation = externRotateTarget;
                    externMode = CharacterBehaviorEnums.externMovements.End;
                } else if (_turnLeft) {
                    gameObject.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x, gameObject.transform.eulerAngles.y - Time.timeScale * Time.deltaTime * endWalkRotateSpeed, gameObject.transform.eulerAngles.z);
                } else {
                    gameObject.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x, gameObject.transform.eulerAngles.y + Time.timeScale * Time.deltaTime * endWalkRotateSpeed, gameObject.transform.eulerAngles.z);
                }
            }
        } else if (externMode == CharacterBehaviorEnums.externMovements.End) {
            // StopWalk sets externMode back to Nothing, so this branch runs for a single frame.
            StopWalk();
            ClearTestObjects();
            charBehav.EndOfExternMovement();
        } else if (externMode == CharacterBehaviorEnums.externMovements.Redirect) {
            // Entered from StartExternWalk. Without waitForWalk it passes to FirstRotate on the
            // next frame; after a StopAndStart redirect it first waits waitForWalkTime. The
            // counter is reset so FirstRotate times from zero.
            walkDelayCounter += Time.deltaTime;
            if (!waitForWalk || walkDelayCounter>waitForWalkTime) {
                walkDelayCounter = 0;
                externMode = CharacterBehaviorEnums.externMovements.FirstRotate;
            }
        }
        else if (externMode == CharacterBehaviorEnums.externMovements.FirstRotate) {
            if (waitTimer > 0)
                return;
            print("externWalk");
            print("walkDelayCounter: " + walkDelayCounter);
            walkDelayCounter += Time.deltaTime;
            if (walkDelayCounter > activeTransition.walkDelay) {
                walkDelayCounter = activeTransition.walkDelay;
                externWalk = false;
                ReportEndOfTransition();
            }
            // Rotates by how much the interpolated angle grew since the last frame, so the applied
            // turns add up to targetAngle: with targetAngle 90 and rotateTime 0.35, rotateAmount
            // is 45 at 0.175 s, and if lastAmount was 30 the character turns 15 degrees this
            // frame.
            rotateAmount = Mathf.Lerp(0f, targetAngle, walkDelayCounter / activeTransition.rotateTime);
            transform.Rotate(0f, rotateAmount - lastAmount, 0f);
            lastAmount = rotateAmount;
            animator.SetFloat(speedValue, activeSpeed / 10);

        } else if (externMode == CharacterBehaviorEnums.externMovements.Walk) { 
            // Walking on the agent's path: optional early hand-back, Speed value, finishing the
            // start turn, then the bend value.
            if (navAgent.enabled) {
                if (navAgent.enabled) {
                    if (earlyActionDistance!=-1 && Vector3.Distance(transform.position, navAgent.destination) < earlyActionDistance) {
                        charBehav.ReturnToInterpreter();
                    } 
                    animator.SetFloat(speedValue, activeSpeed /SpeedValueFactor);
                } else {
                    animator.SetFloat("TransitionValue", 0f);
                    if (walkDelayCounter > activeTransition.walkDelay) {
                        transform.Translate(0f, 0f, walkSpeed);
                    }
                    animator.SetFloat(speedValue, activeSpeed / 10);
                }
                // Finishes a start turn that FirstRotate left incomplete when walkDelay is shorter
                // than rotateTime; updateRotation is switched on only after rotateTime.
                if (navAgent.enabled) {
                    walkDelayCounter += Time.deltaTime;
                    if (walkDelayCounter <= activeTransition.rotateTime) {
                        Debug.DrawLine(transform.position + new Vector3(0, 1, 0), transform.position + new Vector3(0, 1, 0) + transform.forward * 50, Color.white);
                        Debug.DrawLine(transform.position + new Vector3(0, 1, 0), (targetPos - transform.position) * 50 + new Vector3(0, 1, 0), Color.blue);

                        rotateAmount = Mathf.Lerp(0, targetAngle, walkDelayCounter / activeTransition.rotateTime);
                        transform.Rotate(0f, rotateAmount - lastAmount, 0f);
                        lastAmount = rotateAmount;
                    }

                    // Once the start turn is over, the agent steers, and the bend is the signed
                    // angle between velocity and facing divided by 20, so 10 degrees to the right
                    // gives 0.5.
                    if (walkDelayCounter > activeTransition.rotateTime) {
                        navAgent.updateRotation = true;
                        Debug.DrawLine(transform.position + new Vector3(0, 1, 0), transform.position + new Vector3(0, 1, 0) + transform.forward * 50, Color.green);
                        Debug.DrawLine(transform.position + new Vector3(0, 1, 0), transform.position + new Vector3(0, 1, 0) + navAgent.velocity.normalized * 50, Color.red);
                        float _angle = Vector3.Angle(navAgent.velocity.normalized, transform.forward) / 20;

                        // Vector3.Angle is unsigned; the sign of the cross product's y tells left
                        // from right.
                        Vector3 axis = Vector3.Cross(transform.forward, navAgent.velocity.normalized);
                        if (axis.y < 0) {
                            _angle = -_angle;
                        }
                        // Replaces the transition acceleration with the value read in Awake.
                        navAgent.acceleration = defaultAcceleration;


                        // Clamps to maxRotate and limits the change per frame to
                        // rotateDeltaAmount, or three times that when the bend is shrinking. With
                        // rotateDeltaAmount 0.1, going from 0.2 toward 0.5 gives 0.3, and going
                        // from 0.5 toward 0 gives 0.2.
                        _angle = Mathf.Clamp(_angle, -maxRotate, maxRotate);
                        float drag = _angle - lastAngle;
                        float delta = rotateDeltaAmount;
                        if (Mathf.Abs(_angle) < Mathf.Abs(lastAngle)) {
                            delta *= 3;
                        }

                        if (drag < -delta) {
                            _angle = lastAngle - delta;
                        }


                        if (drag > delta) {
                            _angle = lastAngle + delta;
                        }
                        lastAngle = _angle;
                        rotateAmount = _angle;
                    }
                } else {
                    if (rotateAmount > 0) {
                        rotateAmount -= rotateDeltaAmount;
                        if (rotateAmount < 0) {
                            rotateAmount = 0;
                        }
                    } else if (rotateAmount < 0) {
                        rotateAmount += rotateDeltaAmount;
                        if (rotateAmount > 0) {
                            rotateAmount = 0;
                        }
                    }
                }
                rotateAmount = Mathf.Clamp(rotateAmount, -1, 1);
                bendRotate = rotateAmount;
            } else {
                // With the agent off in Walk mode, the counter, Speed and playback speed are
                // reset, and the bend decays toward zero by rotateDeltaAmount per frame without
                // crossing it.
                walkDelayCounter = 0;
                animator.SetFloat("Speed", 0);
                animator.speed = 1;

                if (rotateAmount > 0) {
                    rotateAmount -= rotateDeltaAmount;
                    if (rotateAmount < 0) {
                        rotateAmount = 0;
                    }
                } else if (rotateAmount < 0) {
                    rotateAmount += rotateDeltaAmount;
                    if (rotateAmount > 0) {
                        rotateAmount = 0;
                    }
                }
            }
        }
        rotateAmount = Mathf.Clamp(rotateAmount, -1, 1);
    }
    /// <summary>
    /// Removes the debug spheres made in StartExternWalk; DestroyImmediate removes them at once
    /// rather than at the end of the frame.
    /// </summary>
    public void ClearTestObjects() {
        if (testObjects != null && testObjects.Count > 0) {
            foreach (GameObject _go in testObjects) {
                DestroyImmediate(_go);
            }
        }
    }

    /// <summary>
    /// Records the yaw after all Update calls, including the agent's own rotation.
    /// </summary>
    public void LateUpdate() {
        navAngle = transform.localEulerAngles.y;
    }

    /// <summary>
    /// dynamic lets distance and forcedWalkStyle decide between walking and running.
    /// </summary>
    public void SetNewTarget(GameObject targetPoint) {
		SetNewTarget(targetPoint, "dynamic");
	}
    public void SetNewTarget(Vector3 target) {
        SetNewTarget(target, "dynamic");
    }

	/// <summary>
	/// Wraps a point in a temporary ClickWaypoint with blockRotation set, so arrival skips the
	/// final turn; the previous temporary waypoint is destroyed first, so only one is kept.
	/// </summary>
	public void SetNewTarget(Vector3 target,  string _style) {
        DestroyTemporaryWaypoint();
        temporaryWaypoint= new GameObject("ClickWaypoint");
        WorkPoint _workPoint = temporaryWaypoint.AddComponent<WorkPoint>();
        temporaryWaypoint.transform.position = target;
        _workPoint.blockRotation = true;
        SetNewTarget(temporaryWaypoint, _style);
    }

    /// <summary>
    /// Resets moved so Update can detect the new start, then picks the style, speed and a reachable
    /// point before starting a walk or redirecting the current one.
    /// </summary>
    public void SetNewTarget(GameObject targetPoint, string _style) {
        startPosition = transform.position;
        print("Hit");
        nextTarget = targetPoint.transform.position;
        externWaypoint = targetPoint;
        moved = false;

        // With no forced style, or SneakDynamic, distance decides: 12 units with
        // runTresholdDistance 10 gives run. A forced Run still walks when the target is within
        // runMinTresholdDistance.
        if (_style == "dynamic") {
            if (forcedWalkStyle == CharacterBehaviorEnums.WalkStyle.None || forcedWalkStyle == CharacterBehaviorEnums.WalkStyle.SneakDynamic) {
                if (Vector3.Distance(transform.position, targetPoint.transform.position) > runTresholdDistance) {
                    _style = "run";
                } else {
                    _style = "walk";
                }
            } else {
                switch (forcedWalkStyle) {
                    case CharacterBehaviorEnums.WalkStyle.Walk:
                        _style = "walk";
                        break;
                    case CharacterBehaviorEnums.WalkStyle.Run:
                        if (Vector3.Distance(transform.position, targetPoint.transform.position) > runMinTresholdDistance) {
                            _style = "run";
                        } else {
                            _style = "walk";
                        }
                    break;
                    case CharacterBehaviorEnums.WalkStyle.Sneak:
                        _style = "walk";
                        break;
                    case CharacterBehaviorEnums.WalkStyle.SneakRun:
                        _style = "run";
                        break;
                }
            }
        }

        // Any string other than these four leaves style and activeSpeed as they were.
        switch (_style) {
            case "run":
                style = CharacterBehaviorEnums.Movements.Run;
                activeSpeed = runSpeed;
                break;
            case "walk":
                style = CharacterBehaviorEnums.Movements.Walk;
                activeSpeed = walkSpeed;
                break;
            case "sneak":
                style = CharacterBehaviorEnums.Movements.Sneak;
                activeSpeed = sneakSpeed;
                break;
            case "sneakRun":
                style = CharacterBehaviorEnums.Movements.SneakRun;
                activeSpeed = sneakRunSpeed;
                break;
        }

        // Uses the same 0.2 factor as direct steps, so both modes move at the same rate for a
        // style.
        navAgent.speed = activeSpeed *0.2f;

        NavMeshPath _path = new  NavMeshPath();
        // May move the waypoint to a reachable spot and fills _path; null means no reachable point
        // was found.
        externWaypoint = GetNearestPoint(externWaypoint, out _path);

        if (externWaypoint == null) {
            StopWalk();
        } else {

            // From rest, a full start transition plays; while walking, the new target counts as a
            // sharp redirect only if it lies more than 70 degrees from the direction of the
            // current destination.
            if (externMode != CharacterBehaviorEnums.externMovements.Walk) {
                print("StartNormal");
                StartExternWalk(externWaypoint, _path);
            } else {
                Vector3 targetDirection = navAgent.destination - gameObject.transform.position;
                Vector3 newTargetDirection = externWaypoint.transform.position - gameObject.transform.position;
                if (Vector3.Angle(targetDirection, newTargetDirection) > 70) {
                    print("Redirect");
                    switch(redirectStyle) {
                        case RedirectStyle.FastRotate:
                            print("FastRotate");
                            RedirectExternWalk(externWaypoint);
                            break;
                        // Stops without notifying charBehav, then starts again with waitForWalk
                        // set, so the Redirect state pauses for waitForWalkTime before the new
                        // start turn.
                        case RedirectStyle.StopAndStart:
                        print("StopAndStart");
                            StopWalk(false);
                            navAgent.enabled = false;
                            waitForWalk = true;
                            StartExternWalk(externWaypoint, _path);
                            break;
                        case RedirectStyle.Transition:
                            print("Transition");
                            RedirectExternWalk(externWaypoint);
                            break;
                    }
                } else {
                    print("Normal Redirect");
                    RedirectExternWalk(externWaypoint);
                }
            }
        }
    }

    /// <summary>
    /// CalculatePath needs an enabled agent, so the agent is switched on for the search and
    /// switched off again at the end if it was off before. updateRotation is turned off here; the
    /// Walk state turns it back on after the start turn.
    /// </summary>
    public GameObject GetNearestPoint(GameObject waypoint, out NavMeshPath path) {
        bool _navEnabled = false;


        if(navAgent.enabled) {
            _navEnabled = true;
        }
        path = new NavMeshPath();
        navAgent.enabled = true;

        bool _calculated = false;

        // A direct path to the waypoint is accepted as it is.
        _calculated = navAgent.CalculatePath(waypoint.transform.position, path);

        bool _found = true;



        navAgent.updateRotation = false;
        Vector3 _testPosition = waypoint.transform.position;

        _found = false;

        if (!_found && _calculated) {
            _found = true;
        } else {
            
        }

        // Moves a probe 10 percent of the remaining gap toward the character's position at the
        // target's height and keeps the first point that has a path. The gap shrinks by a factor
        // of 0.9 per step, so from 20 units it drops below 1 after about 29 steps and the search
        // gives up.
        if (!_found) {
            print("Test auf ClickEbene");
            Vector3 _searchPosition = _testPosition;
            Vector3 _targetTest = new Vector3(transform.position.x, _testPosition.y, transform.position.z);
            bool _searching = true;

            while (_searching) {

                _searchPosition += (_targetTest - _searchPosition) * 0.1f;

                if (navAgent.CalculatePath(_searchPosition, path)) {
                    _searching = false;
                    // Moves the object held in the externWaypoint field, which SetNewTarget has
                    // just set to the same object as waypoint.
                    externWaypoint.transform.position = _searchPosition;
                    _found = true;
                    print("Test auf ClickEbene erfolgreich : "+_searchPosition);
                } else if (Vector3.Distance(_searchPosition, _targetTest) < 1) {
                    print("Test auf ClickEbene");
                    _searching = false;
                }
            }
        }

        // Repeats the search with the probe at the character's height, closing in on its exact
        // position.
        if (!_found) {
            print("Test auf PlayerEbene");
            Vector3 _searchPosition = new Vector3(_testPosition.x, transform.position.y, _testPosition.z);
            Vector3 _targetTest = transform.position;
            bool _searching = true;

            while (_searching) {
                _searchPosition += (_targetTest - _searchPosition) * 0.1f;

                if (navAgent.CalculatePath(_searchPosition, path)) {
                    _searching = false;
                    externWaypoint.transform.position = _searchPosition;
                    print("Test auf PlayerEbene erfolgreich");
                    _found = true;
                } else if (Vector3.Distance(_searchPosition, _targetTest) < 1) {
                    print("Test auf PlayerEbene fehlgeschlagen :" + _testPosition);
                    _searching = false;
                }
            }
        }

        if (!_navEnabled) {
            navAgent.enabled = false;
        }

        // A null result makes SetNewTarget stop the walk.
        if (!_found) {
            return null;
        }

        return waypoint;
    }


    /// <summary>
    /// Sends the agent straight to the new target with no start transition.
    /// </summary>
    public void RedirectExternWalk( GameObject waypoint) {
        nextTarget = waypoint.transform.position;
        StartWalkSound();
        ReportEndOfTransition();
    }

    /// <summary>
    /// Chooses how a target walk begins. With the agent off, it either turns in place when the
    /// target is within stopingDistance02, or picks a start transition from the angle to the first
    /// path turn and enters Redirect. With the agent already on, it stops when close or re-routes
    /// at once.
    /// </summary>
    public void StartExternWalk( GameObject externWaypoint, NavMeshPath _path) {
        NavMeshPath path = _path;
        bool done = false;
        bool _navEnabled = false;
        if (navAgent.enabled)
        {
            _navEnabled = true;
        }
        targetPos = externWaypoint.transform.position;
        nextTarget = targetPos;

        if (!_navEnabled) {
            navAgent.enabled = false;
        }

        if (done == false) {
            done = true;

            if (!navAgent.enabled) {
                print("NavAgent Off");
                print(Vector3.Distance(targetPos, transform.position));
                // Close targets skip walking and go straight to the final turn toward the
                // waypoint's yaw.
                if (Vector3.Distance(targetPos, transform.position) < stopingDistance02) {
                    navAgent.enabled = false;
                    controller.enabled = true;

                    externRotateTarget = Quaternion.Euler(gameObject.transform.eulerAngles.x, externWaypoint.transform.eulerAngles.y, gameObject.transform.eulerAngles.z);
                    externRotationAngle = externWaypoint.transform.eulerAngles.y - gameObject.transform.eulerAngles.y;
                    if (externRotationAngle > 180) {
                        externRotationAngle = -(360 - externRotationAngle);
                    }

                    if (externRotationAngle < -180) {
                        externRotationAngle = 360 + externRotationAngle;
                    }
                    externRotateCounter = 0;
                    externMode = CharacterBehaviorEnums.externMovements.SecondRotate;
                    return;
                }
                print("NavAgent Off");
                // Keeps the agent from moving the transform during setup; it is turned back on
                // just before the agent is disabled below.
                navAgent.updatePosition = false;
                if (externWaypoint != null) {
                    print("ExternWaypoint");
                    float _angle = 0;

                    Vector3 _turnAxis = Vector3.zero;

                    // With more than two corners the path bends, so the turn aims at corners[1],
                    // the first point after the start; otherwise it aims straight at the target.
                    if (path.corners.Length > 2) {
                        if (testState == CharacterBehaviorEnums.TestState.Test01) {
                            testObjects = new List<GameObject>();
                            for (int i = 0; i < path.corners.Length; i++) {
                                testObjects.Add(GameObject.CreatePrimitive(PrimitiveType.Sphere));
                                testObjects[i].transform.position = path.corners[i];
                            }
                        }
                        _angle = Vector3.Angle(transform.forward, path.corners[1] - transform.position);
                        _turnAxis = Vector3.Cross(transform.forward, path.corners[1] - transform.position);
                        if (_turnAxis.y < 0) {
                            _angle = -_angle;
                        }
                    } else {
                        _angle = Vector3.Angle(transform.forward, targetPos - transform.position);
                        _turnAxis = Vector3.Cross(transform.forward, targetPos - transform.position);
                        if (_turnAxis.y < 0) {
                            _angle = -_angle;
                        }
                    }

                    targetAngle = _angle;
                    lastAmount = 0;
                    startAngle = 0;

                    activeTransition = new TransitionAnimation();
                    // Angles run from -180 to 180. Below -110.5 the left 180 start is used, down
                    // to -67.5 the left 90, within ±67.5 the forward start, up to 110.5 the right
                    // 90, and beyond that the right 180. TransitionValue from -2 to 2 tells the
                    // animator which start to play; -95 selects left90degree and -1.
                    if (_angle < -(67.5 + 43)) {
                        animator.SetInteger("TransitionValue", -2);
                        activeTransition.runAcceleration = left180degree.runAcceleration;
                        activeTransition.acceleration = left180degree.acceleration;
                        activeTransition.walkDelay = left180degree.walkDelay;
                        activeTransition.rotateTime = left180degree.rotateTime;
                    } else if (_angle < -(67.5)) {
                        animator.SetInteger("TransitionValue", -1);
                        activeTransition.runAcceleration = left90degree.runAcceleration;
                        activeTransition.acceleration = left90degree.acceleration;
                        activeTransition.walkDelay = left90degree.walkDelay;
                        activeTransition.rotateTime = left90degree.rotateTime;
                    } else if (_angle > (-67.5) && _angle < 67.5) {
                        animator.SetInteger("TransitionValue", 0);
                        activeTransition.runAcceleration = forwardStart.runAcceleration;
                        activeTransition.acceleration = forwardStart.acceleration;
                        activeTransition.walkDelay = forwardStart.walkDelay;
                        activeTransition.rotateTime = forwardStart.rotateTime;
                    } else if (_angle < (67.5 + 43)) {
                        animator.SetInteger("TransitionValue", 1);
                        activeTransition.runAcceleration = right90degree.runAcceleration;
                        activeTransition.acceleration = right90degree.acceleration;
                        activeTransition.walkDelay = right90degree.walkDelay;
                        activeTransition.rotateTime = right90degree.rotateTime;
                    } else {
                        animator.SetInteger("TransitionValue", 2);
                        activeTransition.runAcceleration = right180degree.runAcceleration;
                        activeTransition.acceleration = right180degree.acceleration;
                        activeTransition.walkDelay = right180degree.walkDelay;
                        activeTransition.rotateTime = right180degree.rotateTime;
                    }

                    // With runTreshold 1, a runSpeed of 20 gives 2 and selects the run
                    // acceleration.
                    if (activeSpeed / 10 > runTreshold) {
                        navAgent.acceleration = activeTransition.runAcceleration;
                    } else {
                        navAgent.acceleration = activeTransition.acceleration;
                    }

                    // Redirect is the first state Update runs; the agent stays off until
                    // FirstRotate calls ReportEndOfTransition.
                    externWalk = true;
                    externMode = CharacterBehaviorEnums.externMovements.Redirect;
                    walkDelayCounter = 0;

                    navAgent.enabled = false;
                    navAgent.updatePosition = true;
                } else {
                    StopWalk();
                }
            } else {
                // An agent that is already moving is re-routed directly, or stopped when the
                // target is within stopingDistance02.
                print("NavAgent On");
                targetPos = externWaypoint.transform.position;
                if (Vector3.Distance(targetPos, transform.position) < stopingDistance02) {
                    StopWalk();
                    return;
                }
                ReportEndOfTransition();

            }
        }
    }

    /// <summary>
    /// Returns to idle from either mode. It clears forward and both state machines, disables the
    /// agent, and notifies charBehav unless report is false, as in the StopAndStart redirect.
    /// </summary>
    public void StopWalk(bool report = true) {

        forward = Vector3.zero;

        animator.SetFloat("Turn", 0);
        waitForWalk = false;

        print("Stop Walk");
        if (animator) {
            animator.SetFloat(speedValue, 0);
        }

        externMode = CharacterBehaviorEnums.externMovements.Nothing;
        directMovement = CharacterBehaviorEnums.externMovements.Nothing;
        if (navAgent) {
            navAgent.enabled = false;
        }
        if (report) {
            charBehav.EndOfExternMovement();
        }
        StopWalkSound();
    }

    /// <summary>
    /// Lets the agent take over: enables it with nextTarget as destination and disables the
    /// CharacterController so the two do not both move the transform. Update then runs the Walk
    /// state.
    /// </summary>
    public void ReportEndOfTransition() {
        print("ReportEndOfTransition");
        navAgent.enabled = true;
        navAgent.SetDestination(nextTarget);
        controller.enabled = false;
        externMode = CharacterBehaviorEnums.externMovements.Walk;
        StartWalkSound();
    }

    private void DestroyTemporaryWaypoint() {
        if(temporaryWaypoint!=null) {
            Destroy(temporaryWaypoint);
        }
    }

    /// <summary>
    /// Sets the style that SetNewTarget and DirectMovement follow. None clears charBehav.sneaking,
    /// Sneak and SneakRun set it, and Walk, Run and SneakDynamic leave it unchanged.
    /// </summary>
    public void ForceWalkStyle( CharacterBehaviorEnums.WalkStyle walkStyle) {
        forcedWalkStyle = walkStyle;
        if (walkStyle == CharacterBehaviorEnums.WalkStyle.None) {
            charBehav.sneaking = false;
        }
        if(walkStyle == CharacterBehaviorEnums.WalkStyle.Sneak || walkStyle == CharacterBehaviorEnums.WalkStyle.SneakRun) {
            charBehav.sneaking = true;
        }
    }

    /// <summary>
    /// Converts direction from camera space to a world heading flat on the ground, so input stays
    /// relative to the view; the length of direction, taken before conversion, can trigger running.
    /// </summary>
    public void DirectMovement(Vector3 direction, bool run) {
        if (waitTimer > 0)
            return;

        Transform cameraTransform = Camera.main.transform;
        float magnitude = direction.magnitude;
        forward = cameraTransform.TransformDirection(direction);
        forward = new Vector3(forward.x, 0, forward.z );

        forward = forward.normalized;

        // A short probe step checks that the navmesh continues that way; input pointing off the
        // navmesh is ignored.
        Vector3 nextStep = forward * (0.4f * Time.timeScale*Time.deltaTime);

        bool _check = CheckDirectMovementPossibility(nextStep, out nextStep);

        if (!_check) {
            return;
        }

        // targetAngle becomes an absolute yaw: facing 30 with input 90 degrees to the right gives
        // 120.
        float _angle = Vector3.Angle(gameObject.transform.forward, forward);
        Vector3 forwardCross = Vector3.Cross(transform.forward, forward);

        if (forwardCross.y < 0) {
            _angle = -_angle;
        }

        
        targetAngle = transform.localEulerAngles.y +_angle;
        bendRotate = 0;

        print("run: " + run);
        string _style = "walk";
        // Running is asked for; a forced Walk or Sneak still walks, and every other style runs.
        if (run || magnitude > runTreshold) {
            switch(forcedWalkStyle) {
                case CharacterBehaviorEnums.WalkStyle.Walk:
                    _style = "walk";
                    break;
                case CharacterBehaviorEnums.WalkStyle.Run:
                    _style = "run";
                    break;
                case CharacterBehaviorEnums.WalkStyle.Sneak:
                    _style = "walk";
                    break;
                case CharacterBehaviorEnums.WalkStyle.SneakRun:
                    _style = "run";
                    break;
                case CharacterBehaviorEnums.WalkStyle.None:
                    _style = "run";
                    break;
                case CharacterBehaviorEnums.WalkStyle.SneakDynamic:
                    _style = "run";
                    break;

            }

        }

        switch (_style) {
            case "run":
                style = CharacterBehaviorEnums.Movements.Run;
                activeSpeed = runSpeed;
                break;
            case "walk":
                style = CharacterBehaviorEnums.Movements.Walk;
                activeSpeed = walkSpeed;
                break;
            case "sneak":
                style = CharacterBehaviorEnums.Movements.Sneak;
                activeSpeed = sneakSpeed;
                break;
            case "sneakRun":
                style = CharacterBehaviorEnums.Movements.SneakRun;
                activeSpeed = sneakRunSpeed;
                break;
        }
        print(_style);
        // While already moving, only targetAngle and the bend change, and the Walk state eases
        // toward the new heading; no new transition starts.
        if (directMovement != CharacterBehaviorEnums.externMovements.Nothing) {
            if (directMovement == CharacterBehaviorEnums.externMovements.Walk) {
                bendRotate = _angle;
                StartWalkSound();
            }

            if(_angle< adjustDirectionTreshhold) {
                return;
            }
            return;
        }

        // Starting from rest: records the start yaw, picks the start transition with the same
        // angle bands as StartExternWalk, and hands control to the Start state with the controller
        // on and target walking cancelled.
        startAngle2 = transform.localEulerAngles.y;
        walkDelayCounter = 0;

        lastAmount = 0;
        startAngle = 0;
        activeTransition = new TransitionAnimation();
        if (_angle < -(67.5 + 43)) {
            animator.SetInteger("TransitionValue", -2);
            activeTransition.runAcceleration = left180degree.runAcceleration;
            activeTransition.acceleration = left180degree.acceleration;
            activeTransition.walkDelay = left180degree.walkDelay;
            activeTransition.rotateTime = left180degree.rotateTime;
        } else if (_angle < -(67.5)) {
            animator.SetInteger("TransitionValue", -1);
            activeTransition.runAcceleration = left90degree.runAcceleration;
            activeTransition.acceleration = left90degree.acceleration;
            activeTransition.walkDelay = left90degree.walkDelay;
            activeTransition.rotateTime = left90degree.rotateTime;
        } else if (_angle > (-67.5) && _angle < 67.5) {
            animator.SetInteger("TransitionValue", 0);
            activeTransition.runAcceleration = forwardStart.runAcceleration;
            activeTransition.acceleration = forwardStart.acceleration;
            activeTransition.walkDelay = forwardStart.walkDelay;
            activeTransition.rotateTime = forwardStart.rotateTime;
        } else if (_angle < (67.5 + 43)) {
            animator.SetInteger("TransitionValue", 1);
            activeTransition.runAcceleration = right90degree.runAcceleration;
            activeTransition.acceleration = right90degree.acceleration;
            activeTransition.walkDelay = right90degree.walkDelay;
            activeTransition.rotateTime = right90degree.rotateTime;
        } else {
            animator.SetInteger("TransitionValue", 2);
            activeTransition.runAcceleration = right180degree.runAcceleration;
            activeTransition.acceleration = right180degree.acceleration;
            activeTransition.walkDelay = right180degree.walkDelay;
            activeTransition.rotateTime = right180degree.rotateTime;
        }


        directMovement = CharacterBehaviorEnums.externMovements.Start;
        forward = forward.normalized;
        navAgent.enabled = false;
        controller.enabled = true;
        externMode = CharacterBehaviorEnums.externMovements.Nothing;
    }

    // Adjusts nextStep to the next position of the character, returns false if outside of the navmesh
    public bool CheckDirectMovementPossibility(Vector3 nextStep, out Vector3 result) {
        // Looks navMeshDistance beyond the step along its direction and fails when no navmesh lies
        // within navMeshDistance of that point; with navMeshDistance 2, a step of 0.01 probes 2.01
        // ahead.
        Vector3 nextStepAdjust = nextStep.normalized * navMeshDistance + nextStep;
        result = nextStep;
        NavMeshHit myNavHit;
        bool check = NavMesh.SamplePosition(transform.position + nextStepAdjust, out myNavHit, navMeshDistance, navAgent.walkableMask);
        if (!check) {
	        return false;
    	}
        // The returned step ends on the nearest navmesh point, which also corrects the height.
        check = NavMesh.SamplePosition(transform.position + nextStep, out myNavHit, navMeshDistance, navAgent.walkableMask);
        result = myNavHit.position-transform.position;
        return check;
    }

    /// <summary>
    /// Sends active direct movement to End, which stops the animation and starts the
    /// waitToWalkAgain cooldown on the next Update.
    /// </summary>
    public void ReleaseMovement() {
        if (directMovement != CharacterBehaviorEnums.externMovements.Nothing) {
            directMovement = CharacterBehaviorEnums.externMovements.End;
            StopWalkSound();
        }
    }

	/// <summary>
	/// Turns in place to face _lookat on the horizontal plane through the SecondRotate state; turns
	/// under 10 degrees return early without turning.
	/// </summary>
	public void TurnTo(GameObject _lookat){
		navAgent.enabled = false;
		controller.enabled = true;

		Vector3 _lookposition = new Vector3(_lookat.transform.position.x, gameObject.transform.position.y, _lookat.transform.position.z);
		externRotateTarget = Quaternion.LookRotation(_lookposition - gameObject.transform.position);
		Vector3 compass = _lookposition - gameObject.transform.position;

		externRotationAngle = Vector3.Angle(gameObject.transform.forward, compass);
		Vector3 forwardCross = Vector3.Cross(gameObject.transform.forward, compass);
		if(Mathf.Abs(externRotationAngle)<10){
            return;
        }

        // Turn is set to -1 or 1 for the turning animation; SecondRotate clears it during an
        // animator transition.
        if (forwardCross.y < 0) {
            externRotationAngle = -externRotationAngle;
			animator.SetFloat("Turn", -1f);
		}else{
			animator.SetFloat("Turn", 1f);
		}

        if (externRotationAngle > 180) {
            externRotationAngle = -(360 - externRotationAngle);
        }

        if (externRotationAngle < -180) {
            externRotationAngle = 360 + externRotationAngle;
        }
        print(externRotationAngle);
        externRotateCounter = 0;

		// With no waypoint, SecondRotate skips the blockRotation check and always turns, then End
		// stops the walk and notifies charBehav.
		externWaypoint = null;

		externMode = CharacterBehaviorEnums.externMovements.SecondRotate;
	}

    /// <summary>
    /// Only Run plays the run sound; walk and sneak styles use the walk sound. All three sound
    /// methods do nothing when no WalkingSound is assigned.
    /// </summary>
    public void StartWalkSound() {
        if (!walkingSound) return;
        if(style == CharacterBehaviorEnums.Movements.Run) {
            walkingSound.StartRun();
        } else {
           walkingSound.StartWalk();
        }
    }

    public void StopWalkSound() {
        if (!walkingSound) return;
        walkingSound.StopWalk();
    }

    public void StopWalkSoundHard() {
        if (!walkingSound) return;
        walkingSound.StopHard();
    }
}
