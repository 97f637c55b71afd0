using UnityEngine;

/// <summary>
/// Base of the character controls (CharacterBehavior_v1, CharacterBehavior_v2): what the input, the screenplay
/// and the triggers ask of a character, and the state both versions keep.
/// </summary>
public abstract class CharacterBehavior : MonoBehaviour
{
    [HideInInspector]
    public Animator animator;
    /// <summary> Root bone of the model. </summary>
    public GameObject skeletonRoot;
    public bool sneaking;
    [HideInInspector]
    public bool onStairs;
    [HideInInspector]
    public CharacterBehaviorEnums.Directions yDirection = CharacterBehaviorEnums.Directions.None;
    [HideInInspector]
    public CharacterBehaviorEnums.Movements State = CharacterBehaviorEnums.Movements.Idle;
    [HideInInspector]
    public CharacterBehaviorEnums.MovementTask task = CharacterBehaviorEnums.MovementTask.Stand;
    [HideInInspector]
    public CharacterBehaviorEnums.MovementTask lastTask = CharacterBehaviorEnums.MovementTask.Stand;
    /// <summary> Waypoint the character holds (screenplay characterSettings(setHoldPosition,...)). </summary>
    public GameObject holdWaypoint;
    [HideInInspector]
    public bool inCutscene;
    [HideInInspector]
    public bool externMovement;
    [HideInInspector]
    public CharacterBehaviorEnums.externMovements externMode = CharacterBehaviorEnums.externMovements.Nothing;
    [HideInInspector]
    public CharacterBehaviorEnums.interactState interactionState = CharacterBehaviorEnums.interactState.Nothing;
    /// <summary> Game state to return to after a movement from outside. </summary>
    [HideInInspector]
    public Data.GameState lastGameState = Data.GameState.Normal;
    /// <summary> Animator value a work point changed, to set back afterwards; its name is empty while none is changed. </summary>
    [HideInInspector]
    public WorkPoint.AnimatorValue initialValue = new WorkPoint.AnimatorValue();
    [HideInInspector]
    public bool initialised;
    public CharacterBehaviorEnums.TestState mainTestState = CharacterBehaviorEnums.TestState.Off;
    /// <summary> Distance to the waypoint at which a goTo with "early" lets the screenplay go on. </summary>
    public float earlyActionRange = 1f;

    //Direct control
    public abstract void Move(Vector3 direction, bool run);
    public abstract void ReleaseMovement();
    public abstract void TurnAround(float horiz);
    public abstract void NoTurnInput();
    public abstract void Jump();
    public abstract void SetState(CharacterBehaviorEnums.Movements newState);
    public abstract void StopMovement();
    public abstract void ToggleSneaking();
    public abstract void DeToggleSneaking();
    public abstract void ForceWalkStyle(CharacterBehaviorEnums.WalkStyle walkStyle);

    //Climbing and balancing
    public abstract void StartClimb(GameObject startObj, bool withAni);
    public abstract void StartHang(GameObject startObj, bool withAni);
    public abstract void StopClimbDown(bool withAni);
    public abstract void StopClimbUp(bool withAni);
    public abstract void StartBalance();
    public abstract void EndBalance();

    //Movement from outside
    public abstract void GoToPlayerInput(Vector3 position);
    public abstract void GoTo(GameObject waypoint, string style, IndependentSInterpreter interpreter, bool cut);
    public abstract void GoTo(GameObject waypoint, string style, IndependentSInterpreter interpreter, bool cut, bool actionAfterwards, bool interpolateToNearest);
    public abstract void GoTo(GameObject waypoint, string style, IndependentSInterpreter interpreter, bool cut, bool actionAfterwards, bool interpolateToNearest, float _earlyActionDistance);

    /// <summary> GoTo; with early the screenplay goes on as soon as the character is within earlyActionRange of the waypoint. </summary>
    public void GoTo(GameObject waypoint, string style, IndependentSInterpreter interpreter, bool cut, bool early)
    {
        GoTo(waypoint, style, interpreter, cut, true, false, early ? earlyActionRange : -1f);
    }

    public virtual void ResetEarlyActionDistance()
    {
    }

    public abstract void FollowWalkPath(GameObject[] path, CharacterBehaviorEnums.MovementTask _task, string style, IndependentSInterpreter interpreter, bool cut);
    public abstract void FollowWalkPath(GameObject[] path, CharacterBehaviorEnums.MovementTask _task, string style, IndependentSInterpreter interpreter, bool cut, int startPoint);

    public virtual void GiveDistraction(GameObject waypoint, string style, IndependentSInterpreter interpreter, bool cut)
    {
    }

    public abstract void StartWork(WorkPoint workPoint);
    public abstract void StopWalk();
    public abstract void SetToOwnPosition();

    public virtual void DestroyTemporaryWaypoint()
    {
    }

    //Turning
    public abstract void TurnTo(GameObject obj, bool block, IndependentSInterpreter interpreter);
    public abstract void TurnTo(GameObject obj, float maxAngle, bool block, IndependentSInterpreter interpreter);

    public void TurnTo(GameObject obj, float maxAngle, bool block)
    {
        TurnTo(obj, maxAngle, block, null);
    }

    public void TurnTo(GameObject obj, float maxAngle)
    {
        TurnTo(obj, maxAngle, false, null);
    }

    public void TurnTo(GameObject obj, bool block)
    {
        TurnTo(obj, block, null);
    }

    public void TurnTo(GameObject obj)
    {
        TurnTo(obj, false, null);
    }

    //Animation
    public abstract void PlayInteraction(int interactionType, float interactionNumber, bool wait);
    public abstract void PlayInteraction(int interactionType, float interactionNumber, bool wait, IndependentSInterpreter interpreter);
    public abstract void PlayInteraction(int interactionType);
    public abstract void SwitchAnimationSystem(string system);
    public abstract void SetAnimationExtern(CharacterBehaviorEnums.ValueType type, string valueName, string val);
    public abstract void ReactivateInitialValue();
    public abstract void ResumeColliderHeight();
    public abstract void setExtraCollider(bool enable);
}
