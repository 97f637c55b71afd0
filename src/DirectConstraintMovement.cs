/*
 * Moves a character through a constrained area by parenting it to a dummy transform and moving
 * that dummy. Movement comes from axis input, a held action button, or a clicked target point.
 * StartGame attaches the player or a given object under the dummy and enables per-frame handling;
 * CloseHard detaches it again. The bounds of the stop colliders block moves, and each direction
 * can be enabled on its own. Update approaches a clicked target one step per frame until no step
 * brings it closer. A shared audioPlays flag starts the looping move sound once and stops it when
 * movement halts.
 */
using UnityEngine;
using UnityEngine.UI;

public class DirectConstraintMovement : MiniGame
{
    public enum ButtonAction
    {
        Left, Right, Up, Down
    };

    public enum MoveableObject
    {
        Player, Object
    };

    /// <summary>
    /// StartGame sets this and CloseHard clears it; Update does nothing while it is false.
    /// </summary>
    private bool isActive;

    public MoveableObject moveableObject;
    public GameObject _object;

    public GameObject dummy;

    public GameObject tester;
    /// <summary>
    /// Holds Data.Player or _object, chosen in StartGame; it moves only because it is a child of
    /// dummy.
    /// </summary>
    private GameObject character;

    public bool inputLeft;
	public bool inputRight;
	public bool inputUp;
	public bool inputDown;
    /// <summary>
    /// When set, a held action button moves the character in buttonAction's direction every frame.
    /// </summary>
    public bool inputActionButton;

    public ButtonAction buttonAction;
    private bool actionButtonPressed;


    public bool enableAnimation;
    private Animator charAnimator;
    public string animationNameInitial;
    public int animationValueInitial;
    private int animationValueBefore;

    public string animationNameHorizontal;
    public string animationNameVertical;

    /// <summary>
    /// Serves as the axis value for button moves and as the step factor for click-to-move.
    /// </summary>
    public float buttonStrength = 1;
    public Vector3 horizontalMovementVector = new Vector3(1, 0, 0);
    public Vector3 verticalMovementVector = new Vector3(0, 1, 0);
    public float speed = 1;
    public float animationFactor = 1;
    public Vector3 characterRotation = new Vector3(0, 0, 0);

    /// <summary>
    /// Each entry must carry a Collider, whose world bounds define blocked space for CheckCollider.
    /// </summary>
    public GameObject[] stopCollider;

	private Vector3 startPosition;
    
    public LayerMask clickLayer;

    //--------Sound------------
    public AudioClip moveSound;
    public float moveSoundVolume = 1;
    /// <summary>
    /// True while the looping move sound keyed by this object's name is running, so the sound is
    /// started only once.
    /// </summary>
    public bool audioPlays;
    // Use this for initialization
    public override void Start()
    {
		startPosition = dummy.transform.position;
    }

    // Update is called once per frame
    public override void Update()
    {
        if (isActive)
        {
            // Applied again on every active frame; the character must have a CharacterBehavior.
            character.GetComponent<CharacterBehavior>().setExtraCollider(true);
            // Button input overrides click-to-move: it moves like an axis value of ±buttonStrength
            // and drops any pending target.
            if (actionButtonPressed && inputActionButton)
            {
                switch (buttonAction)
                {
                    case ButtonAction.Left:
                        HorizontalInput(-buttonStrength);
                        break;
                    case ButtonAction.Right:
                        HorizontalInput(buttonStrength);
                        break;
                    case ButtonAction.Up:
                        VerticalInput(buttonStrength);
                        break;
                    case ButtonAction.Down:
                        VerticalInput(-buttonStrength);
                        break;
                }
                pointInput = false;
            }
            if (pointInput)
            {
				// Example: with vector (1,0,0), speed and buttonStrength 1 and a 0.02 s frame,
				// each try is a 0.02 step on x.
				Vector3 horizontalMovement = horizontalMovementVector * buttonStrength * speed * Time.deltaTime;
                // A step is taken only if it shrinks the distance to the target. With the dummy at
                // x 0.99 and the target at 1.0, the forward step gives 1.01 and the backward step
                // 0.97, neither is closer than 0.01, so movement ends below.
                float distance = Vector3.Distance(dummy.transform.position, pointOfPointInput);
                Vector3 newPosition = dummy.transform.position + horizontalMovement;
                bool moved = false;
                if (!CheckCollider(newPosition))
                {
                    print("Distanz: " + distance);
                    print("DistanzRight: " + Vector3.Distance(newPosition, pointOfPointInput));
                    if (Vector3.Distance(newPosition, pointOfPointInput) < distance)
                    {
                        print("1");
                        print("OldPosition: " + dummy.transform.position);
                        dummy.transform.position = newPosition;
                        // The forward step passes −buttonStrength to the animator and the backward
                        // step passes +buttonStrength.
                        SetAnimation(animationNameHorizontal, -buttonStrength);
                        if (!audioPlays)
                        {
                            audioPlays = true;
                            Data.SoundM.Start2DAtmo(gameObject.name, moveSound, moveSoundVolume);
                        }
                        moved = true;
                        print("NewPosition: " + dummy.transform.position);
                    }
                }

				newPosition = dummy.transform.position - horizontalMovement ;
                print("DistanzLeft: " + Vector3.Distance(newPosition, pointOfPointInput));
                if (!CheckCollider(newPosition))
                {
                    // The backward direction is tried only when the forward one did not move this
                    // frame.
                    if (!moved)
                    {
                        if (Vector3.Distance(newPosition, pointOfPointInput) < distance)
                        {
                            print("2");
                            print("OldPosition: " + dummy.transform.position);
                            dummy.transform.position = newPosition;
                            SetAnimation(animationNameHorizontal, buttonStrength);
                            if (!audioPlays)
                            {
                                audioPlays = true;
                                Data.SoundM.Start2DAtmo(gameObject.name, moveSound, moveSoundVolume);
                            }
                            moved = true;
                            print("NewPosition: " + dummy.transform.position);
                        }
                    }
                }
                // If neither direction gets closer, the target counts as reached or blocked and
                // point input ends.
                if (!moved)
                {
                    SetAnimation(animationNameHorizontal, 0);
                    pointInput = false;
                }
            }
        }
    }

