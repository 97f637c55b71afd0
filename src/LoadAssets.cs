using UnityEngine;
using System.Collections.Generic;

/// <summary> Loader of the language bundles that need a download (Data.loadAssets). Keeps Data.bundlesLoaded. </summary>
public class LoadAssets : MonoBehaviour
{
    void Awake()
    {
        Data.loadAssets = this;
        Data.bundlesLoaded = new Dictionary<string, bool>();
        LocalizationData locaData = (LocalizationData)Resources.Load("GamePrefs/LMData");
        if (locaData != null)
        {
            foreach (Localization.UsedLanguage language in locaData.supportedLanguages)
            {
                Data.bundlesLoaded[language.alias] = !language.downloadNeeded;
            }
        }
    }

    /// <summary> Tells the player that the language must be downloaded first, if it is not loaded. Downloads are not part of this build. </summary>
    public void AlertBeforeDownload(bool loaded, string alias)
    {
        if (!loaded)
        {
            print("Die Sprache \"" + alias + "\" muss erst heruntergeladen werden.");
        }
    }
}
