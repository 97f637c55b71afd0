/*
 * Applies the player's shadow option to Unity's shadow distance, treating a "Shadow" value above
 * 0.5 as on and setting the distance to 0 otherwise. Init must run first to capture the quality
 * level's starting distance, which the other methods restore when no scene override applies.
 */
using UnityEngine;

public static class QualitySettingsManager{
    /// <summary>
    /// Stays 0 until Init runs.
    /// </summary>
    private static float defaultShadowDistance;

    public static void Init()
    {    
        defaultShadowDistance =  QualitySettings.shadowDistance;
    }
	
	public static void OptionsGotChanged()
	{
        // A stored value of 1 passes the 0.5 threshold, while 0 turns shadows off. The "Shadow"
        // entry must already be in the table.
        if ((Options.optionTable["Shadow"] as Options.Option).Value > 0.5f)
        {
            // The scene's own distance is used only when scene infos exist and are set to
            // Override.
            if (Data.sceneInfos && Data.sceneInfos.shadowSetting == SceneInfos.ShadowSetting.Override)
            {
                QualitySettings.shadowDistance = Data.sceneInfos.shadowDistance;
            } else
            {
                QualitySettings.shadowDistance = defaultShadowDistance;
            }
        } else {
            SetShadowOff();
        }
	}

    public static void SetShadowDistance(float value)
    {
        if((Options.optionTable["Shadow"] as Options.Option).Value > 0.5f)
        {
            QualitySettings.shadowDistance = value;
        } else {
            SetShadowOff();
        }
    }

    public static void SetDefaultShadowDistance()
    {
        if ((Options.optionTable["Shadow"] as Options.Option).Value > 0.5f)
        {
            QualitySettings.shadowDistance = defaultShadowDistance;
        }
        else
        {
            SetShadowOff();
        }
    }

    public static void SetShadowOff()
    {
        QualitySettings.shadowDistance = 0;
    }

    public static void SetDefault()
    {
        SetDefaultShadowDistance();
    }
}
