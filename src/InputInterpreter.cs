/*
 * Turns keyboard and mouse, on-screen touch controls or a gamepad into one set of public per-frame
 * fields: stick axes, coarse direction enums and ButtonAction states that other code can read
 * without knowing the device. Awake assigns the instance to Data.inputInterpreter. Start caches
 * the touch control scripts and hides those controls. Each frame, Update first fills the axis
 * fields in one branch chosen by Options (keyboard, touch, else gamepad), then runs separate
 * per-button blocks that branch the same way. Later blocks can overwrite throttle, brake and
 * return states set by earlier ones, so block order matters. Two-finger swipes are tracked across
 * frames into touchGesture, and Reset clears many button states on demand.
 */
using UnityEngine;

[AddComponentMenu("Main/Input/Input Interpreter")]
public class InputInterpreter : MonoBehaviour {

	/// <summary>
	/// In touch mode its VirtualJoystick_v2 xDirection and yDirection become horizontal and
	/// vertical each frame.
	/// </summary>
	public GameObject virtualJoystick;
	private VirtualJoystick_v2 joystickScript;
	/// <summary>
	/// Second on-screen stick, read in touch mode into horizontal2 and vertical2.
	/// </summary>
	public GameObject virtualJoystick2;
	private VirtualJoystick_v2 joystickScript2;

	/// <summary>
	/// Made visible by ActivateClickButton and hidden by DeactivateClickButton and
	/// DeactivateSimulatedInput.
	/// </summary>
	public GameObject leftClickButton;
	private TouchButton leftButtonScript;

	/// <summary>
	/// In touch mode its TouchButton.clicked value is copied straight into rightButton.
	/// </summary>
	public GameObject rightClickButton;
	private TouchButton rightButtonScript;

	/// <summary>
	/// Per-frame button state: down on the frame the button goes down, press on later held frames,
	/// up on the release frame, nothing otherwise; the trailing numbers are the implicit int values
	/// in declaration order.
	/// </summary>
	public enum ButtonAction
	{
		nothing, 	//0
		down,		//1
		press, 		//2
		up			//3
	}

	/// <summary>
	/// Dominant direction of a stick, or nothing when it is centred.
	/// </summary>
	public enum Direction
	{
		nothing,	//0
		left,		//1
		right,		//2
		up,			//3
		down		//4
	}
	
	/// <summary>
	/// Update assigns only the four diagonals and nothing, in keyboard and gamepad modes.
	/// </summary>
	public enum DirectionSpecial
	{
		nothing,	//0
		leftUp,		//1
		rightUp,	//2
		rightDown,	//3
		leftDown,	//4
		left,		//5
		right,		//6
		up,			//7
		down		//8
	}
	
	/// <summary>
	/// Result of a two-finger swipe, set by CheckGestureMovement.
	/// </summary>
	public enum Gesture {

		None,
		DoubleLeft,
		DoubleRight,
		DoubleUp,
		DoubleDown
	}

	public Direction activeDirection;
	public DirectionSpecial activeDirectionSpec;
	/// <summary>
	/// Direction of the second stick, or of mouse movement in keyboard mode.
	/// </summary>
	public Direction activeDirection2;

	/// <summary>
	/// Written only in gamepad mode, from the "ObjectShift" button.
	/// </summary>
	public ButtonAction scrollUp2Button;
	public ButtonAction scrollDown2Button;

	public ButtonAction leftButton;
	public ButtonAction rightButton;
	public ButtonAction quickSaveButton;
	public ButtonAction quickLoadButton;

	public ButtonAction throttleButton;
	public ButtonAction brakeButton;
	
	public ButtonAction R1Button;
	public ButtonAction R2Button;

	public ButtonAction inventarButton;
	public ButtonAction loupeButton;

	public ButtonAction runButton;
	public ButtonAction sneakButton;
	public ButtonAction jumpButton;

	public ButtonAction escapeButton;
	public ButtonAction returnButton;
	public ButtonAction gameHelpButton;
	public ButtonAction flashlightButton;

	public ButtonAction playerChangeButtonLeft;
	public ButtonAction playerChangeButtonRight;

	public ButtonAction switchCamButtonGenerell;
	public ButtonAction switchCamButtonFree;
	public ButtonAction switchCamButtonFix;

	public ButtonAction switchControl;
	
