/*
 * Holds named render setups from the inspector, indexes them by name in Awake and registers itself
 * in Data. SetRenderSetting copies one setup onto Unity's global RenderSettings, covering fog,
 * ambient light, skybox, halo and flare strength.
 */
using UnityEngine;
using System.Collections;
using System;

/* Script mgmt and document rendering settings
 * Version 1.0
 * */

public class RenderSettingsHandler : MonoBehaviour {

    public RenderSetup[] renderSettings;

    public Hashtable _renderSettings = new Hashtable();

    void Awake()
    {
        // The table is rebuilt before filling, so it holds only the inspector entries. A repeated
        // name makes Add throw.
        _renderSettings = new Hashtable();

        foreach (RenderSetup rs in renderSettings)
        {
            _renderSettings.Add(rs.name, rs);
        }


        Data.renderSettingsHandler = this;
    }

	void Update () {

    }

    public void SetRenderSetting(string name)
    {
        RenderSetup rs = (RenderSetup)_renderSettings[name];

        RenderSettings.fog = rs.fog;
        RenderSettings.fogColor = rs.fogColor;
        RenderSettings.fogMode = rs.fogMode;
        RenderSettings.fogDensity = rs.fogDensity;
        // Start and end distances are copied whatever fogMode is set. Unity uses them only for
        // linear fog, and it uses density only for the exponential modes.
        RenderSettings.fogStartDistance = rs.linearFogStart;
        RenderSettings.fogEndDistance = rs.linearFogEnd;
        RenderSettings.ambientLight = rs.ambientLight;
        RenderSettings.skybox = rs.skyMaterial;
        RenderSettings.haloStrength = rs.haloStrength;
        RenderSettings.flareStrength = rs.flareStrength;
    }

    public void SetSkyMaterial(string name)
    {

    }

    [Serializable]
    public class RenderSetup
    {
        public string name;

        public bool fog;
        public Color fogColor;
        public FogMode fogMode;
        public float fogDensity;
        public float linearFogStart;
        public float linearFogEnd;
        public Color ambientLight;
        public Material skyMaterial;
        public float haloStrength;
        public float flareStrength;

    }
}
