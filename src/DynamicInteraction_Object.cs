/*
 * Lets the player drag, turn or screw a scene object with the mouse along one configured local
 * axis, within min/max limits. Move hands each input sample to Drag, Rotate or Screw according to
 * objectType. These turn the mouse change since lastRotationVector into a signed amount; Drag and
 * Screw then pass it to CheckAndRunPossibleMovement for the limit test. Each accepted step calls
 * SetSound, and Update fades the loop sound out once steps stop arriving. SetValue and
 * AutomaticMove place the object directly, measured from the start pose recorded in Awake, while
 * AfterInput, Check and AfterMouseUp are empty hooks for subclasses.
 */
using UnityEngine;

public class DynamicInteraction_Object : MonoBehaviour {
    public enum XAxisDirection {
        Off,
        Left,
        Right
    }

    public enum YAxisDirection {
        Off,
        Down,
        Up
    }

    public enum InteractiveAxis {
        X,
        Y,
        Z
    }

    public enum objectKind {
        Move,
        Rotate,
        Screw
    }

    /// <summary>
    /// Selects which local component GetActiveAxisOf, ReplaceActiveAxisOf and activeAxisVector use,
    /// and so the single axis along or around which the object moves.
    /// </summary>
    public InteractiveAxis interactiveAxis;
    /// <summary>
    /// Drag and Rotate add horizontal mouse change to the movement amount when Right, subtract it
    /// when Left and ignore it when Off; for Screw, Right flips the sign of the turn.
    /// </summary>
    public XAxisDirection xAxisDirection;
    /// <summary>
    /// Vertical counterpart: Up adds vertical mouse change, Down subtracts it, Off ignores it.
    /// </summary>
    public YAxisDirection yAxisDirection;
    /// <summary>
    /// When set, positions and angles are read and written in local space instead of world space in
    /// Awake, Rotate, CheckAndRunPossibleMovement and SetValue.
    /// </summary>
    public bool test2;


    public objectKind objectType;


    public float motionLimit;
    /// <summary>
    /// Exclusive bounds. A Move step is kept only if its target axis value lies strictly between
    /// Min and Max, and a Screw step only if rotationMade after it does (unless freeRotation is
    /// set). Rotate compares its look-ahead angle against them.
    /// </summary>
    public float motionLimitMax;
    public float motionLimitMin;

    /// <summary>
    /// Lets Screw steps skip the motionLimitMin/Max test.
    /// </summary>
    public bool freeRotation;

    //Object settings
    public float objectMass;

    /// <summary>
    /// Degrees added to, or taken from, the current angle in Rotate before it is tested against the
    /// limits, so rotation stops about this far short of a limit.
    /// </summary>
    public float lookAheadDistance = 1f;


    //Screwing:
    private Vector3 screwingForward;
    [HideInInspector] public int madeTurns;
    private bool screwingTrigger;
    public int screwingTurns = 1;


    /// <summary>
    /// Move does nothing while this is false; the script subclass clears it to lock the object.
    /// </summary>
    public bool isActive = true;
    /// <summary>
    /// Screw ignores samples whose angle to the previous mouse direction is this many degrees or
    /// more, so sudden jumps don't turn the object.
    /// </summary>
    public float rotateTreshold = 5f;
    /// <summary>
    /// Fraction of Screen.height the mouse must be from the pivot's screen position before Screw
    /// reacts; e.g. 0.1 on a 1080-pixel screen needs more than 108 pixels.
    /// </summary>
    public float minActionDistance = 5f;
    /// <summary>
    /// When set, Screw turns, SetValue and AutomaticMove(Vector3) act on transform.parent instead
    /// of this transform, so the object then needs a parent.
    /// </summary>
    public bool influenceParentObject;
    /// <summary>
    /// Running total of degrees turned by Screw steps. It is compared with the limits and wrapped
    /// into 0..360 when clampTo360 is set, and SetValue overwrites it.
    /// </summary>
    public float rotationMade;

