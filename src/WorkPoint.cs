using UnityEngine;

/// <summary>
/// A waypoint at which a character works: it turns (unless blockRotation), sets an animator value and keeps it for time seconds.
/// </summary>
public class WorkPoint : MonoBehaviour
{
    public enum ValueKind { Bool, Integer, Float }

    [System.Serializable]
    public class AnimatorValue
    {
        public string name = string.Empty;
        public ValueKind kindOfValue;
        public bool boolValue;
        public int intValue;
        public float floatValue;
    }

    public bool blockRotation;
    public CharacterBehaviorEnums.WorkStyle workStyle;
    public AnimatorValue animatorValue;
    public float time;
}
