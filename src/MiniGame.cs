/*
 * Base class for mini-games. It declares lifecycle hooks and separate handlers for action, abort,
 * two axis pairs and pointer input, which every subclass must implement. It also holds shared
 * flags and a default virtual-mouse mode.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class MiniGame : MonoBehaviour {

    public bool closeable;
    /// <summary>
    /// Unity's Start and Update are abstract here, so every subclass must override them.
    /// </summary>
    public abstract void Start();
    public abstract void Update();
    public abstract void StartGame();

    public VirtualMouse.MouseModus mouseModus = VirtualMouse.MouseModus.Cross;


    public abstract void ActionInput(bool down);

    public abstract void Action2Input();

    public abstract void AbortInput();

	public abstract void AbortInput(bool switchGameState);

	public abstract void CloseHard (bool switchGameState);

	public bool abortInput;
    public abstract void HorizontalInput(float horizontal);

    public abstract void PointInput(Vector3 point, bool down);

    public abstract void VerticalInput(float vertical);

	public abstract void Horizontal2Input(float horizontal);

	public abstract void Vertical2Input(float vertical);

	public bool allowNormalInput;

	public abstract void OptionsGotChanged ();
    
}
