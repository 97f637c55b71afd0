/*
 * Runs one push interaction between a player and an object. StartAction records the required input
 * direction, the unit direction from the start waypoint to the target waypoint and the object's
 * PushObject settings, then places the prompt display and direction icon on screen. Each matching
 * Input call moves the object and the player together and then checks whether the player is close
 * enough to the target to end the click event. ReleaseMovement stops animation and sound when
 * input stops, while AbortInput also resets the game state and hides the prompt. The icon textures
 * follow the current control scheme, set on Awake and on ControlsGotChanged.
 */
using UnityEngine;

public class PushAction : MonoBehaviour 
{
	public GameObject display;
	public GameObject icon;
	/// <summary>
	/// Used in place of Inputs.Default when StartAction receives it.
	/// </summary>
	public ClickAction.Inputs defaultInput = ClickAction.Inputs.ButtonOne;
	/// <summary>
	/// Viewport point converted by Position3DToGUI to place the prompt; (0.5, 0.5) is the screen
	/// centre.
	/// </summary>
	public Vector3 defaultViewportPosition = new Vector3(0.5f, 0.5f, 0.0f);
	public TextureLibrary keyboardTextures;
	public TextureLibrary gamepadTextures;
	
	/// <summary>
	/// The direction that Input must match before anything moves.
	/// </summary>
	private ClickAction.Inputs activeInput;
	/// <summary>
	/// Set only from PushObject.speed, so it keeps the previous push's value if the moving object
	/// has no PushObject.
	/// </summary>
	private float theSpeed;
	private GameObject theMovingObject;
	private Vector3 direction;
	private float actionDistance;
	private Vector3 destination;
	/// <summary>
	/// True while a push is under way, so the looping sound starts only on the first matching input
	/// and ReleaseMovement acts only once.
	/// </summary>
	private bool moving = false;
	private bool releaseNeeded = false;
	private AudioClip moveClip;
	private string moveAnimation;
	/// <summary>
	/// Chosen by CheckOptions from the current control scheme.
	/// </summary>
	private TextureLibrary activeTextures;

	
	/// <summary>
	/// One arrow texture per direction, serialized so the keyboard and gamepad sets can be filled
	/// in the Inspector.
	/// </summary>
	[System.Serializable]
	public class TextureLibrary
	{
		public Texture2D leftDirection;
		public Texture2D rightDirection;
		public Texture2D upDirection;
		public Texture2D downDirection;
	}
	
	void Awake()
	{
		// Other code reaches this instance through Data.pushAction, and x = 1000 is the off-screen
		// position used to hide the prompt here and after each push.
		Data.pushAction = this;
		display.transform.position = new Vector3(1000,0,0);
		
		CheckOptions();
	}

	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
	
	
	
	public void StartAction(GameObject movingObject, ClickAction.Inputs input, GameObject startWP, GameObject targetWP, float distance)
	{
		if (input == ClickAction.Inputs.Default) input = defaultInput;
		
		activeInput = input;
		
		actionDistance = distance;
		
		theMovingObject = movingObject;
		
		destination = targetWP.transform.position;
		// A normalized step direction, e.g. start (0,0,0) and target (4,0,3) give (0.8, 0, 0.6),
		// so speed alone sets the distance per second.
		direction = Vector3.Normalize(targetWP.transform.position - startWP.transform.position);
		
		if(theMovingObject.GetComponent<PushObject>())
		{
			theSpeed = theMovingObject.GetComponent<PushObject>().speed;
			
			// An empty animation name clears moveAnimation to null rather than keeping a previous
			// value.
			if(theMovingObject.GetComponent<PushObject>().animationWhenPushed != string.Empty)	
			{
				moveAnimation = theMovingObject.GetComponent<PushObject>().animationWhenPushed;
			}
			else
			{
				moveAnimation = null;
			}
			if(theMovingObject.GetComponent<PushObject>().clipPlayedWhenPushed != null)
			{	
				moveClip = theMovingObject.GetComponent<PushObject>().clipPlayedWhenPushed;
			}
			else
			{
				moveClip = null;
			}
		}
		
		// Only the four direction inputs change the icon; any other input leaves the last texture
		// on it.
		switch(input)
		{
		case ClickAction.Inputs.Left:
			icon.GetComponent<Renderer>().material.mainTexture = activeTextures.leftDirection;
			break;
		case ClickAction.Inputs.Right:
			icon.GetComponent<Renderer>().material.mainTexture = activeTextures.rightDirection;
			break;
		case ClickAction.Inputs.Up:
			icon.GetComponent<Renderer>().material.mainTexture = activeTextures.upDirection;
			break;
		case ClickAction.Inputs.Down:
			icon.GetComponent<Renderer>().material.mainTexture = activeTextures.downDirection;
			break;
		}
		
		Vector3 convertedPosition = display.GetComponent<Position3DToGUI>().GetPosition(defaultViewportPosition);
		// The display sits 10 units and the icon 5 units along z from the converted point, so the
		// two never share a depth.
		display.transform.position = new Vector3(convertedPosition.x, convertedPosition.y, convertedPosition.z + 10.0f);	
		icon.transform.position = new Vector3(convertedPosition.x, convertedPosition.y, convertedPosition.z + 5.0f);	
	}
	
