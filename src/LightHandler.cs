/*
 * Builds a name-to-light lookup from the inspector list at Start and registers itself in Data, so
 * other code can switch a light on or off by its name.
 */
using UnityEngine;
using System.Collections;

public class LightHandler : MonoBehaviour
{
    public ScriptableLight[] lights;

    Hashtable _lights = new Hashtable();

    void Start()
    {
        Data.lightHandler = this;

        foreach (ScriptableLight sl in lights)
        {
            // Hashtable.Add throws if two entries share a name.
            _lights.Add(sl.name, sl.light);
        }
    }

    void Update()
    {
    }

    public void SetLight(string name, bool enable)
    {
        (_lights[name] as GameObject).SetActive(enable);
        (_lights[name] as GameObject).GetComponent<Light>().enabled = enable;
    }

    [System.Serializable]
    public class ScriptableLight
    {
        public string name;
        public GameObject light;
    }
}