    //Sound
    public AudioClip moveSound;
    /// <summary>
    /// True from the first SetSound call until the loop is stopped, so later SetSound calls only
    /// adjust pitch and volume.
    /// </summary>
    [HideInInspector] public bool audioPlays;
    public float moveSoundVolume = 1f;
    public float soundFadeTime = 0.35f;
    /// <summary>
    /// Seconds left in the fade before the loop stops; a negative value means no fade is running.
    /// </summary>
    public float soundFadeTimer = -1f;
    /// <summary>
    /// Step size that counts as full speed for sound, since SetSound receives the step divided by
    /// this.
    /// </summary>
    public float soundCap = 0.2f;
    public float maxPitchChange = 0.2f;
    public float maxVolumeChange = 0.2f;

    /// <summary>
    /// Lets Rotate continue past motionLimitMax when the look-ahead angle is above both limits, and
    /// below motionLimitMin when it is below both.
    /// </summary>
    public bool bam;

    /// <summary>
    /// When set, rotationMade is wrapped once per step by 360, and Rotate wraps its look-ahead
    /// angle above 360; e.g. 365 becomes 5 and -3 becomes 357.
    /// </summary>
    public bool clampTo360 = true;

    /// <summary>
    /// Previous mouse sample: the scaled position for Drag and Rotate, or the screen offset from
    /// the pivot for Screw. Vector3.zero means there is none, so the first sample after
    /// ReportMouseUp or ResetObject only seeds it and produces no motion.
    /// </summary>
    [HideInInspector] public Vector3 lastRotationVector = Vector3.zero;

    private int test;

    /// <summary>
    /// Reads the active-axis local position for Move and the active-axis local Euler angle
    /// otherwise. The setter always writes the Euler angle, whatever objectType is.
    /// </summary>
    public float activeAxis {
        get {
            switch (objectType) {
                case objectKind.Move:
                    return GetActiveAxisOf(gameObject.transform.localPosition);
                case objectKind.Rotate:
                    return GetActiveAxisOf(gameObject.transform.localEulerAngles);
            }
            return GetActiveAxisOf(gameObject.transform.localEulerAngles);
        }
        set {
            switch (interactiveAxis) {
                case InteractiveAxis.X:
                    transform.localEulerAngles = new Vector3(
                        value,
                        transform.localEulerAngles.y,
                        transform.localEulerAngles.z);
                    break;
                case InteractiveAxis.Y:
                    transform.localEulerAngles = new Vector3(
                        transform.localEulerAngles.x,
                        value,
                        transform.localEulerAngles.z);
                    break;
                case InteractiveAxis.Z:
                    transform.localEulerAngles = new Vector3(
                        transform.localEulerAngles.x,
                        transform.localEulerAngles.y,
                        value);
                    break;
            }
        }
    }

    /// <summary>
    /// Unit vector for the chosen axis, used to scale a movement amount into the right component.
    /// </summary>
    public Vector3 activeAxisVector {
        get {
            switch (interactiveAxis) {
                case InteractiveAxis.X:
                    return new Vector3(1f, 0, 0);
                case InteractiveAxis.Y:
                    return new Vector3(0, 1f, 0);
                case InteractiveAxis.Z:
                    return new Vector3(0, 0, 1f);
            }
            return new Vector3(1f, 0, 0);
        }
    }

    public bool externInfluence;


    public GUIText analyser;


    // Use this for initialization
    public void Awake() {
        screwingForward =
            CameraManager.ActiveCamSetting.transform.TransformDirection(Vector3.forward);

        // Base position for SetValue and for the result the subclass records, taken in local space
        // if test2 is set and in world space otherwise.
        if (test2)
            startPosition = transform.localPosition;
        else
            startPosition = transform.position;

        // Subtracting rotationMade makes SetValue(rotationMade) reproduce the current angles; e.g.
        // y 100 with rotationMade 30 gives a base of 70, and SetValue(30) returns to 100.
        startRotation = (influenceParentObject ? transform.parent.localEulerAngles : transform.localEulerAngles) - activeAxisVector * rotationMade;

        // A non-zero overwriteRotation replaces the current angles as the base, still offset by
        // rotationMade.
        if (overwriteRotation != Vector3.zero)
            startRotation = overwriteRotation - activeAxisVector * rotationMade;

        // Registers with the shared interaction manager, so Data.dynInteractManager must exist
        // before this Awake runs.
        Data.dynInteractManager.SceneObjects.Add(gameObject);
    }