	/// <summary>
	/// Measures the player, not the pushed object, against the target; success needs a distance
	/// strictly below actionDistance, and it then stops movement and sound, ends the click event
	/// with true and hides the prompt.
	/// </summary>
	void CheckResult()
	{
		if(Vector3.Distance(Data.Player.transform.position, destination) < actionDistance)
		{
			moving = false;
			Data.Player.GetComponent<Animator>().SetFloat("Speed", 0);
			if(moveClip)
			{
				Data.SoundM.StopAtmo("_Push");
			}
			
			ScriptInterpreter.EndClickEvent(true);
			
			display.transform.position = new Vector3(1000,0,0);	
			icon.transform.position = new Vector3(1000,0,0);
		}
	}
	
	/// <summary>
	/// Left and Right test only horizontal, Up and Down only vertical, and a zero axis never
	/// matches. Each matching call moves by direction*speed*deltaTime, e.g. speed 2 at 0.02 s per
	/// frame is 0.04 units.
	/// </summary>
	public void Input(float horizontal, float vertical)
	{
		print("Input");

		bool rightDirection = false;
		
		if((activeInput == ClickAction.Inputs.Left && horizontal < 0) || (activeInput == ClickAction.Inputs.Right && horizontal > 0))
		{
			rightDirection = true;
		}
		else if((activeInput == ClickAction.Inputs.Down && vertical < 0) || (activeInput == ClickAction.Inputs.Up && vertical > 0))
		{
			rightDirection = true;
		}
		
		if(rightDirection)
		{
			theMovingObject.transform.Translate(direction*theSpeed*Time.deltaTime);
			
			// The player gets the same step as the object so the two keep their spacing during the
			// push.
			Data.Player.transform.Translate(direction*theSpeed*Time.deltaTime);
			Data.Player.GetComponent<Animator>().SetFloat("Speed", 0.5f);
			
			// The sound starts only when going from still to moving; its "_Push" key is the one
			// StopAtmo uses later.
			if(!moving)
			{
				if(moveClip)
				{
					Data.SoundM.Start2DAtmo("_Push", moveClip, 1);
				}
			}
			
			moving = true;
			
			// The finish check runs after this step's move, and Pushed still runs on the finishing
			// step.
			CheckResult();
			
			theMovingObject.GetComponent<PushObject>().Pushed();
		}
	}
	
	/// <summary>
	/// Stops animation and sound but leaves the prompt up and the click event open, so the push can
	/// resume.
	/// </summary>
	public void ReleaseMovement()
	{
		if(moving)
		{
			moving = false;
			Data.Player.GetComponent<Animator>().SetFloat("Speed", 0);
			if(moveClip)
			{
				Data.SoundM.StopAtmo("_Push");
			}
		}
	}
	
	/// <summary>
	/// Sets releaseNeeded only when the sign of strength matches an Up or Down input.
	/// </summary>
	public void InputVertical(float strength)
	{
		if((activeInput == ClickAction.Inputs.Up && strength > 0) || (activeInput == ClickAction.Inputs.Down && strength < 0))
		{
			releaseNeeded = true;
		}
	}
	
	/// <summary>
	/// Unlike CheckResult, does not end the click event; it returns the game to Normal state and
	/// switches the camera instead.
	/// </summary>
	public void AbortInput()
	{
		moving = false;
		Data.Player.GetComponent<Animator>().SetFloat("Speed", 0);
		if(moveClip)
		{
			Data.SoundM.StopAtmo("_Push");
		}
		
		Data.ChangeOverallGameState(Data.GameState.Normal);
		ScriptInterpreter.SwitchCam("player)");
		
		display.transform.position = new Vector3(1000,0,0);	
		icon.transform.position = new Vector3(1000,0,0);
	}
	
	public void ControlsGotChanged()
	{
		CheckOptions();
	}
	
	private void CheckOptions()
	{
		switch(Options.GameControl)
		{
		case Options.Controls.Keyboard:
				activeTextures = keyboardTextures;
				break;
		case Options.Controls.GamePad:
				activeTextures = gamepadTextures;
				break;
		}
	}
}
