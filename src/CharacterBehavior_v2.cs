/*
 * Adapts the CharacterBehavior interface to separate walking, interaction, gesture and facial
 * components, passing movement and interaction calls on to them and leaving many inherited
 * operations empty. GoTo stops speech and gestures and can shift an unreachable target toward the
 * character until the NavMeshAgent finds a path. It then records the interpreter, the cutscene
 * flag and any non-Normal game state before handing the target to walkingBeh. When the external
 * movement ends, EndOfExternMovement disables the agent, re-enables the CharacterController and
 * calls ReturnToInterpreter, which resumes the script and restores the saved game state. Awake
 * must run before SetToOwnPosition or SwitchAnimationSystem, since it captures the skeleton root's
 * default pose.
 */
using UnityEngine;


public class CharacterBehavior_v2 : CharacterBehavior {

    /// <summary>
    /// Stored by GoTo and TurnTo and resumed by ReturnToInterpreter; when it is null, the static
    /// ScriptInterpreter flag is set instead.
    /// </summary>
    private IndependentSInterpreter scriptInterpreter;

    public WalkingBehavior walkingBeh;
    public InteractionBehavior interactBeh;
    public GesticBehavior gesticBeh;
    public FacialBehavior facialBeh;
    private UnityEngine.AI.NavMeshAgent navMeshAgent;

    /// <summary>
    /// Captured in Awake; SwitchAnimationSystem and SetToOwnPosition use it to reset the root pose,
    /// and SetToOwnPosition also uses it to place the character under the root.
    /// </summary>
    public Vector3 defaultRootPosition;
    public Vector3 defaultRootRotation;
    /// <summary>
    /// GoTo, GoToPlayerInput and EndOfExternMovement toggle only the first entry, while
    /// setExtraCollider toggles every entry.
    /// </summary>
    public GameObject[] extraCollider;


    public void Awake() {
        //Der NavMeshAgent, der für die externe Bewegung der Agenten verantwortlich ist
        navMeshAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		//der Animator, sofern einer zugwiesen 
		animator = GetComponent<Animator>();

        initialised = true;
        // skeletonRoot must already be assigned here, or reading its transform throws.
        defaultRootPosition = skeletonRoot.transform.localPosition;
        defaultRootRotation = skeletonRoot.transform.localEulerAngles;
    }

    public override void Move(Vector3 direction,bool run) {
        // Unlike ReleaseMovement, this has no null check, so walkingBeh must be assigned.
        walkingBeh.DirectMovement(direction, run);
    }

    public override void ReleaseMovement() {
        if (walkingBeh != null) walkingBeh.ReleaseMovement();
    }

    public override void TurnAround(float horiz) {
       
    }

    public override void NoTurnInput() {
        
    }

    public override void SetState(CharacterBehaviorEnums.Movements newState) {
        
    }

    public override void GoToPlayerInput(Vector3 position) {
        // A non-Normal state is remembered so that ReturnToInterpreter can restore it after the
        // walk; a Normal state leaves lastGameState unchanged.
        if (Data.overallGameState != Data.GameState.Normal) {
            lastGameState = Data.overallGameState;
        }
        // The length check guards an empty array, but a null array would still throw.
        if (extraCollider.Length > 0 && extraCollider[0] != null) extraCollider[0].SetActive(true);
        walkingBeh.SetNewTarget(position);
    }

    public override void GoTo(GameObject waypoint, string style,IndependentSInterpreter interpreter,bool cut) {
        GoTo(waypoint, style, interpreter, cut, true,false);
    }

    public override void GoTo(GameObject waypoint, string style, IndependentSInterpreter interpreter, bool cut, bool actionAfterwards,bool interpolateToNearest) {
        // An early action distance of -1 is passed down and ends up in
        // walkingBeh.earlyActionDistance.
        GoTo(waypoint, style, interpreter, cut, actionAfterwards, interpolateToNearest,-1);
    }