    /// <summary>
    /// Picks the component of vec for interactiveAxis; the final 0 is reached only for a value
    /// outside the three enum members.
    /// </summary>
    public float GetActiveAxisOf(Vector3 vec) {
        switch (interactiveAxis) {
            case InteractiveAxis.X:
                return vec.x;
            case InteractiveAxis.Y:
                return vec.y;
            case InteractiveAxis.Z:
                return vec.z;
        }
        return 0;
    }

    /// <summary>
    /// Returns target with only its active-axis component taken from source; e.g. on Y, source
    /// (1,5,2) and target (7,0,9) give (7,5,9).
    /// </summary>
    public Vector3 ReplaceActiveAxisOf(Vector3 source, Vector3 target) {
        switch (interactiveAxis) {
            case InteractiveAxis.X: {
                    target = new Vector3(source.x, target.y, target.z);
                    break;
                }

            case InteractiveAxis.Y: {
                    target = new Vector3(target.x, source.y, target.z);
                    break;
                }

            case InteractiveAxis.Z: {
                    target = new Vector3(target.x, target.y, source.z);
                    break;
                }
        }

        return target;
    }

    /// <summary>
    /// Entry point for each input sample, run only while isActive. Drag and Rotate overwrite
    /// vertical and horizontal from mouse movement, and Screw ignores them.
    /// </summary>
    public void Move(float vertical, float horizontal, Vector3 mousePosition) {
        if (isActive) {
            // Makes originalPosition.z non-zero on the first call by copying the world z, or using
            // 0.001 when that is zero too, so later calls leave it unchanged.
            if (originalPosition.z == 0 && transform.position.z == 0)
                originalPosition.z = 0.001f;
            else if (originalPosition.z == 0)
                originalPosition.z = transform.position.z;

            switch (objectType) {
                case objectKind.Move:
                    Drag(vertical, horizontal, mousePosition);
                    break;
                case objectKind.Rotate:
                    Rotate(vertical, horizontal, mousePosition);
                    break;
                case objectKind.Screw:
                    Screw(mousePosition);
                    break;
            }

            // Subclass hook that runs after every dispatched sample, even when the limit test
            // refused the step.
            AfterInput();
        }
    }

    public virtual void AfterInput() {
    }

    /// <summary>
    /// speed is a step size relative to soundCap. Pitch rises from 0.7 to 1 as speed goes 0..1, and
    /// volume from 0 to moveSoundVolume as it goes 0..2; e.g. speed 0.5 gives pitch 0.85 and a
    /// quarter of moveSoundVolume.
    /// </summary>
    public void SetSound (float speed) {
        if (moveSound) {
            var speedPitch = Mathf.Clamp (speed, 0, 1f); 
            var pitch = Mathf.Lerp(0.7f, 1f, speedPitch);
            
            speed   = Mathf.Clamp (speed, 0, 2f); 
            var vol = Mathf.Lerp (0, moveSoundVolume, speed / 2f);
                    
            
            // The first call starts the loop silent at pitch 0.7, keyed by gameObject.name. Later
            // calls pass the new pitch and volume along with maxPitchChange and maxVolumeChange.
            if (!audioPlays) {
                Data.SoundM.Start2DAtmo (gameObject.name, moveSound, 0.0f);
                Data.SoundM.ChangePitchOfAtmo(gameObject.name, 0.7f);
                audioPlays = true;
            } else {
                Data.SoundM.ChangePitchAndVolumeOfAtmo(gameObject.name, pitch, vol, maxPitchChange, maxVolumeChange);
            }
            // Cancels any fade started by NoSound, so the loop keeps playing while steps keep
            // arriving.
            soundFadeTimer = -1;
        }
    }

