/*
 * Adds script-driven reactions to an interactive object. After each input it checks the object's
 * position or turn against configured thresholds, and when one is crossed it tells
 * ScriptInterpreter to run the action numbered by the object's name. On mouse-up it can snap the
 * result to a raster and writes it into the shared Data.aObj table row for that object. The
 * object's name must parse as an integer, since it indexes both the action and the table row.
 */
using UnityEngine;


public class DynamicInteraction_ScriptObject : DynamicInteraction_Object {
    public bool screenplayActionAfterEveryMove;
	/// <summary>
	/// -1 marks a threshold as unset, so -1 itself can't serve as a threshold.
	/// </summary>
	public float minActionValue = -1;
    public float maxActionValue = -1;
    /// <summary>
    /// When set, a triggered threshold also locks the object and sends the object name with
    /// ",show)" to ScriptInterpreter.Set.
    /// </summary>
    public bool disableAfterAction = true;
    public bool actionActive = true;
    
	public bool multipleActionBordersActive;
	/// <summary>
	/// Screw values that raise the action each time rotationMade crosses one of them.
	/// </summary>
	public float[] multipleActionBorders;
	/// <summary>
	/// rotationMade as of the previous sample, used to detect crossings.
	/// </summary>
	public float lastState;
    private int index;
    private void Start() {
        // int.Parse throws FormatException unless the name is an integer.
        index = int.Parse(gameObject.name);
    }
    public override void AfterInput() {
        inRaster = false;
        if (actionActive) {
            switch (objectType) {
                case objectKind.Move:
                    // Move thresholds compare the active-axis world position and are exclusive: it
                    // must be above maxActionValue or below minActionValue.
                    if (maxActionValue != -1 && GetActiveAxisOf(gameObject.transform.position) > maxActionValue) {
                        if (disableAfterAction) {
                            isActive = false;
                            actionActive = false;
                            ScriptInterpreter.Set(gameObject.name + ",show)");
                        }
                        // Swallows the next click, stops the sound at once and fires the action.
                        Data.inputManager.BlockClickOnce();
                        NoSoundHard();
                        ScriptInterpreter.SetAction(int.Parse(gameObject.name));
                    }


                    if (minActionValue != -1 && GetActiveAxisOf(gameObject.transform.position) < minActionValue) {
                        if (disableAfterAction) {
                            isActive = false;
                            ScriptInterpreter.Set(gameObject.name + ",show)");
                        }
                        Data.inputManager.BlockClickOnce();
                        NoSoundHard();
                        ScriptInterpreter.SetAction(int.Parse(gameObject.name));
                    }

                    break;

                case objectKind.Rotate:
                    // Rotate fires when the angle lies strictly inside both set bounds, and also
                    // ends the drag through the manager.
                    if (minActionValue != -1 && maxActionValue != -1 && activeAxis < maxActionValue && activeAxis > minActionValue) {
                        if (disableAfterAction) {
                            isActive = false;
                            actionActive = false;
                            ScriptInterpreter.Set(gameObject.name + ",show)");
                        }
                        Data.inputManager.BlockClickOnce();
                        NoSoundHard();
                        Data.dynInteractManager.MouseUp();
                        ScriptInterpreter.SetAction(index);
                    }
                    break;
                case objectKind.Screw:
                    if (multipleActionBordersActive)
                    {
                        // Only the first border crossed in a sample fires. Crossing upward writes
                        // "0" to column 3 and downward writes "1"; e.g. lastState 85, rotationMade
                        // 95 and border 90 fire with "0".
                        for (int i = 0; i < multipleActionBorders.Length; i++)
                        {
                            string beforeValue = Data.aObj[index, 3];
                            if (lastState < multipleActionBorders[i] && rotationMade > multipleActionBorders[i])
                            {
                                Data.aObj[index, 3] = "0";
                                ScriptInterpreter.SetAction(int.Parse(gameObject.name));
                                break;
                            }
                            else if (lastState > multipleActionBorders[i] && rotationMade < multipleActionBorders[i])
                            {
                                Data.aObj[index, 3] = "1";
                                ScriptInterpreter.SetAction(int.Parse(gameObject.name));
                                break;
                            }

                            // A border that wasn't crossed leaves column 3 as it was.
                            Data.aObj[index, 3] = beforeValue;
                        }

                        lastState = rotationMade;
                    }
                    else if (maxActionValue != -1 && rotationMade > maxActionValue ||minActionValue != -1 && rotationMade < minActionValue) {
                        if (disableAfterAction) {
                            isActive = false;
                            actionActive = false;
                            ScriptInterpreter.Set(gameObject.name + ",show)");
                        }
                        Data.inputManager.BlockClickOnce();
                        NoSoundHard();
                        Data.dynInteractManager.DismissSelectedObject();
                        ScriptInterpreter.SetAction(int.Parse(gameObject.name));

                    }
                    break;
            }
        }

    }

