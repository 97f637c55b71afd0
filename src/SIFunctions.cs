using UnityEngine;

/// <summary>
/// Base of the function libraries of the ScriptInterpreter: orders it does not know itself are offered to every library.
/// A permanent library (on a global object) stays for the whole game, a temporary one (in a scene) is cleared on scene load.
/// </summary>
public abstract class SIFunctions : MonoBehaviour
{
    public bool permanent;

    void Awake()
    {
        if (permanent)
        {
            ScriptInterpreter.permanentFunctionLibrarys.Add(this);
        }
        else
        {
            ScriptInterpreter.temporaryFunctionLibrarys.Add(this);
        }
    }

    /// <summary> Executes the order and returns true, if it belongs to this library. </summary>
    public abstract bool SetOrder(string order);
}