    /// <summary>
    /// Starts a fade only if the loop is playing and no fade is already running; Update counts it
    /// down.
    /// </summary>
    public void NoSound() {
        if (moveSound) {
            if (audioPlays && soundFadeTimer < 0) {
                soundFadeTimer = soundFadeTime;
            }
        }
    }

    /// <summary>
    /// Stops the loop at once instead of fading.
    /// </summary>
    public void NoSoundHard() {
        if (moveSound) {
            Data.SoundM.StopAtmo(gameObject.name);
			audioPlays = false;
            soundFadeTimer = -1;
        }
    }

    public void Update() {
        // Runs every frame, so a fade starts in any frame that has no SetSound call to cancel it.
        // The loop stops once soundFadeTime seconds pass without steps.
        NoSound();
        if (moveSound) {
            if (soundFadeTimer > 0) {
                soundFadeTimer -= Time.deltaTime;
                if (soundFadeTimer < 0) {
                    Data.SoundM.StopAtmo(gameObject.name);
					audioPlays = false;
                }

            }
        }

        // Drives a transition started by AutomaticMove. The elapsed fraction
        // automaticTimer/automaticTime is capped at 1, and reaching it ends the transition after
        // this frame. Rotate objects are not animated here.
        if (automaticMovement) {
            switch (objectType) {
                case objectKind.Move:
                    automaticTimer += Time.deltaTime;
                    var factor = automaticTimer/automaticTime;
                    if (factor > 1) {
                        factor = 1;
                        automaticMovement = false;
                    }

                    // Interpolates the active-axis local position; e.g. start 0, target 2, time 1
                    // s and 0.25 s elapsed give 0.5.
                    Vector3 v = activeAxisVector * Mathf.Lerp(automaticStart, automaticTarget, factor);
                    gameObject.transform.localPosition = ReplaceActiveAxisOf(v, gameObject.transform.localPosition);
                    break;
                case objectKind.Rotate:
                    break;
                case objectKind.Screw:
                    automaticTimer += Time.deltaTime;
                    var factor2 = automaticTimer / automaticTime;
                    if (factor2 > 1) {
                        factor2 = 1;
                        automaticMovement = false;
                    }
                    if(influenceParentObject)
                    {
                        // Vector3.Lerp blends each Euler component numerically, so going from 350
                        // to 10 passes through 180 rather than across 0.
                        Vector3 targetRotation = Vector3.Lerp(automaticStartVector, automaticTargetVector, factor2);
                        transform.parent.localEulerAngles = targetRotation;
                    }
                    else
                    {
                        Vector3 targetRotation = Vector3.Lerp(automaticStartVector, automaticTargetVector, factor2);
                        gameObject.transform.localEulerAngles = targetRotation;
                    }
                    break;


            }
        }
    }

    public bool automaticMovement;
    public float automaticTarget;
    public Vector3 automaticTargetVector; // A to B
    public Vector3 automaticStartVector; // A to B
    public float automaticTime;
    public float automaticTimer;
    public float automaticStart;

    /// <summary>
    /// Starts a linear slide of the active-axis local position from its current value to value over
    /// time seconds. A time of 0 makes the first frame jump straight to the target.
    /// </summary>
    public void AutomaticMove (float value, float time) {
        automaticMovement = true;
        automaticTimer = 0;
        automaticTime = time;
        automaticTarget = value;
        automaticStart = GetActiveAxisOf( gameObject.transform.localPosition );
    }

    /// <summary>
    /// Screw variant that turns the local Euler angles of the parent (if influenceParentObject) or
    /// of this object from their current values to value over time seconds.
    /// </summary>
    public void AutomaticMove(Vector3 value, float time)
    {
        automaticMovement = true;
        automaticTimer = 0;
        automaticTime = time;
        automaticTargetVector = value;
        if (influenceParentObject)
        {
            automaticStartVector = transform.parent.localEulerAngles;
        }
        else
        {
            automaticStartVector = gameObject.transform.localEulerAngles;
        }
    }

