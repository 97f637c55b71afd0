using System.Collections;
using UnityEngine;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System;

/// <summary> Static class who contains all questionable Game options which could be set by the player. </summary>
[AddComponentMenu("Global/Options")]
public class Options : MonoBehaviour
{
    /// <summary> Used Control State used to select context sensitive action texture resources. Does not toggle touchscreen tooltipp setting. </summary>
    public enum Controls
    {
        Keyboard = 0, GamePad = 1, Touch = 2
    }

    /// <summary> Used Control State used to select context sensitive action texture resources. Does not toggle touchscreen tooltipp setting. </summary>
    public static Controls GameControl = Controls.Keyboard;

    /// <summary> Game control type, e.g. direct controle and selectable point and click setting </summary>
    public enum ControlTypes
    {
        Direct = 0, PointNClick = 1
    };
    /// <summary> Game control type, e.g. direct controle and selectable point and click setting </summary>
    public static ControlTypes GameControlType = ControlTypes.Direct;

    /// <summary> Control setting, where pressing the running button will continue to run each frame until interaction, scene load or stop-run button was pressed. </summary>
    public static bool buttonForRunning = false;

    /// <summary> Volume of music. </summary>
    public static float music = 1.0f;
    /// <summary> Volume of environment sound sources. </summary>
    public static float effects = 1.0f;
    /// <summary> Volume of speech. </summary>
    public static float speech = 1.0f;
    /// <summary> Showing subtitles in cutscenes. </summary>
    public static Boolean Subtitles;
    /// <summary> Mouse sensitivity used in First Person camera system. </summary>
    public static float mouseSensitivity = 2.0f;
    /// <summary> Antialiasing factor used by the deferred rendering path. </summary>
    public static int antialiasing;
    /// <summary> setAndLoaded </summary>
    public static bool setAndLoaded = false;
    /// <summary> Hashtable with all options. </summary>
    public static Hashtable optionTable = new Hashtable();

    /// <summary> Bool if DirectControl is enabled </summary>
    public static bool DirectControl { get { return GameControlType == ControlTypes.Direct; } }

    /// <summary> Returns if legancy Touch control is activ.  </summary>
    public static bool isTouchControl()
    {
        return GameControl == Controls.Touch;
    }
    /// <summary> Returns if legancy GamePad control is active. </summary>
    public static bool isGamepadControl()
    {
        return GameControl == Controls.GamePad;
    }
    /// <summary> Returns if legancy Keyboard control is active. </summary>
    public static bool isKeyboardControl()
    {
        return GameControl == Controls.Keyboard;
    }

    /// <summary> Forwards selected argument to virtual mouse, main script, stick inventory. Updates optionSelection script if necessary. Call optionsGotChanged.  </summary>
    public static void ChangeControl(Controls newControl)
    {
        GameControl = newControl;

        Data.MGS.ControlGotChanged();
        Data.mouse.ControlGotChanged();
        print("changeControl : " + newControl);
        Data.rumbleManager.ControlsGotChanged();
        Data.inputManager.OptionsGotChanged();
        Data.Inventar.GetComponent<CombinedInventory>().ControlsGotChanged();
        if (Data.clickAction)
        {
            Data.clickAction.ControlsGotChanged();
        }
        if (Data.activeMiniGame)
        {
            Data.activeMiniGame.OptionsGotChanged();
        }
        if (Data.objectSelectionScript.interactDisplayObj.GetComponent<InteractDisplayTooltip>())
        {
            if (GameControl == Controls.GamePad)
            {
                Data.objectSelectionScript.interactDisplayObj.GetComponent<InteractDisplayTooltip>().tooltipPosition = InteractDisplayTooltip.TooltipPosition.Object;
            }
            else
            {
                Data.objectSelectionScript.interactDisplayObj.GetComponent<InteractDisplayTooltip>().tooltipPosition = InteractDisplayTooltip.TooltipPosition.Mouse;
            }
        }
        Data.ChangeOverallGameState(Data.overallGameState);
    }

    /// <summary> Change control type of main game.  </summary>
    public static void ChangeControlType(ControlTypes type)
    {
        GameControlType = type;
        print("New ControlType: " + type);

        if (GameControlType == ControlTypes.PointNClick)
        {
            Data.mouse.mouseModus = VirtualMouse.MouseModus.Normal;
            Data.mouse.ControlGotChanged();
            Data.objectSelectionScript.DeblockSelection(false, false, true);
        }
        else
        {
            Data.mouse.mouseModus = VirtualMouse.MouseModus.InfiniteInvisible;
            Data.mouse.ControlGotChanged();
            Data.objectSelectionScript.DeblockSelection(true, true, false);
        }
    }

    /// <summary> Option entry used in the Option Hashtable for variable option names (e.g. every localization gets its own name) </summary>
    [System.Serializable]
    public class Option
    {
        public string name;
        public Options.OptionType type;
        public bool StateIfBool;
        public float Value;
        [HideInInspector]
        public int index;

    }

    /// <summary> Defines if type of Option, bool or value </summary>
    public enum OptionType
    {
        Bool = 0, Value
    };