    public override void GoTo(GameObject waypoint, string style, IndependentSInterpreter interpreter, bool cut, bool actionAfterwards, bool interpolateToNearest, float _earlyActionDistance) {
        StopSpeech();
        StopGestic();
        print("EARLYACTION:" + _earlyActionDistance);
        walkingBeh.ReleaseMovement();
        if (interpolateToNearest) {
            UnityEngine.AI.NavMeshAgent testAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
            testAgent.enabled = true;
            Vector3 targetPos = waypoint.transform.position;

            // Tries three things in order: a direct path to the target, then moving only the
            // height toward the character's height, then moving horizontally toward the character
            // at its own height. Each later attempt runs only if all earlier ones failed.
            bool pathFound = false;
            UnityEngine.AI.NavMeshPath testPath = new UnityEngine.AI.NavMeshPath();
            if (!pathFound) {
                print("Direkter Test");
                if (testAgent.CalculatePath(targetPos, testPath)) {
                    pathFound = true;
                }
            }

            if (!pathFound) { //Interpolate Y
                Vector3 interpolatedPos = targetPos;
                Vector3 compareYPos = new Vector3(transform.position.x, targetPos.y, transform.position.z);
                bool test = true;
                while (test) {
                    // Each step covers 10% of the remaining gap, so a gap of 10 becomes 9, 8.1,
                    // 7.29 and so on, and the loop stops once the gap is under 1 (about 22 steps
                    // for a gap of 10). On success the waypoint object itself is moved, so the
                    // shift stays for anyone who uses that waypoint later.
                    interpolatedPos += (compareYPos - interpolatedPos) * 0.1f;
                    if (testAgent.CalculatePath(interpolatedPos, testPath)) {
                        test = false;
                        waypoint.transform.position = interpolatedPos;
                        pathFound = true;
                    } else if (Vector3.Distance(interpolatedPos, compareYPos) < 1) {
                        test = false;
                    }
                }

            }
            if (!pathFound) {//Interpolate X/Z
                // Starts at the target's x and z but the character's own height, then approaches
                // the character's current position.
                Vector3 interpolatedPos = new Vector3(targetPos.x, transform.position.y, targetPos.z);
                Vector3 compareXZPos = transform.position;
                bool test = true;
                while (test) {
                    interpolatedPos += (compareXZPos - interpolatedPos) * 0.1f;
                    if (testAgent.CalculatePath(interpolatedPos, testPath)) {
                        test = false;
                        waypoint.transform.position = interpolatedPos;
                        pathFound = true;
                    } else if (Vector3.Distance(interpolatedPos, compareXZPos) < 1) {
                        test = false;
                    }
                }
            }
            // The agent was forced on only to test paths, so it is turned off again unless the
            // extern mode is Walk.
            if (externMode != CharacterBehaviorEnums.externMovements.Walk) testAgent.enabled = false;

        }

        if (Data.overallGameState != Data.GameState.Normal) {
            lastGameState = Data.overallGameState;
        }

        scriptInterpreter = interpreter;
        inCutscene = cut;
        // An Investigate task turns into Return, and any other task becomes Straight.
        if (task == CharacterBehaviorEnums.MovementTask.Investigate) {
            task = CharacterBehaviorEnums.MovementTask.Return;
        } else {
            task = CharacterBehaviorEnums.MovementTask.Straight;
        }

        if (inCutscene) Data.ChangeGameState(Data.GameState.Cutscene);
        if (extraCollider.Length>0 && extraCollider[0] != null) extraCollider[0].SetActive(true);
        walkingBeh.SetNewTarget(waypoint, style);
        walkingBeh.earlyActionDistance = _earlyActionDistance;
    }







    public override void TurnTo(GameObject obj,bool block,IndependentSInterpreter interpreter) {
        TurnTo(obj, 0, block, interpreter);
    }

    /// <summary>
    /// maxAngle and block are ignored; only the interpreter is stored and the object is passed to
    /// walkingBeh.
    /// </summary>
    public override void TurnTo(GameObject obj, float maxAngle, bool block, IndependentSInterpreter interpreter) {
        if (Data.overallGameState != Data.GameState.Normal) {
            lastGameState = Data.overallGameState;
        }

        
        scriptInterpreter = interpreter;

        walkingBeh.TurnTo(obj);
    }

    public override void PlayInteraction(int interactionType,float interactionNumber,bool wait) {
        interactBeh.PlayInteraction(interactionType, interactionNumber, wait);
    }

    public override void PlayInteraction(int interactionType,float interactionNumber,bool wait,IndependentSInterpreter interpreter) {
        interactBeh.PlayInteraction(interactionType, interactionNumber, wait,interpreter);
    }

    public override void PlayInteraction(int interactionType) {
        interactBeh.PlayInteraction(interactionType);
    }

    public override void SetAnimationExtern(CharacterBehaviorEnums.ValueType type,string valueName,string val) {
       
    }

    public override void StopMovement() {
        
    }

    public override void ToggleSneaking() {

    }
    public override void DeToggleSneaking() {

    }



    public override void SetToOwnPosition() {
        // Moves the character by subtracting the default local offset from the root's world
        // position, then resets the root; for example, a root at world (5,0,3) with default offset
        // (0,1,0) puts the character at (5,-1,3).
        gameObject.transform.position = skeletonRoot.transform.position - defaultRootPosition;
        skeletonRoot.transform.localPosition = defaultRootPosition;
        skeletonRoot.transform.localEulerAngles = defaultRootRotation;
    }

