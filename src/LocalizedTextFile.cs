/*
 * Loads the line table for the active text language into Data.aText. It first looks for an
 * external file in Documents/ExternResources below an app folder, which is persistentDataPath on
 * iOS and Android and derived from dataPath elsewhere. If that file exists, it reads it line by
 * line; otherwise it loads a TextAsset from Resources/Screenplays and splits it on newlines.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Text;
using System;

public class LocalizedTextFile : LocalizedObject 
{
	// Use this for initialization
	void Awake()
	{
		content = "text";
	}
	
	public override void SetContent ()
	{
		print ("LOAD LOCA");
		string appPath = string.Empty;
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			appPath = Application.persistentDataPath + "/"; 	
		else
		{
			// Drops the last five characters of dataPath, then everything from the last slash on:
			// "/x/y/App_Data" becomes "/x/y/App", then "/x/y".
			appPath = Application.dataPath.Substring(0, Application.dataPath.Length-5);
			appPath = appPath.Substring(0,appPath.LastIndexOf('/'));
		}

		print (appPath + "/Documents/ExternResources/loca_" + LocalizationOptionsManager.GetAliasOfActiveContent("text") + ".txt");
		if(File.Exists(appPath + "/Documents/ExternResources/loca_" + LocalizationOptionsManager.GetAliasOfActiveContent("text") + ".txt"))
		{
			print("EXTERN");
			ArrayList lines = new ArrayList();
			// Read errors are swallowed, so lines read before a failure are kept and Data.aText
			// may be partial or empty.
			try
			{
				// The external file is decoded with the system default encoding, while the
				// resource path decodes as UTF-8.
				StreamReader sr = new StreamReader(appPath + "/Documents/ExternResources/loca_" + locaPath + ".txt", Encoding.Default);
				using(sr)
				{
			        string line;
			        do
			        {
		                line = sr.ReadLine();
		                if(line!=null)
		                {
		                    lines.Add(line);		
		                }
			        }
		            while(line!=null);
		 
		            sr.Close();
					
				}
			}
			catch(Exception)
			{
			}
		    // One array entry per line, with line terminators already stripped by ReadLine.
		    Data.aText = new string[lines.Count];
		 
		    for(int i = 0; i < lines.Count; i++)
		    {
				Data.aText[i] = lines[i] as string;
		    }
		}
		else
		{
			print(appPath + locaPath);
			TextAsset txtLocaFile = (TextAsset)Resources.Load("Screenplays/loca_" + locaPath, typeof(TextAsset));
			if( txtLocaFile == null )
			{
				// A missing resource aborts with an exception instead of leaving Data.aText
				// unchanged.
				throw new Exception("LocaDatei: " + appPath + locaPath + " konnte nicht geladen werden!");
			}
			
			string strRead = System.Text.Encoding.UTF8.GetString(txtLocaFile.bytes);
			// Splits on '\n' only, so files with CRLF endings keep a trailing '\r' on each entry,
			// unlike the external path.
			Data.aText = strRead.Split("\n"[0]);
		}
	}
}
