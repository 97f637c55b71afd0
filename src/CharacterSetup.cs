using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Setup of a character: its type, its head bone and its components, named parts of the character
/// (e.g. "Flashlight") that can be switched on and off and are saved with a playable character.
/// </summary>
[AddComponentMenu("Normal/Character/CharacterSetup")]
public class CharacterSetup : MonoBehaviour
{
    public enum CharacterTypes { NonPlayable, Playable }

    [System.Serializable]
    public class CharacterComponent
    {
        public string name;
        /// <summary> The objects shown while the component is on. </summary>
        public GameObject[] objects;
        public bool value;
        /// <summary> Whether the state is saved; otherwise the component returns to its start value. </summary>
        public bool save = true;
        [HideInInspector]
        public bool startValue;
    }

    public CharacterTypes CharacterType;
    public GameObject HeadBone;
    public CharacterComponent[] components;

    private List<Renderer> hiddenRenderers = new List<Renderer>();

    void Awake()
    {
        foreach (CharacterComponent c in components)
        {
            c.startValue = c.value;
            SetObjects(c);
        }
    }

    /// <summary> Shows the renderers hidden by Hide. </summary>
    public void Show()
    {
        foreach (Renderer r in hiddenRenderers)
        {
            if (r != null)
            {
                r.enabled = true;
            }
        }
        hiddenRenderers.Clear();
    }

    /// <summary> Hides the character (all its visible renderers). </summary>
    public void Hide()
    {
        foreach (Renderer r in GetComponentsInChildren<Renderer>())
        {
            if (r.enabled)
            {
                r.enabled = false;
                hiddenRenderers.Add(r);
            }
        }
    }

    public bool ContainsComponent(string name)
    {
        return GetCharacterComponent(name) != null;
    }

    public bool ComponentValue(string name)
    {
        CharacterComponent c = GetCharacterComponent(name);
        return c != null && c.value;
    }

    public void SetComponent(string name, bool value)
    {
        CharacterComponent c = GetCharacterComponent(name);
        if (c == null)
        {
            print("Komponente " + name + " gibt es nicht bei " + gameObject.name);
            return;
        }
        c.value = value;
        SetObjects(c);
    }

    /// <summary> The values of the components in their order; components that are not saved give their start value, unless all. </summary>
    public bool[] GetComponentsToSaveBool(bool all = false)
    {
        bool[] values = new bool[components.Length];
        for (int i = 0; i < components.Length; i++)
        {
            values[i] = (all || components[i].save) ? components[i].value : components[i].startValue;
        }
        return values;
    }

    /// <summary> Sets the components to the values of GetComponentsToSaveBool. </summary>
    public void LoadComponents(bool[] values)
    {
        if (values == null)
        {
            return;
        }
        for (int i = 0; i < components.Length && i < values.Length; i++)
        {
            components[i].value = values[i];
            SetObjects(components[i]);
        }
    }

    /// <summary> Makes the character the played one (true) or a non playable one (false). </summary>
    public void SetStateOfPlayableCharacter(bool playable)
    {
        CharacterType = playable ? CharacterTypes.Playable : CharacterTypes.NonPlayable;
    }

    private CharacterComponent GetCharacterComponent(string name)
    {
        foreach (CharacterComponent c in components)
        {
            if (c.name == name)
            {
                return c;
            }
        }
        return null;
    }

    private void SetObjects(CharacterComponent c)
    {
        foreach (GameObject obj in c.objects)
        {
            obj.SetActive(c.value);
        }
    }
}
