/*
 * Lets the player rub away a texture shown on a display object, clearing only alpha along the
 * dragged path, and keeps the result as PNG bytes in .my files. Awake builds the Temp save folder
 * and seeds a Temp file named after game_tag from the source texture on first run. The Start
 * coroutine then loads either the active slot's copy or that Temp file, writes it back to Temp,
 * shows it on display and works out the sampling area Border. Each Update raycasts the cursor,
 * erases between the previous and current texture points while the button is held, and starts
 * countPixels, which marks the game solved once enough sampled pixels are nearly clear. Release
 * and solving both write the texture back to Temp; SpecialFunction deletes, creates or renames
 * save files by prefix.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;


/// <summary>
/// WipeMiniGame
/// </summary>
public class WipeMiniGame : MiniGame
{
	/// <summary>
	/// Base name for this game's files: the Temp copy is game_tag plus ".my", and a slot copy is
	/// the slot's filename followed by game_tag and ".my".
	/// </summary>
	public string game_tag;

	Color[] pixelcolors;
	string prefix;
	string prefixLoad;
	public Texture2D texture0, englishTexture;
	Texture2D texture;
	int index;

	public int position_x;
	public int position_y;

	public GameObject test;

	Vector2 drag_start;
	Vector2 drag_end;
	Vector2 pre_drag;
	public Eraser eraser;

	/// <summary>
	/// Static, so every instance adds to the same total; nothing in this class resets it.
	/// </summary>
	public static float wipedAmount = 0;

	[System.Serializable]
	public class Eraser
	{
		/// <summary>
		/// Passed as the radius, so a dab clears a disc about twice this many pixels across.
		/// </summary>
		public float width = 50;
		/// <summary>
		/// Scales the falloff: at the stroke centre the falloff is about 0.943, so one pass with
		/// 0.3 removes roughly 28% of the remaining alpha.
		/// </summary>
		public float sharpness = 0.3f;
	}

	public enum Action
	{
		Edit,
		Delete,
		Create,
	}

	public static byte[] bytes;
	/// <summary>
	/// Static buffer holding the last PNG encoding written by any instance.
	/// </summary>
	public static byte[] cloneTexture;

	enum ScreenMode
	{
		fullScreen,
		partialScreen,
		higherThanScreen,
		widerThanScreen,
	}

	ScreenMode screenMode;
	/// <summary>
	/// Width and height in pixels that countPixels samples, set after the texture loads.
	/// </summary>
	Vector2 Border;
	/// <summary>
	/// Compared with the count of clear samples in countPixels; Awake clamps it to 0–99.
	/// </summary>
	public float completionPercentage = 75f;
	public string path;
	public Texture overTexture;
	public Texture activeTexture;
	/// <summary>
	/// Lets a drag that began off the display start erasing once the cursor reaches it.
	/// </summary>
	public bool allowOutsideStart;
	/// <summary>
	/// True when the Temp file already existed at Awake; the loader then reuses Temp instead of the
	/// slot file.
	/// </summary>
	bool initialized;

	public GameObject display;
	/// <summary>
	/// Optional collider that counts as hovering, for the cursor and drag tracking, but never
	/// erases.
	/// </summary>
	public GameObject fakeDisplay;
	public bool ready;
	public bool endAfterSolved = false;
	public bool solved;
	bool isActive = false;

	private void Awake()
	{
		//set path
		path = Application.persistentDataPath + "/SaveGames/Temp/";

		print(path);
		// Mobile uses persistentDataPath; desktop uses Documents plus the game name, with an
		// underscore and the version number when not a Release build; both then get SaveGames/Temp
		// appended with backslashes turned into slashes.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			path = Application.persistentDataPath + "/";
		}

		else
		{
			//write documents path
			path = Environment.GetFolderPath(
						Environment.SpecialFolder.MyDocuments) + "/" + Data.gameData.gameName;
			if (Data.gameData.versionState != GameManagerData.VersionState.Release)
			{

				path += ("_" + Data.gameData.versionNumber + "/");
			}
			else
			{
				path += "/";
			}
		}

		path += "/SaveGames/Temp/";
		path = path.Replace("\\", "/");

		if (!Directory.Exists(path))
		{
			Directory.CreateDirectory(path);

		}

		prefixLoad = game_tag;

		bool found = false;

		string filename = game_tag;
		// On first run the Temp file is seeded from the source texture, using englishTexture only
		// when it is set and the active "graphic" content alias is "en".
		if (!File.Exists(path + filename + ".my")) //this is first startup
		{
			initialized = false;

			print(filename);
			if(englishTexture != null && LocalizationOptionsManager.GetAliasOfActiveContent("graphic") == "en")
				cloneTexture = englishTexture.EncodeToPNG();
			else
				cloneTexture = texture0.EncodeToPNG();

			File.WriteAllBytes(path + filename + ".my", cloneTexture);

		}
		else//start with previous configuration
		{
			initialized = true;
		}


		if(completionPercentage >= 100)
		{
			completionPercentage = 99;
		}

		if(completionPercentage < 0)
		{
			completionPercentage = 0;
		}
	}

	/// <summary>
	/// Loading runs as a coroutine because the WWW read is awaited with yield.
	/// </summary>
	public override void Start()
	{
		StartCoroutine("StartGameSpecial");
	}

	IEnumerator StartGameSpecial()
	{
		//load texture directly from disk 
		//configure path	
		path = Application.persistentDataPath + "/SaveGames/";

		print(path);


		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			path = Application.persistentDataPath + "/";
		}
		else
		{
			path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
			path = path.Substring(0, path.LastIndexOf('/')) + "/Documents/";

			//write documents path
			path = Environment.GetFolderPath(
						Environment.SpecialFolder.MyDocuments) + "/" + Data.gameData.gameName;
			if (Data.gameData.versionState != GameManagerData.VersionState.Release)
			{
				path += ("_" + Data.gameData.versionNumber + "/");
			}
			else
			{
				path += "/";
			}
		}

		path += "SaveGames/";
		path = path.Replace("\\", "/");

		print("ActiveSlot: " + SaveGameManager.activeSlot);

		WWW www;

		// The slot file is used only when Temp was freshly seeded, slots exist, a slot is active
		// and that file exists; otherwise the Temp file from Awake is read.
		if (!initialized && SaveGameManager.saveGames != null && SaveGameManager.saveGames.Count > 0 && SaveGameManager.activeSlot != -1 && File.Exists(path + SaveGameManager.saveGames[SaveGameManager.activeSlot].filename + game_tag + ".my"))
		{
			www = new WWW("file:///" + path + SaveGameManager.saveGames[SaveGameManager.activeSlot].filename + game_tag + ".my");
		}
		else
		{
			www = new WWW("file:///" + path + "Temp/" + prefixLoad + ".my");
		}


		// From here on path points at Temp, where Update and countPixels save.
		path = path + "Temp/";

		yield return www;

		texture = www.texture;
		// Copying the loaded bytes into Temp makes later reloads start from the slot's state.
		File.WriteAllBytes(path + prefixLoad + ".my", www.bytes);

		display.GetComponent<Renderer>().material.mainTexture = texture;

		if (UnityEngine.Screen.width <= texture.width && UnityEngine.Screen.height <= texture.height)
		{
			screenMode = ScreenMode.fullScreen;
		}
		else if (UnityEngine.Screen.width > texture.width && UnityEngine.Screen.height > texture.height)
		{
			screenMode = ScreenMode.partialScreen;
		}
		else if (UnityEngine.Screen.width > texture.width && UnityEngine.Screen.height <= texture.height)
		{
			screenMode = ScreenMode.higherThanScreen;
		}
		else if (UnityEngine.Screen.width <= texture.width && UnityEngine.Screen.height > texture.height)
		{
			screenMode = ScreenMode.widerThanScreen;
		}

		// Each axis ends up as the smaller of screen and texture size: a 1920×1080 screen with a
		// 1024×2048 texture gives Border (1024, 1080).
		switch (screenMode)
		{
			case ScreenMode.fullScreen:
				Border.x = UnityEngine.Screen.width;
				Border.y = UnityEngine.Screen.height;
				break;

			case ScreenMode.partialScreen:
				Border.x = texture.width;
				Border.y = texture.height;
				break;

			case ScreenMode.higherThanScreen:
				Border.x = texture.width;
				Border.y = UnityEngine.Screen.height;
				break;

			case ScreenMode.widerThanScreen:
				Border.x = UnityEngine.Screen.width;
				Border.y = texture.height;
				break;
		}
	}

	/// <summary>
	/// Gives the virtual mouse this game's mode and reports action 13 for this object, whose name
	/// must parse as an int, then CloseHard(true) clears isActive and leaves the MiniGame state.
	/// </summary>
	public override void StartGame()
	{
		Data.objectSelectionScript.DeblockSelection(false, false, true);
		CheckOptions();
		isActive = true;

		ready = true;
		Data.mouse.mouseModus = this.mouseModus;
		ScriptInterpreter.SetAction(int.Parse(this.gameObject.name), 13);
		CloseHard(true);
	}

	public override void ActionInput(bool down)
	{
	}

	public override void AbortInput()
	{
		AbortInput(true);
	}

	/// <summary>
	/// user wants to abort the game; it will fail
	/// </summary>
	public override void AbortInput(bool switchGameState)
	{
		CloseHard(switchGameState);
	}

	/// <summary>
	/// close down any currently running game hard
	/// </summary>
	public override void CloseHard(bool switchGameState)
	{
		isActive = false;
		// The overall state changes only when it is currently MiniGame, so repeated calls are
		// harmless.
		if (switchGameState && Data.overallGameState == Data.GameState.MiniGame)
		{
			Data.ChangeOverallGameState(Data.GameState.CloseUp);
		}
	}

	public void MenuInput(int componentIndex)
	{
	}

	/// <summary>
	/// The secondary action aborts the game and switches the game state.
	/// </summary>
	public override void Action2Input()
	{
		AbortInput();
	}

	public override void HorizontalInput(float horizontal)
	{
	}

	public override void VerticalInput(float vertical)
	{
	}

	public override void PointInput(Vector3 point, bool down)
	{
	}

	public override void Horizontal2Input(float horizontal)
	{
	}

	public override void Vertical2Input(float vertical)
	{
	}

	/// <summary>
	/// Priority: Options windows, like timeofday and controls, are more 
	/// important than mini-games like this.
	/// </summary>
	public void CheckOptions()
	{
		// A gamepad disables the virtual mouse; otherwise this game's mouse mode is restored, and
		// selection is unblocked either way.
		if (Options.isGamepadControl())
		{
			Data.mouse.mouseModus = VirtualMouse.MouseModus.Disabled;
		}
		else
		{
			Data.mouse.mouseModus = this.mouseModus;
		}
		Data.objectSelectionScript.DeblockSelection(false, false, true);
	}

	/// <summary>
	/// the options have got changed; we must check if the mouse must switch
	/// back to gamepad or if it can switch to the normal selection rendom 
	/// distance modus
	/// </summary>
	public override void OptionsGotChanged()
	{
		CheckOptions();
	}

	void Erase(Vector2 pos1, Vector2 pos2)
	{

		// A zero pos2 means there is no previous point, as after a release, so a single dab is
		// made at pos1.
		if (pos2 == Vector2.zero)
		{
			pos2 = pos1;
		}

		Wipe_away(pos1, pos2, eraser.width, Color.clear, eraser.sharpness, texture);
		// Apply pushes the changed pixels to the GPU so the display shows them.
		texture.Apply();
	}

	/// <summary>
	/// Takes the box around the segment from–to widened by radius and clamped to the texture, then
	/// blends each pixel within radius+1 of the segment toward color by falloff times sharp.
	/// Example: from (10,10), to (30,10), radius 5 gives x 5–35 and y 5–15, a 30×10 block.
	/// </summary>
	static Texture2D Wipe_away(Vector2 from, Vector2 to, float radius, Color color, float sharp, Texture2D tex)
	{
		float _r,_g,_b,_a;
		float width = radius * 2;
		int xbegin = (int)(Mathf.Floor(Mathf.Clamp(Mathf.Min(from.x, to.x) - radius, 0, tex.width)));
		int ybegin = (int)(Mathf.Floor(Mathf.Clamp(Mathf.Min(from.y, to.y) - radius, 0, tex.height)));
		int xend = (int)(Mathf.Floor(Mathf.Clamp(Mathf.Max(from.x, to.x) + radius, 0, tex.width)));
		int yend = (int)(Mathf.Floor(Mathf.Clamp(Mathf.Max(from.y, to.y) + radius, 0, tex.height)));
		int w = xend - xbegin;
		int h = yend - ybegin;
		float distance = radius * radius;
		// Comparing squared distances skips the square root for pixels outside the stroke.
		float maxDistance = (radius + 1) * (radius + 1);	//Gaussian Falloff
		Color[] pixels = tex.GetPixels(xbegin, ybegin, w, h, 0);
		Vector2 offset = new Vector2(xbegin, ybegin);
		for (int yy = 0; yy < h; yy++)
		{
			for (int xx = 0; xx < w; xx++)
			{
				Vector2 current = new Vector2(xx, yy) + offset;
				Vector2 pc = current + new Vector2(0.5f, 0.5f);
				// Each pixel is measured from its centre to the nearest point on the segment, so
				// the stroke has rounded ends.
				float dist = (pc - NearestPoint(from, to, pc)).sqrMagnitude;
				if (dist > maxDistance)
					continue;
			//Gaussian Falloff
				dist = GaussFalloff(Mathf.Sqrt(dist), radius) * sharp;

				Color final_color;
				
				if (dist > 0)
				{
					final_color = Color.Lerp(pixels[yy * w + xx], color, dist);
				}
				else
				{
					final_color = pixels[yy * w + xx];
				}

				// The original RGB is put back after blending, so only alpha moves toward clear.
				_r = pixels[yy * w + xx].r;
				_g = pixels[yy * w + xx].g;
				_b = pixels[yy * w + xx].b;

				pixels[yy * w + xx] = final_color;
				pixels[yy * w + xx].r = _r;
				pixels[yy * w + xx].g = _g;
				pixels[yy * w + xx].b = _b;
				
				_a = pixels[yy * w + xx].a;

				// Every pixel still mostly opaque and not near black after the blend adds
				// radius×sharp to the shared total.
				if (_a > 0.005 && _r > 0.05 && _g > 0.05 && _b > 0.05)
				{
					wipedAmount = wipedAmount + (radius*sharp);
				}
			}
		}
		tex.SetPixels(xbegin, ybegin, w, h, pixels, 0);
		return tex;
		

	}

	public override void Update()
	{
		// Input is handled only once the texture has loaded and ready is set.
		if (texture != null && ready)
		{
			// Equivalent to not (solved and endAfterSolved): interaction stops after solving only
			// when endAfterSolved is set.
			if (!solved && endAfterSolved || !endAfterSolved)
			{
				Ray ray = CameraManager.ActiveCamSetting.GetComponent<Camera>().ScreenPointToRay(Data.mouse.cursorPosition);

				Rect overlayRect = new Rect(position_x, position_y, texture.width, texture.height);
				Vector2 vMousePos = Input.mousePosition;
				vMousePos.y = Screen.height - vMousePos.y;
				RaycastHit hit;
				bool hover = false;
				bool direct = false;

				if (Physics.Raycast(ray, out hit, 1000.0f))
				{
					if (hit.collider.gameObject == display)
					{
						if (overTexture)
							Data.mouse.SetCursor("WipeInActive", overTexture);

						hover = true;
						direct = true;
					}
					else if (fakeDisplay != null)
					{
						if (hit.collider.gameObject == fakeDisplay)
						{
							if (overTexture)
								Data.mouse.SetCursor("WipeInActive", overTexture);
							hover = true;
						}
					}
				}

				if (Input.GetMouseButtonDown(0) || Input.GetButtonDown("Action"))
				{
					if (!solved || !endAfterSolved)
						StartGame();

					if (hover)
					{
						Data.mouse.SetCursor("WipeActive", activeTexture);
						//start
						drag_start = new Vector3(hit.textureCoord.x * texture.width, hit.textureCoord.y * texture.height);
						drag_end = new Vector3(hit.textureCoord.x * texture.width, hit.textureCoord.y * texture.height);
					}
					else
					{
						drag_start = Vector3.zero;
					}
				}

				if (Input.GetMouseButton(0) || Input.GetButton("Action"))
				{
					// Without allowOutsideStart, a drag begun off the display does nothing;
					// returning early also leaves pre_drag unchanged.
					if (drag_start == Vector2.zero && !allowOutsideStart)
					{
						return;
					}
					else if (hover)
					{
						Data.mouse.SetCursor("WipeActive", activeTexture);
						if (allowOutsideStart && drag_start == Vector2.zero)
						{
							drag_start = new Vector3(hit.textureCoord.x * texture.width, hit.textureCoord.y * texture.height);
						}
						drag_end = new Vector3(hit.textureCoord.x * texture.width, hit.textureCoord.y * texture.height);
					}
					// Erasing only happens on the real display, along the segment from last
					// frame's point to this one, and the pixel count restarts on every such frame.
					if (direct)
					{
						Erase(drag_end, pre_drag);
						StartCoroutine("countPixels");
					}

				}

				if (Input.GetMouseButtonUp(0) || Input.GetButtonUp("Action"))
				{
					Data.mouse.SetCursor("normal");
					// The texture is saved to Temp only if a drag was under way.
					if (drag_start != Vector2.zero)
					{
						drag_start = Vector3.zero;
						drag_end = Vector3.zero;
						cloneTexture = texture.EncodeToPNG();
						File.WriteAllBytes(path + prefixLoad + ".my", cloneTexture);
						prefix = game_tag;
						prefixLoad = prefix;
					}
					CloseHard(true);
				}


				// Kept as the start of next frame's erase segment.
				pre_drag = drag_end;
			}
		}
	}

	/// <summary>
	/// Samples a grid with steps of Border/10, truncated, so Border must be at least 10 per axis.
	/// It counts samples whose alpha, rounded to two decimals, is at most 0.2. Border (1024, 1080)
	/// gives steps 102 and 108, so 11×10 samples. The first time the count reaches
	/// completionPercentage it saves, marks solved and reports action 11. The whole scan runs
	/// before the single yield.
	/// </summary>
	IEnumerator countPixels()
	{
		int debug = 0;
		int counter = 0;
		for (int i = 0;
			i < Border.x;
			i += (int)(Border.x / 10.0f))
		{
			for (int j = 0;
				j < Border.y;
				j += (int)(Border.y / 10.0f))
			{
				float alpha = texture.GetPixel(i, j).a * 100;
				alpha = Mathf.Round(alpha);
				alpha = alpha / 100;

				if (alpha <= 0.2)
				{
					counter++;
				}

				if (counter >= completionPercentage && !solved)
				{
					drag_start = Vector3.zero;
					drag_end = Vector3.zero;
					cloneTexture = texture.EncodeToPNG();
					File.WriteAllBytes(path + prefixLoad + ".my", cloneTexture);
					prefix = game_tag;
					solved = true;
						isActive = false;
					prefixLoad = prefix;
					ScriptInterpreter.SetAction(int.Parse(this.gameObject.name), 11);
					Debug.Log("Genug gewischt!");
					// Only the inner loop ends here; solved keeps the outer loop from triggering
					// again.
					break;
				}

				debug++;
			}
		}
		yield return 0;

		Debug.Log(counter);
	}

	/// <summary>
	/// Projects point onto the segment and clamps it to the segment's length; a zero-length segment
	/// returns its start. Segment (0,0)–(10,0): point (4,3) gives (4,0), and point (15,2) gives
	/// (10,0).
	/// </summary>
	static Vector2 NearestPoint(Vector2 lineStart, Vector2 lineEnd, Vector2 point)
	{
		Vector2 line_dir = lineEnd - lineStart;
		if (line_dir == Vector2.zero)
			return lineStart;
		Vector2 line_norm = Normalize(line_dir);
		// The divisor is 1 for a normalised direction, so scalar is just the projection length.
		float scalar = Vector2.Dot(point - lineStart, line_norm) / Vector2.Dot(line_norm, line_norm);
		return lineStart + Mathf.Clamp(scalar, 0.0f, line_dir.magnitude) * line_norm;
	}

	static Vector2 Normalize(Vector2 p)
	{
		float mag = p.magnitude;
		return p / mag;
	}

	static float GaussFalloff(float distance, float inRadius)
	{
		// Gives about 0.943 at the centre and about 0.0026 at distance equal to inRadius, clamped
		// to 0–1.
		return Mathf.Clamp01(Mathf.Pow(360.0f, -Mathf.Pow((distance / inRadius), 2.5f) - 0.01f));
	}

	/// <summary>
	/// Builds the SaveGames folder, not Temp, with the same platform rules as Awake and creates it
	/// if needed. Delete removes files whose names start with prefix; Create makes five empty files
	/// named prefix, index, ".my", index; Edit renames files starting with para1 to para2 plus
	/// their extension.
	/// </summary>
	void SpecialFunction(Action action, string para1, string para2)
	{
		path = Application.persistentDataPath + "/SaveGames/Temp/";
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			path = Application.persistentDataPath + "/";
		}
		else
		{
			path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
			path = path.Substring(0, path.LastIndexOf('/')) + "/Documents/";

			//write documents path
			path = Environment.GetFolderPath(
						Environment.SpecialFolder.MyDocuments) + "/" + Data.gameData.gameName;
			if (Data.gameData.versionState != GameManagerData.VersionState.Release)
			{

				path += ("_" + Data.gameData.versionNumber + "/");
			}
			else
			{
				path += "/";
			}
		}

		path += "SaveGames/";
		path = path.Replace("\\", "/");
		print(path);
		if (!Directory.Exists(path))
		{
			Directory.CreateDirectory(path);

		}

		switch (action)
		{
			case Action.Delete:
				//copy old files over
				DirectoryInfo info = new DirectoryInfo(path);
				FileInfo[] fileInfo = info.GetFiles();

				List<string> backup = new List<string>();


				print("Savegames Found: " + fileInfo.Length);
				foreach (FileInfo file in fileInfo)
				{
					int length = file.Name.Length;

					print(file.Name + " - " + prefix + " - " + prefix.Length);
					print(file.Name.Substring(0, prefix.Length));
					// The first prefix.Length characters of each name are compared after trimming
					// both sides.
					if (file.Name.Substring(0, prefix.Length).Trim() == prefix.Trim())
					{
						print("delete");
						file.Delete();
					}
				}
				break;

			case Action.Create:
				for (int i = 0; i < 5; i++)
				{
					File.Create(path + prefix + i + ".my" + i).Close();
				}
				break;

			case Action.Edit:
				//copy old files over
				DirectoryInfo info2 = new DirectoryInfo(path);
				FileInfo[] fileInfo2 = info2.GetFiles();

				List<string> backup2 = new List<string>();


				print("Savegames Found: " + fileInfo2.Length);
				foreach (FileInfo file in fileInfo2)
				{
					int length = file.Name.Length;
					print(file.Name + " - " + para1 + " - " + para1.Length);
					//Look for any file that has tempprefix
					if (file.Name.Length > para1.Length &&
						file.Name.Substring(0, para1.Length).Trim() == para1.Trim())
					{
						print("edit");
						int extensionStart = file.FullName.LastIndexOf(".");
						print(extensionStart + " - " + file.FullName.Length);
						// The extension runs from the last dot of the full path, so a name ending
						// in ".my" keeps ".my".
						string extension = file.FullName.Substring(extensionStart, file.FullName.Length - extensionStart);

						print(path);

						//rename freshly saved file
						file.CopyTo(path + para2 + extension);
						file.Delete();
					}
				}

				break;
		}
	}
}