	/// <summary>
	/// Set to -1, 0 or +1 each frame from the mouse wheel or the "Scroll" axis.
	/// </summary>
	public int Scroll;
	public float vertical;
	public float vertical2;
	public float horizontal;
	public float horizontal2;
	/// <summary>
	/// The Switch1 and Switch2 fields hold two pairings of the primary and secondary sticks; which
	/// source lands in which pairing differs between keyboard and gamepad mode (see the assignments
	/// at the end of each axis branch).
	/// </summary>
	public float horizontalSwitch1;
	public float verticalSwitch1;
	public float horizontal2Switch1;
	public float vertical2Switch1;
	public float horizontalSwitch2;
	public float verticalSwitch2;
	public float horizontal2Switch2;
	public float vertical2Switch2;
	/// <summary>
	/// Keyboard only: ±1 from WASD scaled by 10, so each is -10, 0 or +10.
	/// </summary>
	public float clickVertical;
	public float clickHorizontal;

	public Vector3 lastMousePosition;
	/// <summary>
	/// Mouse movement this frame, taken from Data.mouse.deltaPosition in keyboard mode.
	/// </summary>
	public float mouseX;
	public float mouseY;

	public Gesture touchGesture;
	/// <summary>
	/// True once the start position of a two-finger touch has been stored.
	/// </summary>
	public bool gestureTouched;
	/// <summary>
	/// Once a swipe fires, this stops further gesture checks until the touch count stops being two.
	/// </summary>
	public bool gestureActionTriggered;
	public Vector2 startTouchPosition;
	public Vector2 dynamicTouchPosition;
	/// <summary>
	/// Threshold for one component of the first touch's offset; Touch.position is in pixels, so
	/// this is a fraction of a pixel.
	/// </summary>
	public float gestureDistance = 0.3f;

	/// <summary>
	/// Unity runs every Awake before any Start, so other components can reach this instance through
	/// Data.inputInterpreter in their own Start.
	/// </summary>
	void Awake() //Globale Initialisierung
	{
		Data.inputInterpreter = this;
	}

	/// <summary>
	/// Component references are cached before the objects are hidden; any unassigned inspector
	/// reference throws here.
	/// </summary>
	void Start()
	{
		joystickScript = virtualJoystick.GetComponent<VirtualJoystick_v2>();
		joystickScript2 = virtualJoystick2.GetComponent<VirtualJoystick_v2>();

		leftButtonScript = leftClickButton.GetComponent<TouchButton>();
		rightButtonScript = rightClickButton.GetComponent<TouchButton>();

		virtualJoystick.SetActive (false);
		virtualJoystick2.SetActive (false);
		leftClickButton.SetActive (false);
		rightClickButton.SetActive (false);


		// Start is the only place in this class that writes this value.
		lastMousePosition = Input.mousePosition; //setzt die letzte Mausposition in die aktiven Mausposition
	}

	/// <summary>
	/// Shows both sticks only when touch control and DirectControl both hold; the touch branch of
	/// Update calls this every frame.
	/// </summary>
	public void ActivateSimulatedInput()
	{
		if ((Options.isTouchControl()) && (Options.DirectControl)) 
		{
			virtualJoystick.SetActive (true);
			virtualJoystick2.SetActive (true);
		}
	}

	/// <summary>
	/// Same condition as ActivateSimulatedInput, but shows only the left click button.
	/// </summary>
	public void ActivateClickButton()
	{
		if ((Options.isTouchControl()) && (Options.DirectControl)) 
		{
			leftClickButton.SetActive (true);
		}
	}

	public void DeactivateClickButton()
	{
		leftClickButton.SetActive (false);
	}

	/// <summary>
	/// Hides all four on-screen controls regardless of the current options.
	/// </summary>
	public void DeactivateSimulatedInput()
	{
		virtualJoystick.SetActive (false);
		virtualJoystick2.SetActive (false);
		leftClickButton.SetActive (false);
		rightClickButton.SetActive (false);
	}