    public override void StartGame()
    {
        // Order matters: the character must be chosen before its Animator is read and before it is
        // parented to the dummy.
        Data.objectSelectionScript.BlockSelection();
        CheckOptions();
        pointInput = false;
        isActive = true;
				if (moveableObject == MoveableObject.Player) {
					character = Data.Player;
				} else {
					character = _object;
				}
        // enableAnimation requires the character to carry an Animator; otherwise charAnimator is
        // never assigned.
        if (character.GetComponent<Animator>())
        {
            charAnimator = character.GetComponent<Animator>();
        }
        if (enableAnimation)
        {
            charAnimator.SetBool(animationNameInitial, true);
        }

        // With the character at zero local offset under dummy, every later dummy move carries the
        // character along.
        character.transform.parent = dummy.transform;
				character.transform.localPosition = Vector3.zero;
        character.transform.localEulerAngles = characterRotation;

        // The object name must parse as an integer.
        ScriptInterpreter.SetAction(int.Parse(gameObject.name), 13);
    }

    /// <summary>
    /// Only records whether the button is held; Update acts on it each frame.
    /// </summary>
    public override void ActionInput(bool down)
    {
        if (down)
        {
            actionButtonPressed = true;
        }
        else
        {
            actionButtonPressed = false;
        }
    }

    public override void AbortInput()
    {
    }

	public override void AbortInput (bool switchGameState)
	{
	}

	public override void CloseHard(bool switchGameState)
	{
        isActive = false;
        // Detaching leaves the character where the dummy last placed it.
        character.transform.parent = null;
        if (audioPlays)
        {
            audioPlays = false;
            Data.SoundM.StopAtmo(gameObject.name);
        }
        if (enableAnimation)
        {
            pointInput = false;
            SetAnimation(animationNameHorizontal, 0);
			SetAnimation (animationNameVertical, 0);
        }
        CheckOptions();
	}

    public void MenuInput(int componentIndex)
    {

    }

	public override void Action2Input ()
	{
		
		
	}

	public override void HorizontalInput(float horizontal)
    {
        // Movement happens only for a sign whose direction is enabled; zero or a disabled sign
        // goes to the stop branch.
        if ((horizontal < 0 && inputLeft) || (horizontal > 0 && inputRight))
        {
			print ("Hor: " + horizontal);
			Vector3 horizontalMovement = horizontalMovementVector * horizontal * speed * Time.deltaTime;
			print (horizontalMovement);
			// The blocking test looks ten steps ahead of the dummy while the move itself is one
			// step; VerticalInput checks only one step ahead.
			if (!CheckCollider(dummy.transform.position +(horizontalMovement * 10)))
            {
                print("Free To Move");
                // Any successful axis move cancels a pending click target.
                dummy.transform.Translate(horizontalMovement);
                SetAnimation(animationNameHorizontal, horizontal);
                if (!audioPlays)
                {
                    audioPlays = true;
                    Data.SoundM.Start2DAtmo(gameObject.name, moveSound, moveSoundVolume);
                }
                pointInput = false;
            }
            else
            {
                // The move sound keeps playing while a click target is still being approached.
                if (audioPlays && !pointInput)
                {
                    audioPlays = false;
                    Data.SoundM.StopAtmo(gameObject.name);
                }
                print("Stop");
                SetAnimation(animationNameHorizontal, 0);
            }
        }
        else
        {
            // Idle or disabled input resets the animation only when this axis has a direction
            // enabled at all.
            if (inputLeft || inputRight)
            {
                if (audioPlays && !pointInput)
                {
                    audioPlays = false;
                    Data.SoundM.StopAtmo(gameObject.name);
                }
                SetAnimation(animationNameHorizontal, 0);
            }
        }
	}

