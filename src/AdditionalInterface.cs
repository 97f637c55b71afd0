using UnityEngine;

/// <summary>
/// The additional interface is used to add new interface objects. It chooses wether it is a temporary interface (only while game state) or a per script given interface. The addition interfaces are generally destroyed at the end of the script. To have one permanent not turned off at the ending of the script, or being in a game state mode, use the InterfaceManager function AddInterface.
/// </summary>
public class AdditionalInterface : MonoBehaviour {

    /// <summary>
    /// (semi)staic list, based on different input dependencies.
    /// </summary>
    public enum InputDependent {
        /// <summary>
        /// For all input/device affinity modes.
        /// </summary>
        Both,
        /// <summary>
        /// For only direct-input
        /// </summary>
        Direct,
        /// <summary>
        /// For only indirect-input
        /// </summary>
        Indirect
    }

    /// <summary>
    /// The name of the interface. It needs this to address it and to avoid condradicting additional interfaces before starting.
    /// </summary>
    public string internName;
    /// <summary>
    /// The start state of the interface (on or off.
    /// </summary>
    public bool startState;
    /// <summary>
    /// The actual inputDependency in which the interface is active.
    /// </summary>
    public InputDependent dependancy;
	
    private void Awake() {
        if (Data.interfaceManager.temporaryAdditionalInterfaceObjects.ContainsKey(internName)) {
            Destroy(gameObject);
        }
        else {
            Data.interfaceManager.AddTemporaryAdditionalInterface(internName, gameObject, startState);
        }
    } 
}