	void Update() {
		
		// All axis outputs are cleared first so that released keys read zero; the key checks below
		// only ever overwrite them.
		if (Options.isKeyboardControl()) //bei Tastatursteuerung - aktive (heir gedrückte Taste) ist gleich Input
		{
			throttleButton = ButtonAction.nothing;
			
			virtualJoystick.SetActive (false);
			virtualJoystick2.SetActive (false);
			rightClickButton.SetActive (false);
			
			activeDirection = Direction.nothing;
			activeDirectionSpec = DirectionSpecial.nothing;

			brakeButton = ButtonAction.nothing;
			
			horizontal = 0.0f;
			vertical = 0.0f;
			horizontal2 = 0.0f;
			vertical2 = 0.0f;
			
			clickVertical = 0.0f;
			clickHorizontal = 0.0f;

			// Later checks win. With A and D both held, horizontal is 0.5 and the direction is
			// right. With W and D held, horizontal and vertical are both 0.5, activeDirection ends
			// as up and activeDirectionSpec as rightUp.
			if (Input.GetKey(KeyCode.A)){
				horizontal = -0.5f;
				clickHorizontal = -1.0f;
				activeDirection = Direction.left;
			}
			if (Input.GetKey(KeyCode.D)){
				horizontal = 0.5f;
				clickHorizontal = 1.0f;
				activeDirection = Direction.right;
			}
			if (Input.GetKey(KeyCode.W)){
				vertical = 0.5f;
				clickVertical = 1.0f;
				activeDirection = Direction.up;

				throttleButton = ButtonAction.down;
			}
			if (Input.GetKey(KeyCode.S)){
				vertical = -0.5f;
				clickVertical = -1.0f;
				activeDirection = Direction.down;

				brakeButton = ButtonAction.down;
			}
			// Exact float comparison works here because these fields hold only the literals 0.5,
			// -0.5 or 0 assigned just above.
			if (vertical == 0.5f && horizontal == 0.5f)
				activeDirectionSpec = DirectionSpecial.rightUp;
			if (vertical == -0.5f && horizontal == 0.5f)
				activeDirectionSpec = DirectionSpecial.rightDown;
			if (vertical == 0.5f && horizontal == -0.5f)
				activeDirectionSpec = DirectionSpecial.leftUp;
			if (vertical == -0.5f && horizontal == -0.5f)
				activeDirectionSpec = DirectionSpecial.leftDown;
			
		
			Vector3 mouseDelta = Data.mouse.deltaPosition;
			mouseX = mouseDelta.x;
			mouseY = mouseDelta.y;


			// Vertical checks come last, so they override horizontal ones. A delta of (3, -2)
			// gives right first and then up, because negative mouseY maps to up.
			activeDirection2 = Direction.nothing;
			if (mouseX > 0.0f)
			{
			activeDirection2 = Direction.right;
			}
			if (mouseX < 0.0f)
			{
				activeDirection2 = Direction.left;
			}
			if (mouseY < 0.0f)
			{
				activeDirection2 = Direction.up;
			}
			if (mouseY > 0.0f)
			{
				activeDirection2 = Direction.down;
			}

			// The delta is clamped to [-1, 1], so an x delta of 3 becomes 1.
			horizontal2 = Mathf.Clamp(mouseX, -1.0f, +1.0f);
			vertical2 = Mathf.Clamp(mouseY, -1.0f, +1.0f);

			clickVertical *= 10.0f;
			clickHorizontal *= 10.0f;


			// In keyboard mode, Switch1 puts the mouse on the primary pair and the keys on the
			// secondary pair; Switch2 is the reverse.
			horizontal2Switch1 = horizontalSwitch2 = horizontal;
			vertical2Switch1 = verticalSwitch2 = vertical;

			horizontalSwitch1 = horizontal2Switch2 = horizontal2;
			verticalSwitch1 = vertical2Switch2 = vertical2;
		} 

		else if (Options.isTouchControl()) 
		{
			// Re-shows the sticks every frame while touch mode is active. The keyboard and gamepad
			// branches hide them again each frame.
			ActivateSimulatedInput();
			activeDirection = Direction.nothing;
			//Joystick
			horizontal = joystickScript.xDirection;
			vertical = joystickScript.yDirection;

			horizontal2 = joystickScript2.xDirection;
			vertical2 = joystickScript2.yDirection;

			if (Input.touchCount > 0) 
			{
				// Horizontal wins ties. The stick (-0.6, 0.6) gives left, and (0, 0) falls through
				// to nothing. With no touches the value stays at the nothing set above.
				if (horizontal < 0.0f && Mathf.Abs (horizontal) >= Mathf.Abs (vertical)){
					activeDirection = Direction.left;
				}
				else if (horizontal > 0.0f && Mathf.Abs (horizontal) >= Mathf.Abs (vertical)){
					activeDirection = Direction.right;
				}
				else if (vertical > 0.0f && Mathf.Abs (horizontal) <= Mathf.Abs (vertical)) {
					activeDirection = Direction.up;
				}
				else if (vertical < 0.0f && Mathf.Abs (horizontal) <= Mathf.Abs (vertical)) {
					activeDirection = Direction.down;
				}
				else
				{
					activeDirection = Direction.nothing;
				}
			}

			// activeDirection2 is not cleared in this branch, so after all fingers lift it keeps
			// its last value.
			if (Input.touchCount > 0) 
			{
				//Joystick
				if (horizontal2 < 0.0f && Mathf.Abs (horizontal2) >= Mathf.Abs (vertical2)){
					activeDirection2 = Direction.left;
				}
				else if (horizontal2 > 0.0f && Mathf.Abs (horizontal2) >= Mathf.Abs (vertical2)){
					activeDirection2 = Direction.right;
				}
				else if (vertical2 > 0.0f && Mathf.Abs (horizontal2) <= Mathf.Abs (vertical2)) {
					activeDirection2 = Direction.up;
				}
				else if (vertical2 < 0.0f && Mathf.Abs (horizontal2) <= Mathf.Abs (vertical2)) {
					activeDirection2 = Direction.down;
				}
				else
				{
					activeDirection2 = Direction.nothing;
				}
			}


		}
		else //Gamepad
		{
			//Gamepad
			virtualJoystick.SetActive (false);
			// Only the first stick is hidden outside this line; the second stick and the right
			// click button are also hidden every gamepad frame.
			virtualJoystick2.SetActive (false);
			rightClickButton.SetActive (false);
			
			activeDirectionSpec = DirectionSpecial.nothing;
			activeDirection = Direction.nothing;
			
			// Dead zone of 0.2 with no rescaling. A reading of 0.15 becomes 0, while 0.3 is passed
			// through as 0.3.
			if (Mathf.Abs(Input.GetAxis("HorizontalGamePad"))>0.2)
				horizontal =  Input.GetAxis("HorizontalGamePad");
			else
				horizontal = 0.0f;
			
			if (Mathf.Abs(Input.GetAxis("VerticalGamePad"))>0.2)
				vertical = Input.GetAxis("VerticalGamePad");
			else
				vertical = 0.0f;
			
			if (Mathf.Abs(Input.GetAxis("Horizontal2"))>0.2)
				horizontal2 = Input.GetAxis("Horizontal2");
			else
				horizontal2 = 0.0f;
			
			if (Mathf.Abs(Input.GetAxis("Vertical2"))>0.2)
				vertical2 = Input.GetAxis("Vertical2");
			else
				vertical2 = 0.0f;
			
			// Same dominance rule as in touch mode. No else branch is needed because the field was
			// just reset to nothing.
			activeDirection = Direction.nothing;
			if (horizontal < 0.0f && Mathf.Abs (horizontal) >= Mathf.Abs (vertical)){
				activeDirection = Direction.left;
			}
			else if (horizontal > 0.0f && Mathf.Abs (horizontal) >= Mathf.Abs (vertical)){
				activeDirection = Direction.right;
			}
			else if (vertical > 0.0f && Mathf.Abs (horizontal) <= Mathf.Abs (vertical)) {
				activeDirection = Direction.up;
			}
			else if (vertical < 0.0f && Mathf.Abs (horizontal) <= Mathf.Abs (vertical)) {
				activeDirection = Direction.down;
			}
			
			activeDirection2 = Direction.nothing;
			if (horizontal2 < 0.0f && Mathf.Abs (horizontal2) >= Mathf.Abs (vertical2)){
				activeDirection2 = Direction.left;
			}
			else if (horizontal2 > 0.0f && Mathf.Abs (horizontal2) >= Mathf.Abs (vertical2)){
				activeDirection2 = Direction.right;
			}
			else if (vertical2 > 0.0f && Mathf.Abs (horizontal2) <= Mathf.Abs (vertical2)) {
				activeDirection2 = Direction.up;
			}
			else if (vertical2 < 0.0f && Mathf.Abs (horizontal2) <= Mathf.Abs (vertical2)) {
				activeDirection2 = Direction.down;
			}
			
			// A diagonal needs both axes at a magnitude of at least 0.5. (0.6, 0.4) gives right
			// with no diagonal, while (0.6, 0.5) gives rightUp.
			if (vertical >= 0.5f && horizontal >= 0.5f)
				activeDirectionSpec = DirectionSpecial.rightUp;
			if (vertical <= -0.5f && horizontal >= 0.5f)
				activeDirectionSpec = DirectionSpecial.rightDown;
			if (vertical >= 0.5f && horizontal <= -0.5f)
				activeDirectionSpec = DirectionSpecial.leftUp;
			if (vertical <= -0.5f && horizontal <= -0.5f)
				activeDirectionSpec = DirectionSpecial.leftDown;

			// In gamepad mode, Switch1 keeps the left stick as primary and Switch2 swaps the two
			// sticks.
			horizontalSwitch1 = horizontal2Switch2 = horizontal; 
			verticalSwitch1 = vertical2Switch2 = vertical; 
			horizontal2Switch1 = horizontalSwitch2 = horizontal2;
			vertical2Switch1 = verticalSwitch2 = vertical2;
		}

		inventarButton = ButtonAction.nothing;

		if (Options.isKeyboardControl())
		{
			// GetKeyDown is checked before GetKey because GetKey is also true on the down frame;
			// checking it first makes that frame read down instead of press.
			if (Input.GetKeyDown (KeyCode.E))
				inventarButton = ButtonAction.down;
			else if (Input.GetKey (KeyCode.E))
				inventarButton = ButtonAction.press;
			else if (Input.GetKeyUp (KeyCode.E))
				inventarButton = ButtonAction.up;
		}
		else if(Options.isTouchControl())
		{

		}
		else
		{
			// Same result reached by a nested test: a held button reads down only on its first
			// frame.
			if (Input.GetButton ("Inventar"))
			{
				if(!Input.GetButtonDown ("Inventar"))
					inventarButton = ButtonAction.press;
				else
					inventarButton = ButtonAction.down;
			}
			else if (Input.GetButtonUp ("Inventar"))
				inventarButton = ButtonAction.up;
		}
		
		if (Options.isKeyboardControl())
		{
		}
		else if(Options.isTouchControl())
		{
		
		}
		else
		{
			scrollUp2Button = ButtonAction.nothing;

			if (Input.GetButtonDown ("ObjectShift"))
				scrollUp2Button = ButtonAction.down;
			else if (Input.GetButton ("ObjectShift"))
				scrollUp2Button = ButtonAction.press;
			else if (Input.GetButtonUp ("ObjectShift"))
				scrollUp2Button = ButtonAction.up;
		}

		if (Options.isKeyboardControl())
		{
			switchCamButtonGenerell = ButtonAction.nothing;
			switchCamButtonFree = ButtonAction.nothing;
			switchCamButtonFix = ButtonAction.nothing;
			
			if (Input.GetKeyDown (KeyCode.Alpha1))
				switchCamButtonFree = ButtonAction.down;
			else if (Input.GetKey (KeyCode.Alpha1))
				switchCamButtonFree = ButtonAction.press;
			else if (Input.GetKeyUp (KeyCode.Alpha1))
				switchCamButtonFree = ButtonAction.up;
			
			if (Input.GetKeyDown (KeyCode.Alpha2))
				switchCamButtonFix = ButtonAction.down;
			else if (Input.GetKey (KeyCode.Alpha2))
				switchCamButtonFix = ButtonAction.press;
			else if (Input.GetKeyUp (KeyCode.Alpha2))
				switchCamButtonFix = ButtonAction.up;
		}
		else if(Options.isTouchControl())
		{
		}
		else
		{
			// The state steps from the field's own previous-frame value instead of GetButtonDown.
			// Held after nothing it becomes down, and on the next held frame press. The keyboard
			// branch clears it each frame.
			if (Input.GetButton ("SwitchCam"))
			{
				if(switchCamButtonGenerell == ButtonAction.down)
					switchCamButtonGenerell = ButtonAction.press;
				if(switchCamButtonGenerell == ButtonAction.nothing)
					switchCamButtonGenerell = ButtonAction.down;
			}
			else if (Input.GetButtonUp ("SwitchCam"))
				switchCamButtonGenerell = ButtonAction.up;
			else
				switchCamButtonGenerell = ButtonAction.nothing;
		}

		// Only the keyboard F4 key can set this; the other modes leave it at nothing.
		quickSaveButton = ButtonAction.nothing;
		
		if (Options.isKeyboardControl())
		{
			if (Input.GetKeyDown (KeyCode.F4))
				quickSaveButton = ButtonAction.down;
			else if (Input.GetKey (KeyCode.F4))
				quickSaveButton = ButtonAction.press;
			else if (Input.GetKeyUp (KeyCode.F4))
				quickSaveButton = ButtonAction.up;
		}
		else if(Options.isTouchControl())
		{
			quickSaveButton = ButtonAction.nothing;
		}
		else
		{
			quickSaveButton = ButtonAction.nothing;
		}

		quickLoadButton = ButtonAction.nothing;
		
		if (Options.isKeyboardControl())
		{
			if (Input.GetKeyDown (KeyCode.F9))
				quickLoadButton = ButtonAction.down;
			else if (Input.GetKey (KeyCode.F9))
				quickLoadButton = ButtonAction.press;
			else if (Input.GetKeyUp (KeyCode.F9))
				quickLoadButton = ButtonAction.up;
		}
		else if(Options.isTouchControl())
		{
			quickLoadButton = ButtonAction.nothing;
		}
		else
		{
			quickLoadButton = ButtonAction.nothing;
		}

		// Read from the "Flashlight" input button in every control mode.
		flashlightButton = ButtonAction.nothing;

		if (Input.GetButtonDown ("Flashlight"))
			flashlightButton = ButtonAction.down;
		else if (Input.GetButton ("Flashlight"))
			flashlightButton = ButtonAction.press;
		else if (Input.GetButtonUp ("Flashlight"))
			flashlightButton = ButtonAction.up;

		if (Options.isTouchControl())
		{
			leftButton = ButtonAction.nothing;

			// A first touch in its Began phase counts as a left click down; otherwise the mouse's
			// left button decides.
			if(Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)
				leftButton = ButtonAction.down;

			else if (Input.GetMouseButtonDown (0))
				leftButton = ButtonAction.down;
			
			else if (Input.GetMouseButton (0))
				leftButton = ButtonAction.press;
			
			else if (Input.GetMouseButtonUp (0))
				leftButton = ButtonAction.up;

			// Touch mode reports the throttle as held on every frame.
			throttleButton = ButtonAction.down;
		}
		else
		{
			switchControl = ButtonAction.nothing;
			
			leftButton = ButtonAction.nothing;

			// Mouse checks come first in this chain, so any left mouse activity hides the "Action"
			// button for that frame.
			if(Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)
				leftButton = ButtonAction.down;

			else if (Input.GetMouseButtonDown (0))
				leftButton = ButtonAction.down;

			else if (Input.GetMouseButton (0))
				leftButton = ButtonAction.press;

			else if (Input.GetMouseButtonUp (0)) 
			{
				// With the GamePad setting, releasing the mouse reports switchControl up instead
				// of leftButton up.
				if(Options.GameControl == Options.Controls.GamePad)
					switchControl = ButtonAction.up;
				else
					leftButton = ButtonAction.up;
			}

			else if (Input.GetButtonDown ("Action"))
			{
				// The "Action" button drives leftButton, throttleButton and returnButton together.
				leftButton = ButtonAction.down;
				throttleButton = ButtonAction.down;
				returnButton = ButtonAction.down;
			}
			else if (Input.GetButton ("Action"))
			{
				leftButton = ButtonAction.press;
				throttleButton = ButtonAction.press;
				returnButton = ButtonAction.press;
			}
			else if (Input.GetButtonUp ("Action")) 
			{
				// With the Keyboard setting, releasing "Action" yields only switchControl up.
				if (Options.GameControl == Options.Controls.Keyboard)
				{
					switchControl = ButtonAction.up;
				}
				else
				{ 
					leftButton = ButtonAction.up;
					returnButton = ButtonAction.up;
					throttleButton = ButtonAction.up;
				}
			}


			else
			{
				leftButton = ButtonAction.nothing;
				returnButton = ButtonAction.nothing;

				// The throttle is cleared only in gamepad mode, so in keyboard mode the down value
				// set by W earlier in this frame survives.
				if(Options.isGamepadControl())
					throttleButton = ButtonAction.nothing;
			}
		}

		rightButton = ButtonAction.nothing;
		if (Options.isKeyboardControl())
		{
			if (Input.GetMouseButton (1)) 
			{
				if(!Input.GetMouseButtonDown (1))
					rightButton = ButtonAction.press;
				else
				{
					// On the right mouse button's down frame this clears the brake that S set
					// earlier in the same Update.
					rightButton = ButtonAction.down;
					brakeButton = ButtonAction.nothing;
				}
			}
			else if (Input.GetMouseButtonUp (1)) 
			{
				rightButton = ButtonAction.up;
			}
		}
		else if(Options.isTouchControl())
		{
			rightButton = rightButtonScript.clicked;
			// Touch mode reports the brake as down on every frame.
			brakeButton = ButtonAction.down;
		}
		else
		{
			brakeButton = ButtonAction.nothing;

			// The "Look" button drives rightButton and brakeButton together.
			if (Input.GetButton ("Look")) 
			{
				if(!Input.GetButtonDown ("Look"))
				{
					rightButton = ButtonAction.press;
					brakeButton = ButtonAction.press;
				}
				else
				{
					rightButton = ButtonAction.down;
					brakeButton = ButtonAction.down;
				}
			}
			else if (Input.GetButtonUp ("Look")) 
			{
				rightButton = ButtonAction.up;
				brakeButton = ButtonAction.up;
			}
		}


		if (Options.isKeyboardControl()) 
		{
			// Runs after the "Action" chain, so in keyboard mode the Return key alone decides
			// returnButton.
			returnButton = ButtonAction.nothing;

			if (Input.GetKeyDown (KeyCode.Return))
				returnButton = ButtonAction.down;
			else if (Input.GetKey (KeyCode.Return))
				returnButton = ButtonAction.press;
			else if (Input.GetKeyUp (KeyCode.Return))
				returnButton = ButtonAction.up;
		}

		if (Options.isKeyboardControl()) 
		{
			escapeButton = ButtonAction.nothing;
			
			if (Input.GetKeyDown (KeyCode.Escape))
				escapeButton = ButtonAction.down;
			else if (Input.GetKey (KeyCode.Escape))
				escapeButton = ButtonAction.press;
			else if (Input.GetKeyUp (KeyCode.Escape))
				escapeButton = ButtonAction.up;
		}
		else if(Options.isTouchControl())
		{
		
		}
		else
		{
			// Same previous-frame stepping as the SwitchCam handling: nothing, then down, then
			// press while held.
			if (Input.GetButton ("Escape"))
			{
				if (escapeButton == ButtonAction.down) 
					escapeButton = ButtonAction.press;
				if (escapeButton == ButtonAction.nothing) 
					escapeButton = ButtonAction.down;
			}
			else if (Input.GetButtonUp ("Escape"))
				escapeButton = ButtonAction.up;
			else
				escapeButton = ButtonAction.nothing;
		}


		jumpButton = ButtonAction.nothing;
		
		if (Options.isKeyboardControl())
		{
			// Space also drives loupeButton in the next block, so in keyboard mode both change
			// together.
			if (Input.GetKey (KeyCode.Space))
			{
				if(!Input.GetKeyDown (KeyCode.Space))
					jumpButton = ButtonAction.press;
				else
					jumpButton = ButtonAction.down;
			}
			else if (Input.GetKeyUp (KeyCode.Space))
				jumpButton = ButtonAction.up;
		}

		loupeButton = ButtonAction.nothing;
		
		if (Options.isKeyboardControl())
		{
			if (Input.GetKey (KeyCode.Space))
			{
				if(!Input.GetKeyDown (KeyCode.Space))
					loupeButton = ButtonAction.press;
				else
					loupeButton = ButtonAction.down;
			}
			else if (Input.GetKeyUp (KeyCode.Space))
				loupeButton = ButtonAction.up;
		}
		else if(Options.isTouchControl())
		{
			
		}
		else
		{
			if (Input.GetButton ("Highlight"))
			{
				if(!Input.GetButtonDown ("Highlight"))
					loupeButton = ButtonAction.press;
				else
					loupeButton = ButtonAction.down;
			}
			else if (Input.GetButtonUp ("Highlight"))
				loupeButton = ButtonAction.up;
		}

		if (Options.isKeyboardControl())
		{
			gameHelpButton = ButtonAction.nothing;
			
			// Down is checked before up and hold, so a press's first frame reads down.
			if (Input.GetKeyDown (KeyCode.F1))
				gameHelpButton = ButtonAction.down;
			else if (Input.GetKeyUp (KeyCode.F1))
				gameHelpButton = ButtonAction.up;
			else if (Input.GetKey (KeyCode.F1))
				gameHelpButton = ButtonAction.press;
		}
		else if(Options.isTouchControl())
		{

		}
		else
		{
			if (Input.GetButton ("GameHelp"))
			{
				if (!Input.GetButtonDown ("GameHelp"))
					gameHelpButton = ButtonAction.press;
				else
					gameHelpButton = ButtonAction.down;
				
			}
			else if (Input.GetButtonUp ("GameHelp")) 
			{
				print ("GAME HELP!!!!!!!");
				gameHelpButton = ButtonAction.up;
			}
			else
				gameHelpButton = ButtonAction.nothing;
		}


		runButton = ButtonAction.nothing;
		if (Options.isKeyboardControl())
		{
			if (Input.GetKey (KeyCode.LeftShift))
			{
				if(!Input.GetKeyDown (KeyCode.LeftShift))
					runButton = ButtonAction.press;
				else
					runButton = ButtonAction.down;
			}
			else if (Input.GetKeyUp (KeyCode.LeftShift))
				runButton = ButtonAction.up;
		}
		else if(Options.isTouchControl())
		{
		}
		else
		{
			// On a gamepad, runButton follows the "Walk" button.
			if (Input.GetButton ("Walk"))
			{
				if(!Input.GetButtonDown ("Walk"))
					runButton = ButtonAction.press;
				else
					runButton = ButtonAction.down;
			}
			else if (Input.GetButtonUp ("Walk"))
				runButton = ButtonAction.up;
		}


		sneakButton = ButtonAction.nothing;
		if (Options.isKeyboardControl())
		{
			if (Input.GetKeyDown (KeyCode.LeftControl))
				sneakButton = ButtonAction.down;
			else if (Input.GetKey (KeyCode.LeftControl))
				sneakButton = ButtonAction.press;
			else if (Input.GetKeyUp (KeyCode.LeftControl))
				sneakButton = ButtonAction.up;
		}
		else if(Options.isTouchControl())
		{
			
		}
		else
		{
			if (Input.GetButtonDown ("Sneak"))
				sneakButton = ButtonAction.down;
			else if (Input.GetButton ("Sneak"))
				sneakButton = ButtonAction.press;
			else if (Input.GetButtonUp ("Sneak"))
				sneakButton = ButtonAction.up;
		}


		R2Button = ButtonAction.nothing;
		R1Button = ButtonAction.nothing;
		Scroll   = 0;

		if (Options.isKeyboardControl())
		{
			// Negative wheel input gives R1 up and Scroll -1. Up serves as a one-frame pulse
			// because both fields were cleared above.
			if (Input.GetAxisRaw("Mouse ScrollWheel") < 0.0f)
			{
				R1Button = ButtonAction.up;
				R2Button = ButtonAction.nothing;
				Scroll   = -1;
			}
			else if (Input.GetAxisRaw("Mouse ScrollWheel") > 0.0f)
			{
				R1Button = ButtonAction.nothing;
				R2Button = ButtonAction.up;
				Scroll   = 1;
			}
		}
		else if(Options.isTouchControl())
		{
		}
		else
		{

			// Here a negative "Scroll" axis gives R1 up with Scroll +1, and a positive one gives
			// R2 up with Scroll -1.
			if(Input.GetAxisRaw("Scroll") < 0.0f)
			{
				R1Button = ButtonAction.up;
				R2Button = ButtonAction.nothing;
				Scroll   = 1;
			}
			else if(Input.GetAxisRaw("Scroll") > 0.0f)
			{
				R1Button = ButtonAction.nothing;
				R2Button = ButtonAction.up;
				Scroll   = -1;
			}			
		}



		// Tab is used when DirectControl is off, and the "Players" button when it is on, whatever
		// the device.
		if (!Options.DirectControl)
		{
			playerChangeButtonLeft = ButtonAction.nothing;
			
			if (Input.GetKeyDown (KeyCode.Tab))
				playerChangeButtonLeft = ButtonAction.down;
			else if (Input.GetKey (KeyCode.Tab))
				playerChangeButtonLeft = ButtonAction.press;
			else if (Input.GetKeyUp (KeyCode.Tab))
				playerChangeButtonLeft = ButtonAction.up;
		}
		else
		{
			playerChangeButtonLeft = ButtonAction.nothing;

			if (Input.GetButtonDown ("Players"))
				playerChangeButtonLeft = ButtonAction.down;
			else if (Input.GetButton ("Players"))
				playerChangeButtonLeft = ButtonAction.press;
			else if (Input.GetButtonUp ("Players"))
				playerChangeButtonLeft = ButtonAction.up;
		}


		// Needs exactly two touches. The first such frame stores touch 0's position; later frames
		// compare against it until a swipe fires.
		if (Input.touchCount == 2 && !gestureActionTriggered) 
		{
			if (!gestureTouched) 
			{
				startTouchPosition = Input.touches[0].position;
				gestureTouched = true;
			} 
			else 
			{
				dynamicTouchPosition = Input.touches[0].position;
				CheckGestureMovement();
			}
		}
		else
		{
			// Any frame without exactly two touches ends the gesture and clears touchGesture, so a
			// fired gesture stays visible only while both fingers remain.
			gestureTouched = false;
			gestureActionTriggered = false;
			touchGesture = Gesture.None;
		}
	}
				