    // objectKind Drag
    private void Drag(float vertical, float horizontal, Vector3 mousePosition) {
        // Optional on-screen debug text, rebuilt on each sample.
        if(analyser != null) {
            analyser.text = string.Empty;
            analyser.text += "lastRotationVector: " + lastRotationVector + "\n";
            analyser.text += "MousePositionRaw: " + mousePosition + "\n";
        }
        
		// Converts pixels to screen fractions so motion doesn't depend on resolution, then scales
		// by the manager's refineFactor. E.g. on a 1920-wide screen a 96-pixel move right is 0.05,
		// which becomes 0.5 with refineFactor 10.
		mousePosition = new Vector3(mousePosition.x / Screen.width, mousePosition.y / Screen.height, 0);
		if(analyser != null)
		    analyser.text += "MousePositionRel: " + mousePosition + "\n";
        mousePosition *= Data.dynInteractManager.refineFactor;
        if(analyser != null)
		    analyser.text += "MousePositionAfterRefine: " + mousePosition + "\n";
		print("Action Via Mouse");
        // The first sample after a reset only seeds the reference, giving zero change.
        if (lastRotationVector == Vector3.zero)
			lastRotationVector = mousePosition;
		
        if(analyser != null)
		    analyser.text += "\n";
        
        vertical = (mousePosition.y - lastRotationVector.y);
        horizontal = (mousePosition.x - lastRotationVector.x);		

		if(analyser != null) {
			analyser.text += "Horizontal: " + horizontal + "\n";
			analyser.text += "vertical: " + vertical + "\n";	
		}
		
		// Combines both mouse axes into one signed amount according to xAxisDirection and
		// yAxisDirection; with both set, the two changes add up.
		float value = 0f;
		
		if(xAxisDirection == XAxisDirection.Left)
			value += -horizontal;
		else if(xAxisDirection == XAxisDirection.Right)
			value += horizontal;
		
		if(yAxisDirection == YAxisDirection.Up)
            value += vertical;
		else if (yAxisDirection == YAxisDirection.Down)
			value += -vertical;
		
        if(analyser != null) {
			analyser.text += "Value: " + value + "\n";
			analyser.text += "\n";
			analyser.text += "Ergebnis: " + Time.fixedDeltaTime + " * " + value + " * " + (1f / objectMass) + "\n";
		}
		
        // Turns the amount into a local step along the axis, divided by objectMass, which must be
        // non-zero; e.g. value 0.5, fixedDeltaTime 0.02 and mass 1 give 0.01 units.
        Vector3 direction = activeAxisVector * Time.fixedDeltaTime * value * (1f / objectMass);
		CheckAndRunPossibleMovement(direction);
        
        // Stored only after the step, so the next sample measures its change from this one.
        lastRotationVector = mousePosition;
    }