    /// <summary> Called if user setting changes. Correlative subclasses gets informed. </summary>
    public static void OptionsGotChanged()
    {
        CameraManager.OptionsGotChanged();

        if ((optionTable["Vsync"] as Option).StateIfBool)
            QualitySettings.vSyncCount = 2;
        else
            QualitySettings.vSyncCount = 0;

        QualitySettingsManager.OptionsGotChanged();
        Data.SoundM.OptionsGotChanged();
        Data.TM.OptionsGotChanged();
        Data.inputManager.OptionsGotChanged();

        if ((optionTable["Language"] as Option).Value == 0)
        {
            LocalizationOptionsManager.SetLanguage("graphic", Localization.LocaLanguage.German);
            LocalizationOptionsManager.SetLanguage("speech", Localization.LocaLanguage.German);
            LocalizationOptionsManager.SetLanguage("text", Localization.LocaLanguage.German);
        }
        else
        {
            LocalizationOptionsManager.SetLanguage("graphic", Localization.LocaLanguage.English);
            LocalizationOptionsManager.SetLanguage("speech", Localization.LocaLanguage.English);
            LocalizationOptionsManager.SetLanguage("text", Localization.LocaLanguage.English);
        }
    }

    /// <summary> Loads all user options from file </summary>
    public static void LoadOptions()
    {
        LoadOptions(true);
    }

    /// <summary> Loads all user options from file, and update if execute==true </summary>
    public static void LoadOptions(bool execute)
    {
        string filePath = string.Empty;

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            filePath = Application.persistentDataPath + "/";
        else
        {
            filePath = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            filePath = filePath.Substring(0, filePath.LastIndexOf('/')) + "/Documents/";

            filePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/" + Data.gameData.gameName;
            if (Data.gameData.versionState != GameManagerData.VersionState.Release)
            {
                filePath += "_" + Data.gameData.versionNumber + "/";
            }
            else
            {
                filePath += "/";
            }
        }

        Debug.Log(filePath + "Options.txt");
        if (File.Exists(filePath + "Options.txt") && Application.platform != RuntimePlatform.WebGLPlayer)
        {
            //Read in Lines
            List<string> arrFileLines = new List<string>();
            try
            {
                string line;
                // Read the file line by line.
                using (var sr = new StreamReader(filePath + "Options.txt", Encoding.Default))
                {
                    do
                    {
                        line = sr.ReadLine();
                        if (line != null)
                            arrFileLines.Add(line);
                    }
                    while (line != null);
                    sr.Close();
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            print("OptionsLoaded");
            SetOptions(arrFileLines);
            if (execute)
                OptionsGotChanged();
        }
        else
        {
            print("LOCA INITIALIZED");
            LocalizationOptionsManager.Init(string.Empty);
            List<string> outputList = new List<string>();
            outputList.Add(GetSaveString().Split(new string[] { Environment.NewLine }, StringSplitOptions.None)[0]);
            outputList.Add(LocalizationOptionsManager.GetSaveData());

            SetOptions(outputList);
            SaveOptions(execute);
            if (execute)
                OptionsGotChanged();
        }
    }

    /// <summary> Iterates through string array and fills option Hashtable </summary>
    public static void SetOptions(List<string> lines)
    {
        string[] settings = lines[0].Split("+"[0]);
        for (int i = 0; i < settings.Length; i++)
        {
            string[] settingsParam = settings[i].Split("?"[0]);

            if (optionTable.ContainsKey(settingsParam[0]))
            {
                if ((optionTable[settingsParam[0]] as Option).type == OptionType.Value)
                    (optionTable[settingsParam[0]] as Option).Value = float.Parse(settingsParam[1]);
                else if (settingsParam[1] == "1")
                    (optionTable[settingsParam[0]] as Option).StateIfBool = true;
                else
                    (optionTable[settingsParam[0]] as Option).StateIfBool = false;
            }
        }

        print("LOCA INITIALIZED");
        LocalizationOptionsManager.Init(lines[1]);
    }

    /// <summary> Creates file and calls OptionsGotChanged if execute==true </summary>
    public static void SaveOptions(bool execute = true)
    {
        string filePath = string.Empty;

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            filePath = Application.persistentDataPath + "/";
        else
        {
            filePath = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            filePath = filePath.Substring(0, filePath.LastIndexOf('/')) + "/Documents/";

            filePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/" + Data.gameData.gameName;
            if (Data.gameData.versionState != GameManagerData.VersionState.Release)
            {
                filePath += "_" + Data.gameData.versionNumber + "/";
            }
            else
            {
                filePath += "/";
            }
        }
        string line = GetSaveString();

        if (!Directory.Exists(filePath))
        {
            Directory.CreateDirectory(filePath);
        }
        File.WriteAllText(filePath + "Options.txt", line);
        if (execute)
            OptionsGotChanged();
    }

    /// <summary> Translates option Hashtable back into string </summary>
    public static string GetSaveString()
    {
        string onlyOptionsString = string.Empty;
        foreach (Option option in optionTable.Values)
        {
            if (option.type == OptionType.Bool && option.StateIfBool)
                onlyOptionsString += option.name + "?1+";
            else if (option.type == OptionType.Bool)
                onlyOptionsString += option.name + "?0+";
            else
                onlyOptionsString += option.name + "?" + option.Value + "+";

        }
        onlyOptionsString = onlyOptionsString.Substring(0, onlyOptionsString.Length - 1);
        onlyOptionsString += Environment.NewLine;
        onlyOptionsString += LocalizationOptionsManager.GetSaveData();

        return onlyOptionsString;
    }
}