    public override void setExtraCollider(bool enable) {
        // Unlike the first-entry checks elsewhere, null entries are not skipped here.
        foreach(GameObject extra in extraCollider) {
            extra.SetActive(enable);
        }
    }

    public override void FollowWalkPath(GameObject[] path,CharacterBehaviorEnums.MovementTask _task, string style, IndependentSInterpreter interpreter, bool cut) {
        //Unsopported
    }

    public override void FollowWalkPath(GameObject[] path, CharacterBehaviorEnums.MovementTask _task, string style, IndependentSInterpreter interpreter, bool cut,int startPoint) {
        //Unsopported
    }

    public override void GiveDistraction(GameObject waypoint, string style, IndependentSInterpreter interpreter, bool cut) {
        //Unsupported
    }

    public override void StartWork(WorkPoint workPoint) {
        //Unsupported
    }

    public override void StopWalk() {
        StopSpeech();
        StopGestic();
        ReleaseMovement();
        // Stops speech and gestures and releases input before stopping the walk, and the walking
        // behavior may be unassigned.
        if (walkingBeh != null) walkingBeh.StopWalk(true);
        ReactivateInitialValue();
    }

    public override void ReactivateInitialValue() {
        
    }

    public override void ResumeColliderHeight() {
        
    }

    public override void ForceWalkStyle(CharacterBehaviorEnums.WalkStyle walkStyle) {
        walkingBeh.ForceWalkStyle(walkStyle);
    }

    public override void Jump() {
        //Unsupported
    }

    public override void StartClimb(GameObject startObj, bool withAni) {
        
    }

    public override void StartHang(GameObject startObj, bool withAni) {
       
    }

    public override void StopClimbDown(bool withAni) {
      
    }

    public override void StopClimbUp(bool withAni) {
       
    }

    public override void StartBalance() {
        
    }

    public override void EndBalance() {
        
    }

    //Preview
    public void EndOfExternMovement() {
        // Runs when the external walk ends; the object must have a CharacterController, because it
        // is fetched without a null check.
        if (extraCollider.Length>0 && extraCollider[0] != null) extraCollider[0].SetActive(false);
        navMeshAgent.enabled = false;
        if (!gameObject.GetComponent<CharacterController>().enabled) {
            gameObject.GetComponent<CharacterController>().enabled = true;
        }
        ReturnToInterpreter();
       
    }

    public void ReturnToInterpreter() {
        // With no stored interpreter, the shared static flag resumes whatever script is waiting on
        // animations.
        if (scriptInterpreter == null) {
            ScriptInterpreter.interpreterWorkAnimation = true;
        } else {
            scriptInterpreter.interpreterWork = true;
        }
        // The saved state comes back only outside cutscenes (checking both the local flag and the
        // current state), not while the inventory is open, and only if it was not Normal.
        if (!inCutscene && Data.gameState != Data.GameState.Cutscene && lastGameState != Data.GameState.Normal && Data.gameState != Data.GameState.Inventar) {

            Data.ChangeGameState(lastGameState);
        }
    }

    //END OF PREVIEW



    public override void SwitchAnimationSystem(string system) {
        // Unknown names do nothing. "mecanim" resets the root pose, enables the Animator and stops
        // and disables legacy Animation, while "legacy" only swaps which component is enabled;
        // both need an Animator and an Animation on this object.
        switch (system) {
            case "mecanim":
                skeletonRoot.transform.localPosition = defaultRootPosition;
                skeletonRoot.transform.localEulerAngles = defaultRootRotation;
                GetComponent<Animator>().enabled = true;
                gameObject.GetComponent<Animation>().Stop();
                GetComponent<Animation>().enabled = false;
                break;
            case "legacy":
                GetComponent<Animator>().enabled = false;
                GetComponent<Animation>().enabled = true; ;
                break;
        }
    }

    /// <summary>
    /// Each gesture and speech helper does nothing when its component is unassigned; the default
    /// value of -1 is passed through to StartAni with 0 as the second argument.
    /// </summary>
    public void StartGestic(int value = -1) {
        if (gesticBeh != null) gesticBeh.StartAni(value, 0); 
    }

    public void StopGestic() {
        if (gesticBeh != null) gesticBeh.StopAni();
    }

    public void StartSpeechAnimation(AudioSource activeSpeaker) {
        if (facialBeh != null) facialBeh.startSpeechAnimation(activeSpeaker);
    }

    public void StopSpeech() {
        if(facialBeh != null) facialBeh.stopSpeech();
    }

}