	/// <summary>
	/// Applies a proposed step if the limits allow it, plays or fades the sound, then always calls
	/// Check. Only Move and Screw are handled; Rotate steps are applied in Rotate itself.
	/// </summary>
	public void CheckAndRunPossibleMovement(Vector3 delta) {
        switch (objectType) {
            case objectKind.Move: {
                    Vector3 target = Vector3.zero;
                    // The limit test uses the active-axis value the position would have after the
                    // step.
                    if (test2)
                        target = GetActiveAxisOf(gameObject.transform.localPosition + delta) * activeAxisVector;
                    else
                        target = GetActiveAxisOf(gameObject.transform.position + delta) * activeAxisVector;
                    float distancePositionToOrigin = Vector3.Distance(originalPosition, target);
				    
					print(GetActiveAxisOf(target));
				    // Both bounds are exclusive, and a refused step leaves the object where it is
				    // and starts the sound fade.
				    if (GetActiveAxisOf(target) < motionLimitMax && GetActiveAxisOf(target) > motionLimitMin) {
				        // With a Rigidbody, the step goes through MovePosition after delta is
				        // turned into world space; without one, Translate applies it in local
				        // space.
				        if(gameObject.GetComponent<Rigidbody>() != null)
							gameObject.GetComponent<Rigidbody>().MovePosition(transform.position + transform.TransformDirection(delta));
				        else
							gameObject.transform.Translate(delta, Space.Self);
                        // Sound speed is the step length over soundCap; e.g. 0.01 with soundCap
                        // 0.2 is 0.05.
                        SetSound(Mathf.Abs(GetActiveAxisOf(delta)) / soundCap);
                    } else {
                        NoSound();
                    }
                    break;
                }

            case objectKind.Screw: {
                    // Here delta carries the turn in degrees on the active axis.
                    var deltaValue = GetActiveAxisOf(delta);

                    if (influenceParentObject) {
					    // freeRotation bypasses the exclusive range test on the total after this
					    // step; e.g. with min 0, max 90 and a total of 88, +1 is accepted and +3
					    // refused.
					    if (freeRotation || rotationMade + deltaValue > motionLimitMin &&
					        rotationMade + deltaValue < motionLimitMax) {
					        // Transform.Rotate defaults to local space, so the turn is about the
					        // parent's own active axis.
					        transform.parent.Rotate(activeAxisVector, deltaValue);
					        SetSound(Mathf.Abs(deltaValue/soundCap));
					        rotationMade += deltaValue;
					    }
					    else {
					        NoSound();
					    }

					    // Wraps at most once per step, so a total of exactly 360 is kept. The
					    // limit test above runs on the unwrapped sum.
					    if (clampTo360) {
						    if(rotationMade > 360f) {
							    rotationMade -= 360f;
						    } else if(rotationMade < 0) {
							    rotationMade += 360f;
						    }

					    }
                    } else {
                        // Same rules as the parent branch, applied to this transform.
                        if (freeRotation || rotationMade + deltaValue > motionLimitMin && rotationMade + deltaValue < motionLimitMax) {
					        transform.Rotate(activeAxisVector, deltaValue);
					        SetSound(Mathf.Abs(deltaValue/soundCap));
					        rotationMade += deltaValue;
					    }
					    else {
					        NoSound();
					    }
					    if (clampTo360) {
						    if(rotationMade > 360f) {
							    rotationMade -= 360f;
						    } else if(rotationMade < 0) {
							    rotationMade += 360f;
						    }
					    }
                    }
                    break;
                }
        }

        // Runs for every attempt, accepted or not.
        Check ();
    }

	/// <summary>
	/// Hook for subclasses, called after each movement attempt.
	/// </summary>
	public virtual void Check() {}