	public override void VerticalInput(float vertical)
    {

        if ((vertical < 0 && inputDown) || (vertical > 0 && inputUp))
        {
			// Follows the same rules as HorizontalInput, using the up and down flags and the
			// vertical vector.
			Vector3 verticalMovement = verticalMovementVector * vertical * speed * Time.deltaTime;
			if (!CheckCollider (dummy.transform.position + verticalMovement))
            {
                dummy.transform.Translate(verticalMovement);
                SetAnimation(animationNameVertical, vertical);                
                if (!audioPlays)
                {
                    audioPlays = true;
                    Data.SoundM.Start2DAtmo(gameObject.name, moveSound, moveSoundVolume);
                }
                pointInput = false;
            }
            else
            {
                if (audioPlays && !pointInput)
                {
                    audioPlays = false;
                    Data.SoundM.StopAtmo(gameObject.name);
                }
                SetAnimation(animationNameVertical, 0);
            }
        }
        else
        {
            if (inputDown || inputUp)
            {
                if (audioPlays && !pointInput)
                {
                    audioPlays = false;
                    Data.SoundM.StopAtmo(gameObject.name);
                }
                SetAnimation(animationNameVertical, 0);
            }
        }
    }

	/// <summary>
	/// Set by a PointInput hit; cleared by axis or button moves, by StartGame, or when Update can
	/// get no closer.
	/// </summary>
	private bool pointInput;
	/// <summary>
	/// The y value is replaced by the dummy's y, so height differences add nothing to the distance.
	/// </summary>
	private Vector3 pointOfPointInput;

    public override void PointInput(Vector3 point, bool down)
    {
        print("INPUT");
        RaycastHit hit = new RaycastHit();
        print(Data.mouse.cursorPositionRelative);

        // point is a viewport coordinate from 0 to 1. Only colliders on clickLayer within 100000
        // units count, and a miss keeps any previous target.
        if (Physics.Raycast(CameraManager.ActiveCamSetting.GetComponent<Camera>().ViewportPointToRay(point), out hit, 100000, clickLayer))
        {
            print("HIT " + hit.collider.gameObject.name);
           pointOfPointInput = new Vector3(hit.point.x, dummy.transform.position.y, hit.point.z);
            pointInput = true;
        }
    }
    
    public bool CheckCollider(Vector3 point)
    {
        // Returns true when point lies inside the axis-aligned world bounds of any stop collider;
        // an empty array blocks nothing.
        if (stopCollider.Length > 0)
        {
            for (int i = 0; i < stopCollider.Length; i++)
            {
                if (stopCollider[i].GetComponent<Collider>().bounds.Contains(point))
                {
                    return true;
                }
            }
        }
        return false;
    }

	public override void Horizontal2Input (float horizontal)
	{
		
	}

	public override void Vertical2Input (float vertical)
	{
		
	}

    public void SetObject(int index)
    {
    }

    public void SelectObject(int index)
    {
    }

    public void SetAnimation(string valueName, float value)
    {
        // Does nothing when animation is disabled; otherwise the value is scaled, so an
        // animationFactor of 0.5 with input 1 writes 0.5.
        if (enableAnimation)
        {
            charAnimator.SetFloat(valueName, value * animationFactor);
        }
    }

    public void CheckObjects()
    {        
    }

    public void CheckOptions()
    {
        // Gamepad control switches the virtual mouse to the infinite invisible mode; otherwise it
        // uses the normal mode.
        if (Options.isGamepadControl())
        {
            Data.mouse.mouseModus = VirtualMouse.MouseModus.InfiniteInvisible;
        }
        else
        {
            Data.mouse.mouseModus = VirtualMouse.MouseModus.Normal;
        }
    }

	public override void OptionsGotChanged(){
		CheckOptions ();
	}

    public void setDisplays(bool active)
    {
    }
}