	//Swipevektor-überprüfung
	void CheckGestureMovement()
	{
		// X is tested before y, so a diagonal swipe counts as horizontal. With the threshold 0.3,
		// the offset (-5, 8) gives DoubleLeft. With no component past the threshold nothing
		// changes, and checking resumes next frame.
		Vector2 swipe = dynamicTouchPosition - startTouchPosition;
		
		if (swipe.x < -gestureDistance){
			touchGesture = Gesture.DoubleLeft;
			gestureActionTriggered = true;
		}
		else if (swipe.x > gestureDistance) {
			touchGesture = Gesture.DoubleRight;
			gestureActionTriggered = true;
		}
		else if (swipe.y < -gestureDistance) {
			touchGesture = Gesture.DoubleDown;
			gestureActionTriggered = true;
		}
		else if (swipe.y > gestureDistance) {
			touchGesture = Gesture.DoubleUp;
			gestureActionTriggered = true;
		}
		
	}

	void LateUpdate()
	{
	}

	/// <summary>
	/// Clears these button states at once; Update recomputes them on the next frame.
	/// </summary>
	public void Reset()
	{
		leftButton = ButtonAction.nothing;
		rightButton = ButtonAction.nothing;
		throttleButton = ButtonAction.nothing;
		brakeButton = ButtonAction.nothing;
		
		R1Button = ButtonAction.nothing;
		R2Button = ButtonAction.nothing;
		
		inventarButton = ButtonAction.nothing;
		loupeButton = ButtonAction.nothing;
		sneakButton = ButtonAction.nothing;
		runButton = ButtonAction.nothing;
		jumpButton = ButtonAction.nothing;
		gameHelpButton = ButtonAction.nothing;
		scrollDown2Button = ButtonAction.nothing;
		playerChangeButtonLeft = ButtonAction.nothing;
	}

}