    // objectKind Rotate
    private void Rotate(float vertical, float horizontal, Vector3 mousePosition) {
	    // Scales the screen fraction by six times the refine factor, so a given mouse move yields
	    // a six times larger amount than in Drag.
	    mousePosition = new Vector3(mousePosition.x / Screen.width, mousePosition.y / Screen.height, 0);
	    mousePosition *= (Data.dynInteractManager.refineFactor * 6);
		
		if (lastRotationVector == Vector3.zero)
			lastRotationVector = mousePosition;

	    vertical = (mousePosition.y - lastRotationVector.y);
	    horizontal = (mousePosition.x - lastRotationVector.x);

	    float value = 0f;

	    if (xAxisDirection == XAxisDirection.Left)
		    value += -horizontal;
	    else if (xAxisDirection == XAxisDirection.Right)
		    value += horizontal;

        if (yAxisDirection == YAxisDirection.Up)
            value += vertical;
        else if (yAxisDirection == YAxisDirection.Down)
            value += -vertical;

        // For a positive amount, the current axis angle plus lookAheadDistance must stay below
        // motionLimitMax, or pass the bam exception. E.g. angle 88, look-ahead 1 and max 90 allow
        // the turn, while 89.5 does not.
        if (value > 0) {
            print("up");
            Vector3 tempRotation = Vector3.zero;
		    if(test2)
			    tempRotation = gameObject.transform.localEulerAngles;
		    else
			    tempRotation = gameObject.transform.eulerAngles;
            float tempValue = GetActiveAxisOf(tempRotation);
            tempValue += lookAheadDistance;

			// Unity reports Euler angles in 0..360, so with clampTo360 set the look-ahead is
			// wrapped back into that range.
			if(clampTo360 && tempValue > 360f)
				tempValue -= 360f;
				
			print("TempValue" + tempValue);
            if (tempValue < motionLimitMax || bam && tempValue > motionLimitMax && tempValue > motionLimitMin) {
                print("rotationPossible");
                Vector3 axisVector = Vector3.zero;
                // The turn axis comes from the parent's orientation in world space.
                switch (interactiveAxis) {
                    case InteractiveAxis.X:
                        axisVector = gameObject.transform.parent.right;
                        break;
                    case InteractiveAxis.Y:
					    
                        axisVector = gameObject.transform.parent.up;
                        break;
                    case InteractiveAxis.Z:
                        axisVector = gameObject.transform.parent.forward;
                        break;
                }

                // Rotates about the parent's position, so the object swings around it by
                // fixedDeltaTime * value / objectMass degrees.
                gameObject.transform.RotateAround(gameObject.transform.parent.position, axisVector,
                    Time.fixedDeltaTime * value * (1f / objectMass));
                SetSound(Mathf.Abs(value / soundCap));
            }
        }

        // A negative amount mirrors the positive case against motionLimitMin, and here the
        // look-ahead is always wrapped below 0 by adding 360.
        if (value < 0) {
            print("down");
		    Vector3 tempRotation = Vector3.zero;
		    if(test2)
			    tempRotation = gameObject.transform.localEulerAngles;
		    else
			    tempRotation = gameObject.transform.eulerAngles;
		    float tempValue = GetActiveAxisOf(tempRotation);
		    tempValue -= lookAheadDistance;
            if(tempValue < 0)
                tempValue += 360f;
            if (tempValue > motionLimitMin || bam && tempValue < motionLimitMax && tempValue < motionLimitMin) {
                Vector3 axisVector = Vector3.zero;
                switch (interactiveAxis) {
                    case InteractiveAxis.X:
                        axisVector = gameObject.transform.parent.right;
                        break;
					    
                    case InteractiveAxis.Y:
                        axisVector = gameObject.transform.parent.up;
                        break;
                    case InteractiveAxis.Z:
                        axisVector = gameObject.transform.parent.forward;
                        break;
                }

                gameObject.transform.RotateAround(gameObject.transform.parent.position, axisVector,
                    Time.fixedDeltaTime * value * (1f / objectMass));
                SetSound(Mathf.Abs(value / soundCap));
            } else {
                NoSound();
            }
        }

        // Stores the scaled sample as the next reference.
        lastRotationVector = mousePosition;
    }