    public bool inRaster;
    /// <summary>
    /// Clears the raster flag after every movement attempt; AfterMouseUp sets it again.
    /// </summary>
    public override void Check() {
        inRaster = false;
    }


    /// <summary>
    /// A plain mouse-up always allows the follow-up action.
    /// </summary>
    public override void AfterMouseUp() {
        AfterMouseUp(true);
    }
    public override void AfterMouseUp(bool action) {
        // Column 3 is saved here and restored at the end, so it holds the new result only while
        // the follow-up action runs. Column 12 keeps the result with the "dio$" prefix.
        string beforeValue = Data.aObj[int.Parse(gameObject.name), 3];
        switch (objectType) {
            case objectKind.Move:
                // Snaps the axis value to the field returned by an attached
                // DynamicInteraction_Rasterization before it is recorded.
                if (gameObject.GetComponent<DynamicInteraction_Rasterization>()) {
                    print("Test: " + GetActiveAxisOf(gameObject.transform.localPosition));
                    float f = gameObject.GetComponent<DynamicInteraction_Rasterization>()
                        .GetRasterField(GetActiveAxisOf(gameObject.transform.localPosition));
                    print("Raster: " + f);
                    SetValue(f);
                }
                // Local mode stores the raw offset from startPosition, while world mode rounds it
                // to an integer; e.g. 2.6 becomes 3.
                if (test2) {
                    Data.aObj[int.Parse(gameObject.name), 3] =
                        GetActiveAxisOf(gameObject.transform.localPosition - startPosition).ToString();

                    Data.aObj[int.Parse(gameObject.name), 12] = "dio$" +
                        GetActiveAxisOf(gameObject.transform.localPosition - startPosition).ToString ();
                }
                else {
                    Data.aObj[int.Parse(gameObject.name), 3] =
                        Mathf.RoundToInt(GetActiveAxisOf(gameObject.transform.position - startPosition)).ToString();

                    Data.aObj[int.Parse(gameObject.name), 12] = "dio$" +
                        Mathf.RoundToInt(GetActiveAxisOf(gameObject.transform.position - startPosition)).ToString();

                }

                print ("Result:" + GetActiveAxisOf(gameObject.transform.localPosition));

                break;
            case objectKind.Screw:
                if (gameObject.GetComponent<DynamicInteraction_Rasterization>()) {
                    rotationMade = gameObject.GetComponent<DynamicInteraction_Rasterization>()
                        .GetRasterField(rotationMade);
                    SetValue(rotationMade);
                }
                // The cast truncates; e.g. 89.7 degrees is stored as 89.
                Data.aObj[int.Parse(gameObject.name), 3] = ((int) rotationMade).ToString();

                Data.aObj[int.Parse(gameObject.name), 12] = "dio$" +
                                                             ((int) rotationMade).ToString();
                print("Result:" + rotationMade);

                break;
        }
        // With action false, the result is recorded but no script runs.
        if (screenplayActionAfterEveryMove && action)
            ScriptInterpreter.SetAction(int.Parse(gameObject.name));

        Data.aObj[int.Parse(gameObject.name), 3] = beforeValue;
        inRaster = true;

    }
}
