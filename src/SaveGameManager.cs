/*
 * Manages save games on disk and in memory. UpdateSaveGame builds a '|'-separated state string in
 * currentSaveGame. SaveSlot writes it as a four-line text file plus a screenshot. LoadFromSlot
 * reads such a file back into the shared Data tables before loading the stored scene. Most
 * behaviour runs through static fields, so the slot list, the autosave snapshot and the no-save
 * flag are shared by every caller. LoadSaveGameInfos must run first: it fills saveGames,
 * autoSaveGameInfos and pictures, and the index-based methods use those. A separate in-memory
 * quick save copies only the object table and player position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Text;
using System.Globalization;
using System.Threading;


public class SaveGameManager : MonoBehaviour
{
    #region public Variables
    /// <summary>
    /// Set only by QuickSave. QuickLoad does nothing while this is false.
    /// </summary>
    public static bool saved=false;
    /// <summary>
    /// Holds a separate array copy of Data.aObj, so later edits to the live table do not change the
    /// quick save.
    /// </summary>
    public static string[,] quickSaveData;
    public static int sceneIndex;
    public static Vector3 position;
    public static float rotation;
    /// <summary>
    /// Index last passed to LoadFromSlot(int). ResetActiveSaveInfo sets it to -1.
    /// </summary>
    public static int activeSlot=0;   

    public static GameObject autoSaveDisplay;

    /// <summary>
    /// Incremented only when UpdateSaveGame creates a new slot; nothing shown here decrements it on
    /// delete.
    /// </summary>
    public static int saveGameCount = 0;

    /// <summary>
    /// Filled by LoadSaveGameInfos with two more entries than there are slots. The second-to-last
    /// entry is the autosave picture and the last is the free-slot image.
    /// </summary>
    [HideInInspector]
    public static Texture2D[] pictures;
    static WWW www;
    static Texture2D loadedTexture;

    /// <summary>
    /// Receives each picture-loading request from LoadSaveGameInfos as a slot index and a path
    /// without extension.
    /// </summary>
    public static SaveGameManagerSlave slave;

    public static SaveGame currentSaveGame = new SaveGame();
    public static SaveGame autoSaveGame = new SaveGame();
    /// <summary>
    /// Snapshot taken by AutoSave and by LoadFromSlot. When noSaveAllowed is set, SaveSlot writes
    /// this snapshot instead of the live state.
    /// </summary>
    public static SaveGame autoSaveGameToSave = new SaveGame();

    /// <summary>
    /// Header read from the autosave file. It is null when no autosave file exists, so LoadAutoSave
    /// needs a non-null value.
    /// </summary>
    public static DisplayInfos autoSaveGameInfos;
    /// <summary>
    /// Header that SaveStringAuto writes as the first line of the autosave file.
    /// </summary>
    public static DisplayInfos autoSaveGameInfosToSave;

    public static int slotCount = 10;

    /// <summary>
    /// -1 means no save point. The value is written as field 0 of the data string and restored on
    /// load.
    /// </summary>
    public static int savePointIndex = -1;


    /// <summary>
    /// Slot headers. After LoadSaveGameInfos they are sorted newest first, and indexes match the
    /// first entries of pictures.
    /// </summary>
    public static List<DisplayInfos> saveGames;

    /// <summary>
    /// Restored from the loaded header. While true, SaveSlot writes the last autosave snapshot
    /// rather than the current state.
    /// </summary>
    public static bool noSaveAllowed = false;
    #region Save/Load Methods

    /// <summary>
    /// Keeps state only in memory; nothing is written to disk.
    /// </summary>
    public static void QuickSave(bool show)
    {
        quickSaveData = (string[,])Data.aObj.Clone();
        sceneIndex = Data.currentSceneIndex;
        // The position is raised 0.2 units so the player reappears slightly above the saved spot.
        position = Data.Player.transform.position+new Vector3(0,0.2f,0);
        saved = true;
        if (show)
        {
            Data.blend.startBlend(0.5f, "Gespeichert");
        }
    }

    public static void QuickLoad()
    {

        if (saved)
        {
            Data.blend.startBlend(1.5f, "Geladen");
            Data.aObj = (string[,])quickSaveData.Clone();
            // The player is rebuilt from the prefab rather than moved, so components added at
            // runtime are not kept.
            UnityEngine.Object.Destroy(Data.Player);
            Data.Player = UnityEngine.Object.Instantiate(Data.MGS.ActivePlayerPrefab);
            Data.Player.transform.position = position;
            Data.Player.name = Data.MGS.ActivePlayerPrefab.name;
            Data.SoundM.ClearSounds();
            Data.SoundM.ChangeListener(SoundManager.Objects.Player);
            // Runs after Instantiate so the speaker entry points at the new player object and not
            // the destroyed one.
            Data.speakerTable["Fenton"] = Data.Player;

            CameraManager.SetMasterCam();
            Data.ChangeOverallGameState(Data.GameState.Normal);
        }
    }

    /// <summary>
    /// Writes the current state to a fixed autosave file and screenshot. Each call overwrites the
    /// previous autosave.
    /// </summary>
    public static void AutoSave()
    {
        string path = string.Empty;

        // Mobile builds save under persistentDataPath. Other platforms use the user's Documents
        // folder.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            path = Application.persistentDataPath + "/";
        }
        else
        {
            path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            path = path.Substring(0, path.LastIndexOf('/')) + "/Documents/";

            // This assignment replaces the two lines above. For example, game name G and version
            // 1.2 in a non-release build give Documents/G_1.2/, while a release build gives
            // Documents/G/.
            path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/" + Data.gameData.gameName;
            if (Data.gameData.versionState != GameManagerData.VersionState.Release)
            {
                path = path + "_" + Data.gameData.versionNumber + "/";
            }
            else
                path += "/";
        }
        print("AUTOSAVE");

        autoSaveDisplay.GetComponent<Animation>().Play("AutoSaveShow");

        //Create new DisplayInfos
        string[] buffer;
        // This fixed name ends in "e.txt", which is what makes LoadSaveGameInfos leave the
        // autosave out of the slot list.
        string filename = "saveGame_LH2_autoSave";
        autoSaveGameInfosToSave = new DisplayInfos();
        autoSaveGameInfosToSave.filename = filename;
        // Date and dateReal are copied before GetCurrentData refreshes them, so the autosave
        // header carries the values from before this call.
        autoSaveGameInfosToSave.date = currentSaveGame.infos.date;
        autoSaveGameInfosToSave.dateReal = currentSaveGame.infos.dateReal;
        autoSaveGameInfosToSave.title = currentSaveGame.infos.title;
        autoSaveGameInfosToSave.sceneIndex = currentSaveGame.infos.sceneIndex;
        autoSaveGameInfosToSave.screenshotFile = currentSaveGame.infos.screenshotFile;
        autoSaveGameInfosToSave.timePlayed = currentSaveGame.infos.timePlayed;
        autoSaveGameInfosToSave.progress = currentSaveGame.infos.progress;
        autoSaveGameInfosToSave.NoSaveAllowed = currentSaveGame.infos.NoSaveAllowed;
        autoSaveGameInfosToSave.walkMeshes = currentSaveGame.infos.walkMeshes;
        if (Data.tutManagerOverlay != null)
        {
            autoSaveGameInfosToSave.diaryInfos = currentSaveGame.infos.diaryInfos;
        }

        //Save Data

        currentSaveGame.GetCurrentData();
        // These fields now share the same infos object and strings as currentSaveGame, so later
        // changes to currentSaveGame.infos show up in the snapshot too.
        autoSaveGameToSave.data = currentSaveGame.data;
        autoSaveGameToSave.infos = currentSaveGame.infos;
        autoSaveGameToSave.quest = currentSaveGame.quest;
        autoSaveGameToSave.tut = currentSaveGame.tut;

        // The header line comes from autoSaveGameInfosToSave, while the data, quest and tut lines
        // come from currentSaveGame.
        buffer = currentSaveGame.SaveStringAuto();

        if (!Directory.Exists(path + "SaveGames"))
        {
            Directory.CreateDirectory(path + "SaveGames");
        }

        if (!Directory.Exists(path + "Images"))
        {
            Directory.CreateDirectory(path + "Images");
        }
        if (!Directory.Exists(path + "Images/SaveSlots"))
        {
            Directory.CreateDirectory(path + "Images/SaveSlots");
        }

        WriteAllLines(path + "SaveGames/saveGame_LH2_autoSave.txt", buffer);
        // The screenshot is always a.png. DeleteAllSaveGames and LoadSaveGameInfos use the same
        // name.
        CameraManager.TakeScreenShot(path + "Images/SaveSlots/a.png");
    }

    /// <summary>
    /// Uses the header from LoadSaveGameInfos, which is null when no autosave file was found.
    /// </summary>
    public static void LoadAutoSave()
    {
        LoadFromSlot(autoSaveGameInfos);
    }

    public static void RewindToAutoSave()
    {

    }

    /// <summary>
    /// Only clears the no-save flag; no files are touched.
    /// </summary>
    public static void ResetAutoSave()
    {
        noSaveAllowed = false;
    }

    /// <summary>
    /// Writes whatever currentSaveGame.data already holds, so UpdateSaveGame has to build it first.
    /// The index must point into saveGames.
    /// </summary>
    public static void SaveSlot(int index)
    {
        string path = string.Empty;

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform==RuntimePlatform.Android)
        {
            path = Application.persistentDataPath + "/";
        }
        else
        {
            path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            path = path.Substring(0, path.LastIndexOf('/')) + "/Documents/";

            path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/" + Data.gameData.gameName;
            if (Data.gameData.versionState != GameManagerData.VersionState.Release)
            {
                path = path + "_" + Data.gameData.versionNumber + "/";
            }
            else
                path += "/";
        }
        string[] buffer;
        string filename = "saveGame_LH2_";
        // Each save gets a new name made of a fixed prefix and a 14-digit timestamp, so
        // overwriting a slot means writing a new file and deleting the old one.
        filename += DateTime.Now.ToString("yyyyMMddHHmmss");
        string oldPrefix = string.Empty;
        // The old name is kept so its files can be removed and its extra files renamed once the
        // new file exists.
        oldPrefix = saveGames[index].filename;
        saveGames[index].filename =filename;
        currentSaveGame.infos.filename = filename;
        currentSaveGame.GetCurrentData();
        // While saving is blocked, the snapshot from the last autosave or load is written under
        // the new filename instead of the current state.
        if (noSaveAllowed)
        {
            print("Speichere letzten AutoSave");
            autoSaveGameToSave.infos.filename = filename;
            buffer = autoSaveGameToSave.SaveString();
        }
        else
        {
            buffer = currentSaveGame.SaveString();
        }


        if (!Directory.Exists(path + "SaveGames"))
        {
            Directory.CreateDirectory(path + "SaveGames");
        }
        WriteAllLines(path + "SaveGames/" + filename + ".txt", buffer);

        // "a" is the default name of a fresh DisplayInfos, so a brand-new slot has no old files to
        // delete.
        if (oldPrefix != "a" && oldPrefix != filename)
        {
            System.IO.File.Delete(path + "SaveGames/" + oldPrefix + ".txt");
            System.IO.File.Delete(path + "Images/SaveSlots/" + oldPrefix + ".png");
        }

        // The screenshot shares the save's filename stem, which lets deletes and LoadSaveGameInfos
        // find it.
        CameraManager.TakeScreenShot(path + "Images/SaveSlots/" + currentSaveGame.infos.filename + ".png");

        // Copies Temp files and renames files that carry the old prefix. This has to run after the
        // new name is set.
        SaveTempFiles(currentSaveGame.infos.filename,oldPrefix);

        print(path);
    }

    /// <summary>
    /// Rebuilds currentSaveGame from the live game without writing anything. An index of -1 creates
    /// a new slot first; any other value refreshes the current save object in place.
    /// </summary>
    public static void UpdateSaveGame(int index)
    {
        string path = string.Empty;

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            path = Application.persistentDataPath + "/";
        }
        else
        {
            path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            path = path.Substring(0, path.LastIndexOf('/')) + "/Documents/";

            path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/" + Data.gameData.gameName;
            if (Data.gameData.versionState != GameManagerData.VersionState.Release)
            {
                path = path + "_" + Data.gameData.versionNumber + "/";
            }
            else
                path += "/";
        }

        print(saveGameCount + " Spielstände vorhanden - Nummer " + index + "neu speichern");


        if (index == -1)
        {
            print("Neuer Spielstand");
            saveGameCount++;

            currentSaveGame = new SaveGame();

            // The list and currentSaveGame share one infos object, so the header edits below also
            // update this list entry.
            saveGames.Add(currentSaveGame.infos);
        }
        

        print("ANZAHL Spielstände: " + saveGames.Count);
        //Refresh Current Data

        int sceneTitleIndex = 0;

        // Column 6 of the scene row holds either a text-table index or a literal title. For
        // example, "12" gives aText[12], while a non-numeric value is used as written.
        if (Int32.TryParse(Data.aObj[Data.currentSceneIndex, 6], out sceneTitleIndex))
        {
            currentSaveGame.infos.title = Data.aText[sceneTitleIndex];
        }
        else
        {
            currentSaveGame.infos.title = Data.aObj[Data.currentSceneIndex, 6];
        }
        currentSaveGame.infos.date = System.DateTime.Today.ToShortDateString() + " - " + System.DateTime.Now.ToLongTimeString();
        currentSaveGame.infos.dateReal = DateTime.Now;
        currentSaveGame.infos.NoSaveAllowed = noSaveAllowed;
        currentSaveGame.infos.screenshotFile = "greenButton";
        currentSaveGame.infos.walkMeshes = Data.MGS.GetWalkMeshes();

        if (Data.tutManagerOverlay != null)
        {
            currentSaveGame.infos.diaryInfos = Data.tutManagerOverlay.GetSaveData();
        }


        // The active character's transform, components and scene are stored before the character
        // strings below are built, so the current player is up to date.
        Data.MGS.GetPlayerTransformData(Data.MGS.playerIndex,Data.Player);
        //Save Cur Char Comps
        Data.MGS.PlayableCharacters[Data.MGS.playerIndex].components= Data.Player.GetComponent<CharacterSetup>().GetComponentsToSaveBool();
        Data.MGS.PlayableCharacters[Data.MGS.playerIndex].sceneIndex = Data.currentSceneIndex;


        // Field order: save point, scene, player index, characters, objects, inventory, camera.
        // LoadFromSlot reads the fields back by these positions.
        string buffer = savePointIndex.ToString() + "|" + Data.currentSceneIndex + "|" + Data.MGS.playerIndex + "|";
        //Get Characters String
        for (int i = 0; i < Data.MGS.PlayableCharacters.Length; i++)
        {
            if (i != 0)
            {
                buffer += "*";
            }

            buffer += Data.MGS.PlayableCharacters[i].GetComponentsToSave();
        }

        //Objects
        buffer += "|";
        // Length counts every cell of the 2D array, so dividing it by 16 gives the number of rows
        // when the table has 16 columns.
        int length = Data.aObj.Length / 16;
        // Writes five columns per row, each row ending in '<'. The loop stops at length - 2; for
        // example, 10 rows write rows 0 to 8.
        for (int i = 0; i < length - 1; i++)
        {
            buffer += Data.aObj[i, 3] + "," + Data.aObj[i, 12] + "," + Data.aObj[i, 8] + "," + Data.aObj[i, 9] + "," + Data.aObj[i, 10] + "<";
        }
        // Removes the final '<' so splitting on '<' gives no empty trailing entry.
        buffer = buffer.Substring(0, buffer.Length - 1);
        buffer += "|" + Data.Inventar.GetComponent<InventoryData>().GetSaveData();

        // With no explicit camera the last field is empty, and loading then sets nextExplicitCam
        // to an empty string.
        if (CameraManager.currentExplicitCam != null)
        {
            currentSaveGame.data = buffer + "|" + CameraManager.currentExplicitCam.name;
        }
        else
        {
            currentSaveGame.data = buffer + "|";
        }

        print("Position in Current: " + currentSaveGame.data.Split("|"[0])[4]);

        //Save Picture For Saves
        if (!Directory.Exists(path + "Images/SaveSlots"))
        {
            // Creating the folder here means the screenshot that SaveSlot takes later goes into an
            // existing directory.
            Directory.CreateDirectory(path + "Images/SaveSlots");
        }
    }
    /// <summary>
    /// Loads save from slot index
    /// </summary>
    public static void LoadFromSlot(int index)
    {
        activeSlot = index;
        LoadFromSlot(saveGames[index]);
    }

    /// <summary>
    /// Resets the script state and character choosability, applies the saved data string, and calls
    /// LoadScene last. The file must exist: otherwise buffer[0] stays null and the split below
    /// throws.
    /// </summary>
    public static void LoadFromSlot(DisplayInfos info)
    {
        string path = string.Empty;
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            path = Application.persistentDataPath + "/";
        }
        else
        {
            path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            path = path.Substring(0, path.LastIndexOf('/')) + "/Documents/";

            path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/" + Data.gameData.gameName;
            if (Data.gameData.versionState != GameManagerData.VersionState.Release)
            {
                path = path + "_" + Data.gameData.versionNumber + "/";
            }
            else
                path += "/";
        }
        string[] buffer = new string[3];
        Data.LoadFreshScript();
        Data.MGS.ClearChoosability();
        if (!Directory.Exists(path + "SaveGames"))
        {
            Directory.CreateDirectory(path + "SaveGames");

        }

        if (File.Exists(path + "SaveGames/" + info.filename + ".txt"))
        {
            print("Lade: " + info.filename);
            //Lese Zeilen aus
            try
            {
                string line;
                StreamReader theReader = new StreamReader(path + "SaveGames/" + info.filename + ".txt", Encoding.Default);

                int index = 0;
                using (theReader)
                {
                    do
                    {
                        line = theReader.ReadLine();

                        // Index 0 is the header line. Each later line goes one slot lower in
                        // buffer.
                        if (line != null && index > 0)
                        {
                            buffer[index - 1] = line;
                        }
                        index++;

                    }
                    while (line != null);

                    theReader.Close();
                }
            }

            // If anything broke in the try block, we throw an exception with information
            // on what didn't work
            catch (Exception e)
            {
                // Any read error becomes a new exception with only this message; the original
                // exception is not attached.
                throw new Exception("Fehler beim Laden!");
            }
        }

        noSaveAllowed = info.NoSaveAllowed;


        // The new SaveGame gets a default header, so its filename is "a" rather than the loaded
        // slot's name.
        currentSaveGame = new SaveGame(buffer[0]);
        print("Daten: " + buffer[0]);
        //Spiel Daten

        string[] data = buffer[0].Split("|"[0]);

        print(data[0]);

        // Field 0 restores the save point and field 2 the active character. Field 1, the scene, is
        // used only at the end by LoadScene.
        savePointIndex = int.Parse(data[0]);

        Data.objectSelectionScript.BlockSelection();

        Data.MGS.playerIndex = int.Parse(data[2]);

        //Lade Spielercomps
        string[] playerComps = data[3].Split("*"[0]);
        // Each '*' entry belongs to the character with the same index, so the saved order must
        // match PlayableCharacters.
        for (int i = 0; i < playerComps.Length; i++)
        {
            print(i);
            string[] playerInfos = playerComps[i].Split("~"[0]);
            //Comonents
            string[] componentsStrings = playerInfos[0].Split("+"[0]);
            // Only "1" counts as true. Every other token, including an empty one, becomes false.
            Data.MGS.PlayableCharacters[i].components = new bool[componentsStrings.Length];
            for (int j = 0; j < componentsStrings.Length; j++)
            {
                if (componentsStrings[j] == "1")
                {
                    Data.MGS.PlayableCharacters[i].components[j] = true;
                }
                else
                {
                    Data.MGS.PlayableCharacters[i].components[j] = false;
                }
            }

            //Transfrom
            componentsStrings = playerInfos[1].Split("+"[0]);
            // The second '~' part is x+y+z+eulerY+sceneIndex, parsed with the current thread
            // culture.
            Data.MGS.PlayableCharacters[i].position = new Vector3(float.Parse(componentsStrings[0]), float.Parse(componentsStrings[1]), float.Parse(componentsStrings[2]));
            Data.MGS.PlayableCharacters[i].eulerY = float.Parse(componentsStrings[3]);
            Data.MGS.PlayableCharacters[i].sceneIndex = int.Parse(componentsStrings[4]);

            if (playerInfos.Length > 2)
            {
                //Stack
                Data.MGS.PlayableCharacters[i].sceneStack = new Stack<MainGameScript.PlayerPosition>();
                // Parts from index 2 on are stack entries. They are pushed from last to first, so
                // the entry at index 2 ends up pushed last.
                for (int j = playerInfos.Length - 1; j >= 2; j--)
                {
                    componentsStrings = playerInfos[j].Split("+"[0]);
                    Data.MGS.SaveToPlayerStack(i, int.Parse(componentsStrings[4]), new Vector3(float.Parse(componentsStrings[0]), float.Parse(componentsStrings[1]), float.Parse(componentsStrings[2])), float.Parse(componentsStrings[3]));
                }
            }
        }

        //Load Objects
        string[] objectSaveStrings = data[4].Split("<"[0]);
        // Entry i is restored into row i, the same order UpdateSaveGame wrote them in, and into
        // columns 3, 12, 8, 9 and 10.
        for (int i = 0; i < objectSaveStrings.Length; i++)
        {
            string[] objectCondSaveStrings = objectSaveStrings[i].Split(","[0]);

            Data.aObj[i, 3] = objectCondSaveStrings[0];
            Data.aObj[i, 12] = objectCondSaveStrings[1];
            Data.aObj[i, 8] = objectCondSaveStrings[2];
            Data.aObj[i, 9] = objectCondSaveStrings[3];
            Data.aObj[i, 10] = objectCondSaveStrings[4];
        }

        print("NoSaveAllowed: " + noSaveAllowed );
        // Rebuilds the autosave snapshot from the loaded data. A later SaveSlot with noSaveAllowed
        // set writes this state.
        autoSaveGameInfosToSave = new DisplayInfos();
        autoSaveGameInfosToSave.filename = currentSaveGame.infos.filename;
        autoSaveGameInfosToSave.date = currentSaveGame.infos.date;
        autoSaveGameInfosToSave.dateReal = currentSaveGame.infos.dateReal;
        autoSaveGameInfosToSave.title = currentSaveGame.infos.title;
        autoSaveGameInfosToSave.sceneIndex = currentSaveGame.infos.sceneIndex;
        autoSaveGameInfosToSave.screenshotFile = currentSaveGame.infos.screenshotFile;
        autoSaveGameInfosToSave.timePlayed = currentSaveGame.infos.timePlayed;
        autoSaveGameInfosToSave.progress = currentSaveGame.infos.progress;
        autoSaveGameInfosToSave.NoSaveAllowed = currentSaveGame.infos.NoSaveAllowed;

        // GetCurrentData takes the quest state from questManager, which at this point has not yet
        // received buffer[1].
        currentSaveGame.GetCurrentData();
        autoSaveGameToSave.data = currentSaveGame.data;
        autoSaveGameToSave.infos = currentSaveGame.infos;
        autoSaveGameToSave.quest = currentSaveGame.quest;
        autoSaveGameToSave.tut = currentSaveGame.tut;

        //Load Inventory
        Data.Inventar.GetComponent<InventoryData>().LoadData(data[5]);

        //Load Current Camera
        CameraManager.nextExplicitCam = data[6];

        //Load Walkmeshes
        Data.MGS.LoadWalkMeshes(info.walkMeshes);

        //Load Tutorials
        if (Data.tutManagerOverlay != null)
        {
            Data.tutManagerOverlay.LoadFromSaveData(info.diaryInfos);
        }

        //Load Quest
        Data.questManager.LoadQuest(buffer[1]);

        // Temp files from the previous session are removed before the scene changes, so they
        // cannot be copied into a later save.
        DeleteTempDirectory();
        Data.LoadScene(data[1],true);
    }

    /// <summary>
    /// Sets the save point value that UpdateSaveGame writes into field 0.
    /// </summary>
    public void SetSavePoint(int index)
    {
        savePointIndex = index;
    }

    public void DeactivateSavePoint()
    {
        savePointIndex = -1;
    }
#endregion

    /// <summary>
    /// Deletes the slot's text file and screenshot. File.Delete raises no error for a missing file
    /// if its folder exists.
    /// </summary>
    public static void DeleteSaveGame(int index)
    {
        string path = string.Empty;

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            path = Application.persistentDataPath + "/";
        }
        else
        {
            path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            path = path.Substring(0, path.LastIndexOf('/')) + "/Documents/";

            path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/" + Data.gameData.gameName;
            if (Data.gameData.versionState != GameManagerData.VersionState.Release)
            {
                path = path + "_" + Data.gameData.versionNumber + "/";
            }
            else
                path += "/";
        }

        //Delete File

        System.IO.File.Delete(path + "SaveGames/" + saveGames[index].filename + ".txt");
        System.IO.File.Delete(path + "Images/SaveSlots/" + saveGames[index].filename + ".png");
            
        // Removing the entry shifts every later slot down by one, which breaks index alignment
        // with pictures until the next reload.
        saveGames.RemoveAt(index);
    }

    /// <summary>
    /// Clears every slot file, then the autosave file and picture, and finally nulls the autosave
    /// header.
    /// </summary>
    public static void DeleteAllSaveGames()
    {
        string path = string.Empty;

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            path = Application.persistentDataPath + "/";
        }
        else
        {
            path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            path = path.Substring(0, path.LastIndexOf('/')) + "/Documents/";

            path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/" + Data.gameData.gameName;
            if (Data.gameData.versionState != GameManagerData.VersionState.Release)
            {
                path = path + "_" + Data.gameData.versionNumber + "/";
            }
            else
                path += "/";
        }


        foreach (DisplayInfos infos in saveGames)
        {
            System.IO.File.Delete(path + "SaveGames/" + infos.filename + ".txt");
            System.IO.File.Delete(path + "Images/SaveSlots/" + infos.filename + ".png");
        }


        saveGames = new List<DisplayInfos>();
        if (autoSaveGameInfos != null)
        {
            //Lösche autosave
            System.IO.File.Delete(path + "SaveGames/" + autoSaveGameInfos.filename+ ".txt");
            System.IO.File.Delete(path + "Images/SaveSlots/a.png");
            autoSaveGameInfos = null;
        }
        
    }

    /// <summary>
    /// Header of one save file, stored as the first line of the file. Sorting uses dateReal with
    /// the newest first.
    /// </summary>
    public class DisplayInfos : IComparable<DisplayInfos>
    {
        #region Variables

        /// <summary>
        /// Filename stem without extension, shared by the .txt save and the .png screenshot.
        /// </summary>
        public string filename;        
        public string title;
        public int sceneIndex;
        public string screenshotFile;
        public float timePlayed;
        public int progress;        
        public string date;
        public DateTime dateReal;
        /// <summary>
        /// Stored as 0 or 1 so the header string holds a plain number. The NoSaveAllowed property
        /// reads any value other than 1 as false.
        /// </summary>
        public int _noSaveAllowed;
        public string walkMeshes;

        public string diaryInfos;
        #endregion

        #region Constructors

        public DisplayInfos()
        {
            filename="a";
            title = "a";
            sceneIndex = 0;
            screenshotFile = "a";
            timePlayed = 0;
            progress=33;
            walkMeshes = string.Empty;
            diaryInfos = string.Empty;
            _noSaveAllowed = 0;
            date = System.DateTime.Today.ToShortDateString() + "-" + System.DateTime.Now.ToLongTimeString();
            dateReal = System.DateTime.Now;

        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Reverses the date order. For example, a header from a later time compares as smaller and
        /// so sorts ahead of an earlier one.
        /// </summary>
        public int CompareTo(DisplayInfos other)
        {
            return -1 * dateReal.CompareTo(other.dateReal);
        }

        /// <summary>
        /// Returns the string to save in txt file
        /// </summary>
        public string GetString()
        {
            // Eleven fields joined by '?'. No field may contain '?', or every later field shifts
            // when LoadFromString splits the line.
            return filename + "?" + title + "?" + sceneIndex + "?" + screenshotFile + "?" + timePlayed + "?" + progress+"?"+_noSaveAllowed+"?"+date+"?"+walkMeshes+"?"+diaryInfos+"?"+dateReal.ToUniversalTime();
        }

        public void LoadFromString(string text)
        {
            // Reads indexes 0 to 10, so the text needs at least ten '?' separators; fewer make the
            // indexing below throw.
            string[] values = text.Split("?"[0]);

            filename = values[0];

            // A blank or whitespace-only title is shown as a placeholder.
            if (values[1].Trim() == string.Empty)
            {
                title = "- - - Kein Name - - -";
            }
            else
            {
                title = values[1];
            }

            int noSaveInt = 0;

            // A non-numeric field falls back to 0, which means saving is allowed.
            if (int.TryParse(values[6], out noSaveInt))
            {
                _noSaveAllowed = noSaveInt;
            }
            else
            {
                _noSaveAllowed = 0;
            }



            screenshotFile = values[3];
            date = values[7];
            walkMeshes = values[8];
            diaryInfos = values[9];
            // Sets the culture for the whole thread, not just this call, and it stays invariant
            // afterwards. The date conversion and the float.Parse below depend on it.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

            print(values[10]);
            try
            {
                // The stored time is UTC and is converted back to local time. If parsing fails,
                // dateReal keeps the constructor's DateTime.Now.
                dateReal = Convert.ToDateTime(values[10]).ToLocalTime();
            }
            catch (Exception)
            {
                Debug.Log("Not able to Convert ");

            }

            timePlayed = float.Parse(values[4]);
        }

        /// <summary>
        /// Maps the stored integer flag to a bool and back.
        /// </summary>
        public bool NoSaveAllowed
        {
            get
            {
                if (_noSaveAllowed == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (value)
                {
                    _noSaveAllowed = 1;
                }
                else
                {
                    _noSaveAllowed = 0;
                }
            }
        }
        #endregion
    }

    public class NewSaveGame
    {
        public DisplayInfos displayInfo;


    }
    public class SaveGame
    {
        #region Variables
        /// <summary>
        /// The '|'-separated state string built by UpdateSaveGame and split by LoadFromSlot.
        /// </summary>
        public string data;

        public DisplayInfos infos;

        public string quest;
        public string tut;
        #endregion

        #region Constructors
        public SaveGame()
        {
            infos = new DisplayInfos();
        }

        public SaveGame(string _data)
        {
            data = _data;
            infos = new DisplayInfos();
        }
        #endregion

        #region Public Methods

        public int CompareTo(SaveGame other)
        {
            return infos.CompareTo(other.infos);
        }
        /// <summary>
        /// gibt die zu speichernden Daten zurück
        /// </summary>
        public string[] SaveString()
        {
            string[] buffer = new string[4];

            buffer[0] = infos.GetString();
            buffer[1] = data;
            buffer[2] = quest;
            buffer[3] = tut;

            return buffer;
        }

        /// <summary>
        /// Refreshes the quest state, clears tut and stamps the current time. The data string is
        /// left unchanged.
        /// </summary>
        public void GetCurrentData()
        {
            quest = Data.questManager.SaveQuest();
            tut = string.Empty;
            infos.date = System.DateTime.Today.ToShortDateString() +" - " + DateTime.Now.ToLongTimeString();
            infos.dateReal = DateTime.Now;
        }

        /// <summary>
        /// Same layout as SaveString, but the header comes from the static autoSaveGameInfosToSave
        /// and not from this object's infos.
        /// </summary>
        public string[] SaveStringAuto()
        {
            string[] buffer = new string[4];

            buffer[0] = autoSaveGameInfosToSave.GetString();
            buffer[1] = data;
            buffer[2] = quest;
            buffer[3] = tut;

            return buffer;
        }
        #endregion
    }

    #endregion


    /// <summary>
    /// Clears Temp files and marks no slot as active.
    /// </summary>
    public static void ResetActiveSaveInfo()
    {
        DeleteTempDirectory();
        SaveGameManager.activeSlot = -1;
    }
    #region Temp

    /// <summary>
    /// Gives files in the new save name. Temp files are copied under the new prefix, and SaveGames
    /// files with the old prefix are renamed.
    /// </summary>
    public static void SaveTempFiles(string prefix, string oldPrefix)
    {
        string path = string.Empty;

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            path = Application.persistentDataPath + "/";
        }
        else
        {
            path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            path = path.Substring(0, path.LastIndexOf('/')) + "/Documents/";

            path =Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) +"/"+Data.gameData.gameName;
            if (Data.gameData.versionState!=GameManagerData.VersionState.Release)
            {
                path = path + "_" + Data.gameData.versionNumber + "/";
            }
            else
                path += "/";
        }

        if (!Directory.Exists(path + "SaveGames/"))
        {
            Directory.CreateDirectory(path + "SaveGames/");
        }

        // Copies overwrite existing files, so Temp contents replace same-named files under the new
        // prefix.
        if (Directory.Exists(path + "SaveGames/Temp"))
        {
            DirectoryInfo di = new DirectoryInfo(path + "SaveGames/Temp");
            FileInfo[] fi = di.GetFiles();
            foreach (FileInfo file in fi)
            {
                file.CopyTo(path + "SaveGames/" + prefix + file.Name, true);
            }
        }

        DirectoryInfo mainDirectory = new DirectoryInfo(path + "SaveGames");
        FileInfo[] mainFiles = mainDirectory.GetFiles();

        print(oldPrefix);

        foreach (FileInfo file in mainFiles)
        {
            print(file.Name);
            // Matches files whose names start with oldPrefix. For example, oldPrefix "X" and file
            // "X_map.dat" become prefix + "_map.dat".
            if (oldPrefix != prefix && (file.Name.Length >= oldPrefix.Length) && (file.Name.Substring(0, oldPrefix.Length) == oldPrefix))
            {
                // An existing target is not overwritten, but the old file is still deleted.
                string testName=path + "SaveGames/" + prefix + file.Name.Substring(oldPrefix.Length, file.Name.Length - oldPrefix.Length);
                if (!System.IO.File.Exists(testName))
                {
                    file.CopyTo(path + "SaveGames/" + prefix + file.Name.Substring(oldPrefix.Length, file.Name.Length - oldPrefix.Length));
                }
                file.Delete();
            }
        }
    }

    /// <summary>
    /// Removes the Temp folder under SaveGames along with its files.
    /// </summary>
    public static void DeleteTempDirectory()
    {
        string path = string.Empty;

        #region getPath
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            path = Application.persistentDataPath + "/";
        }
        else
        {
            path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            path = path.Substring(0, path.LastIndexOf('/')) + "/Documents/";

            path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/" + Data.gameData.gameName;
            if (Data.gameData.versionState != GameManagerData.VersionState.Release)
            {
                path = path + "_" + Data.gameData.versionNumber + "/";
            }
            else
                path += "/";
        }
        #endregion

        if (!Directory.Exists(path + "SaveGames/"))
        {
            Directory.CreateDirectory(path + "SaveGames/");
        }

        if (Directory.Exists(path + "SaveGames/Temp"))
        {
            DirectoryInfo di = new DirectoryInfo(path + "SaveGames/Temp");
            FileInfo[] fi = di.GetFiles();
            foreach (FileInfo file in fi)
            {
                file.Delete();
            }

            // Directory.Delete without the recursive flag needs an empty folder, so any subfolder
            // inside Temp makes this throw.
            Directory.Delete(path + "SaveGames/Temp");
        }
    }
    #endregion


    /// <summary>
    /// Reads only the header line of each save, sorts the slots newest first, starts loading the
    /// pictures, and loads the autosave header separately.
    /// </summary>
    public static void LoadSaveGameInfos()
    {
        string path = string.Empty;

        #region GetPath
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            path = Application.persistentDataPath + "/";
        }
        else
        {
            path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            path = path.Substring(0, path.LastIndexOf('/')) + "/Documents/";

            path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/" + Data.gameData.gameName;
            if (Data.gameData.versionState != GameManagerData.VersionState.Release)
            {
                path = path + "_" + Data.gameData.versionNumber + "/";
            }
            else
                path += "/";
        }
        #endregion

        if (!Directory.Exists(path + "SaveGames"))
        {
            Directory.CreateDirectory(path + "SaveGames");
        }


        DirectoryInfo inf = new DirectoryInfo(path + "SaveGames");
        FileInfo[] fileInf = inf.GetFiles();
        List<string> importantNames = new List<string>();

        print("[ LOADING! ] " + path + "SaveGames");
        print("Savegames Found: ");

        foreach (FileInfo file in fileInf)
        {
            int nameLength = file.FullName.Length;
            // Keeps .txt files whose fifth-from-last character is not 'e'.
            // "saveGame_LH2_autoSave.txt" ends in "e.txt" and is therefore excluded.
            if (file.FullName.Substring(nameLength - 3, 3) == "txt" && file.FullName.Substring(nameLength - 5,1)!="e")
            {
                print(file.FullName);
                importantNames.Add(file.FullName);
            }
        }


        // Two extra entries are reserved for the autosave picture and the free-slot image.
        pictures = new Texture2D[importantNames.Count + 2];

        saveGames = new List<DisplayInfos>();
        int counter = 0;
        foreach (string name in importantNames)
        {
           
     

                //Lade in Datei

                if (File.Exists(name))
                {
                    // Lese Zeilen aus
                    string buffer = string.Empty;
                    try
                    {
                        string line;
                        StreamReader theReader = new StreamReader(name, Encoding.Default);

                        int index = 0;
                        using (theReader)
                        {
                            // Stops after the first line unless it is empty. Only the line at
                            // index 0 is ever kept.
                            do
                            {
                                line = theReader.ReadLine();

                                if (line != null && index == 0)
                                {
                                    buffer = line;
                                }
                                index++;

                            }
                            while (line != null && buffer == string.Empty);

                            theReader.Close();
                        }
                    }

                    catch (Exception) { }

                    DisplayInfos saveInfo = new DisplayInfos();

                    // A read error leaves buffer empty, and LoadFromString then needs fields that
                    // are not there.
                    saveInfo.LoadFromString(buffer);
                    saveGames.Add(saveInfo);

                    counter++;
                }
        }

        for (int k = 0; k < saveGames.Count; k++)
        {
            print(saveGames[k].dateReal.ToString());
        }

        // Uses DisplayInfos.CompareTo, so index 0 is the newest save.
        saveGames.Sort();


        for (int k = 0; k < saveGames.Count; k++)
        {
            print(saveGames[k].dateReal.ToString());
        }




        counter = 0;
        foreach (DisplayInfos info in saveGames)
        {

            print(path + "Images/SaveSlots/"+info.filename);
            // Runs after sorting so each picture index matches its slot's position in saveGames.
            slave.LoadPicture(counter, path + "Images/SaveSlots/"+info.filename);

            counter++;
        }

        // The autosave is read the same way but stored apart from saveGames.
        if (File.Exists(path + "SaveGames/saveGame_LH2_autoSave.txt"))
        {
            print("AutoSaveGefunden");

            string buffer = string.Empty;
            try
            {
                string line;
                StreamReader theReader = new StreamReader(path + "SaveGames/saveGame_LH2_autoSave.txt", Encoding.Default);

                int index = 0;
                using (theReader)
                {
                    do
                    {
                        line = theReader.ReadLine();

                        if (line != null && index == 0)
                        {
                            buffer = line;
                        }
                        index++;

                    }
                    while (line != null && buffer == string.Empty);

                    theReader.Close();
                }
            }

            catch (Exception) { }

            autoSaveGameInfos = new DisplayInfos();

            autoSaveGameInfos.LoadFromString(buffer);

            print(path + "Images/SaveSlots/a");
            // Goes into the second-to-last entry, which was reserved for the autosave.
            slave.LoadPicture(pictures.Length-2, path + "Images/SaveSlots/a");
        }
        else
        {
            autoSaveGameInfos = null;
        }

        // The last entry always holds the free-slot image from Resources, even when there is no
        // autosave.
        pictures[pictures.Length - 1] = (Texture2D)Resources.Load("Images/SaveSlots/FreeSlot");


        print("Anzahl geladener SavegameInfos: " + saveGames.Count);
    }

    /// <summary>
    /// Waits for the shared www request to finish and then keeps its texture in loadedTexture.
    /// </summary>
    static IEnumerator LoadPicture()
    {
        yield return www;
        loadedTexture = www.texture;

    }

    /// <summary>
    /// Writes each entry as one line. A null quest or tut gives an empty line, so the file keeps
    /// its four-line layout.
    /// </summary>
    static void WriteAllLines(string file, string[] buffer)
    {
        using (StreamWriter outfile = new StreamWriter(file))
        {
            for (int i = 0; i < buffer.Length; i++)
            {
                outfile.WriteLine(buffer[i]);
            }
            outfile.Close();
        }
    }
}