    // objectKind Screw
    private void Screw(Vector3 mousePosition) {
	    // Right flips the turning direction.
	    float signInverter = 1f;
	    if (xAxisDirection == XAxisDirection.Right)
		    signInverter = -1f;
	    
		Vector3 origin;
	    // Works in screen space around the pivot, which is the parent when influenceParentObject
	    // is set and this object otherwise, projected by the active camera.
	    if (influenceParentObject) {
		    origin = CameraManager.ActiveCamSetting.GetComponent<Camera>().WorldToScreenPoint(transform.parent.position);
	    }
	    else {
		    origin = CameraManager.ActiveCamSetting.GetComponent<Camera>().WorldToScreenPoint(transform.position);
	    }

	    // Vector from the pivot on screen to the mouse; the change in its angle between samples is
	    // the turn.
	    Vector3 direction = (mousePosition - origin);

	    if (lastRotationVector == Vector3.zero)
		    lastRotationVector = direction;

	    // Vector3.Angle is unsigned (0..180), so the turn's direction comes from the cross product
	    // below.
	    float value = Vector3.Angle(lastRotationVector, direction);
	    float distanceToOrigin = Vector3.Magnitude(direction);

	    // Reacts only if the mouse is far enough from the pivot, the angle changed, and the change
	    // is below rotateTreshold; any other sample fades the sound.
	    if (distanceToOrigin > minActionDistance * Screen.height && value > 0 && value < rotateTreshold) {
		    // A positive z of the cross product means the mouse went counterclockwise around the
		    // pivot on screen. That gives a positive turn, which signInverter negates when
		    // xAxisDirection is Right.
		    Vector3 cross = Vector3.Cross(lastRotationVector, direction);
		    if (influenceParentObject) {
			    if (cross.z > 0)
				    value *= signInverter;
			    else
				    value = -value * signInverter;
			    CheckAndRunPossibleMovement(activeAxisVector * value);
		    }
		    else {
			    if (cross.z > 0)
				    value *= signInverter;
			    else
				    value = -value * signInverter;
			    CheckAndRunPossibleMovement(activeAxisVector * value);
		    }
	    } else {
		    NoSound();
	    }

	    // Wraps the total again, as CheckAndRunPossibleMovement does.
	    if(clampTo360) {
		    if(rotationMade > 360f) {
			    rotationMade -= 360f;
		    } else if(rotationMade < 0) {
			    rotationMade += 360f;
		    } 
	    }
	    // Updated on every sample, even ignored ones, so a refused jump becomes the new reference.
	    lastRotationVector = direction;
    }

    /// <summary>
    /// Ends a drag: fades the sound, clears the reference sample so the next drag starts fresh, and
    /// calls the subclass hook.
    /// </summary>
    public void ReportMouseUp() {
        NoSound();
        lastRotationVector = Vector3.zero;
        AfterMouseUp();
    }

    public virtual void AfterMouseUp() {
    }

    /// <summary>
    /// Overload for subclasses; nothing in this class calls it.
    /// </summary>
    public virtual void AfterMouseUp(bool action) {
    }

    [HideInInspector] public Vector3 startPosition = Vector3.zero;
    [HideInInspector] public Vector3 startRotation = Vector3.zero;
    /// <summary>
    /// A non-zero value replaces the current angles as the Screw base in Awake.
    /// </summary>
    public Vector3 overwriteRotation = Vector3.zero;

    /// <summary>
    /// Places the object at val along the axis from the base pose recorded in Awake; Rotate objects
    /// are left unchanged.
    /// </summary>
    public void SetValue(float val) {
        switch (objectType) {
            case objectKind.Move: {
                    if (influenceParentObject)
                        transform.parent.position += startPosition + activeAxisVector * val - transform.position;
                    else {
                        if (test2) {
                            transform.localPosition = startPosition + activeAxisVector * val;
		                    print(transform.localPosition);
                        } else {
                            transform.position = startPosition + activeAxisVector * val;
                        }
                    }
                    break;
                }
            case objectKind.Rotate:
                break;
            case objectKind.Screw: {
                    if (influenceParentObject) {
                        // Resets to the base, then turns val degrees in local space, so repeated
                        // calls don't add up.
                        transform.parent.localEulerAngles = startRotation;
                        transform.parent.Rotate(activeAxisVector, val);
                    } else {
                        transform.localEulerAngles = startRotation + activeAxisVector * val;
                    }
				    // Keeps rotationMade equal to the placed value, so the limit tests and the
				    // subclass read the new total.
				    rotationMade = val;
                    break;
                }
        }
    }

    [HideInInspector] public Vector3 originalPosition = Vector3.zero;
    /// <summary>
    /// Clears only the reference sample and leaves the pose unchanged.
    /// </summary>
    public void ResetObject() {
        lastRotationVector = Vector3.zero;
    }
}
