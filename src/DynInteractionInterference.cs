/*
 * Links interactive objects so that moving or turning the object under the pointer drives the
 * others. Start builds a name lookup and an expanded link list, and Update reads the hit object
 * from Data.dynInteractManager each frame. For a registered object it measures the change in local
 * position or Euler angles since the last frame and passes the scaled, optionally negated change
 * to each linked target through CheckAndRunPossibleMovement. When nothing is hit, it resets the
 * tracking and calls AfterMouseUp on the targets. CheckResult can end the puzzle by comparing each
 * object's activeAxis against thresholds.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynInteractionInterference : MonoBehaviour {
	
	/// <summary>
	/// Pairs an object with its position in objects, which is the number that Interference.obj1 and
	/// obj2 refer to.
	/// </summary>
	public class MyObject
	{
		public DynamicInteraction_Object obj;
		public int internIndex;
	}
	
	[System.Serializable]
	public class Interference
	{
		/// <summary>
		/// obj1 drives and obj2 is driven; both are indices into objects.
		/// </summary>
		public int obj1;
		public int obj2;
		/// <summary>
		/// When set, Start adds a reversed copy with factor 1/factor, so factor 2 one way becomes
		/// 0.5 the other way.
		/// </summary>
		public bool bothWays = false;
		public bool inverse = false;
		public float factor = 1f;
	}
	
	[System.Serializable]
	public class Destination
	{
		/// <summary>
		/// Greater requires activeAxis to be at least value; Lesser requires at most value;
		/// equality passes both.
		/// </summary>
		public enum Comparison
		{
			Greater,
			Lesser
		}
		
		public Comparison comparison;
		public float value;
	}
	
	public bool deactivateObjsAfterSolved;
	
	public DynamicInteraction_Object[] objects;
	/// <summary>
	/// Keyed by GameObject name, so two objects with the same name make Add throw in Start.
	/// </summary>
	public Dictionary<string, MyObject> objDictionary;
	public Interference[] interferences;
	public Destination[] result;
	public bool isActive = true;
	
	[HideInInspector]
	public List<Interference> fullInterferences;
	
	// Use this for initialization
	void Start () 
	{
		objDictionary = new Dictionary<string, MyObject>();
		for(int i = 0; i < objects.Length; i++)
		{
			MyObject newObj = new MyObject();
			newObj.internIndex = i;
			newObj.obj = objects[i];
			objDictionary.Add(objects[i].gameObject.name, newObj);
		}
		
		fullInterferences = new List<Interference>();
		// The reversed entry keeps the same inverse flag, so a negated link stays negated in both
		// directions.
		foreach(Interference child in interferences)
		{
			fullInterferences.Add(child);
			if(child.bothWays)
			{
				Interference inter = new Interference();
				inter.obj1 = child.obj2;
				inter.obj2 = child.obj1;
				inter.inverse = child.inverse;
				inter.factor = 1f / child.factor;
				fullInterferences.Add(inter);
			}
		}
	}
	
	public MyObject activeObj;
	public string activeObjName = string.Empty;
	public List<Interference> activeInterferences;
	public Vector3 activeObjLastPosition;
	public bool checkResult;
	
	// Update is called once per frame
	void Update () 
	{
		if (isActive) {
			if (Data.dynInteractManager.hitObject != null) {
				// An unregistered name is still recorded, so a later hit on a registered object
				// always counts as a change and reselects.
				if (!objDictionary.ContainsKey (Data.dynInteractManager.hitObject.name)) {
					activeObjName = Data.dynInteractManager.hitObject.name;
				} else {
					if (activeObjName == string.Empty || activeObjName != Data.dynInteractManager.hitObject.name) {
						activeObjName = Data.dynInteractManager.hitObject.name;
						activeObj = objDictionary [activeObjName];
						activeInterferences = new List<Interference> ();
						// Only links whose driver is the new active object are kept, so each frame
						// scans just these.
						foreach (Interference inter in fullInterferences) {
							if (inter.obj1 == activeObj.internIndex)
								activeInterferences.Add (inter);
						}
		
						// Zero means no baseline yet, so the first frame after selection only
						// records a position and moves nothing.
						activeObjLastPosition = Vector3.zero;
					}
		
					if (activeObj != null) {
		
						if (activeObjLastPosition != Vector3.zero) {
							switch (activeObj.obj.objectType) {
							case DynamicInteraction_Object.objectKind.Move:
								Vector3 newPos = activeObj.obj.transform.localPosition;
								// Delta example: from (1,0,0) to (1.5,0,0) gives (0.5,0,0); a link
								// with factor 2 and inverse passes (-1,0,0).
								Vector3 changedPos = newPos - activeObjLastPosition;

								foreach (Interference child in activeInterferences) {
									if (child.inverse)
										objects [child.obj2].CheckAndRunPossibleMovement (-changedPos * child.factor);
									else
										objects [child.obj2].CheckAndRunPossibleMovement (changedPos * child.factor);
								}
								// The baseline is updated after propagating, so the next frame
								// sends only that frame's movement.
								activeObjLastPosition = activeObj.obj.transform.localPosition;
								break;
							case DynamicInteraction_Object.objectKind.Screw:
								newPos = activeObj.obj.transform.localEulerAngles;
								// DeltaAngle takes the shortest signed step, so a turn from 350 to
								// 10 degrees gives 20, not -340.
								changedPos = new Vector3 (Mathf.DeltaAngle (activeObjLastPosition.x, newPos.x), Mathf.DeltaAngle (activeObjLastPosition.y, newPos.y), Mathf.DeltaAngle (activeObjLastPosition.z, newPos.z));
		
								foreach (Interference child in activeInterferences) {
									if (child.inverse)
										objects [child.obj2].CheckAndRunPossibleMovement (-changedPos * child.factor);
									else
										objects [child.obj2].CheckAndRunPossibleMovement (changedPos * child.factor);
								}
								activeObjLastPosition = activeObj.obj.transform.localEulerAngles;
								break;
							}
						} else {
							switch (activeObj.obj.objectType) {
							case DynamicInteraction_Object.objectKind.Move:
								activeObjLastPosition = activeObj.obj.transform.localPosition;
								break;
							case DynamicInteraction_Object.objectKind.Screw:
								activeObjLastPosition = activeObj.obj.transform.localEulerAngles;
								break;
							}
						}
		
						if (checkResult) {
							CheckResult ();
						}
					}
				}
				} else if (activeObj != null) {
					activeObj = null;
					activeObjName = string.Empty;
					activeObjLastPosition = Vector3.zero;
				
					foreach (Interference child in activeInterferences) {
						if (objects [child.obj2].gameObject.GetComponent<DynamicInteraction_ScriptObject> ()) {
							objects [child.obj2].gameObject.GetComponent<DynamicInteraction_ScriptObject> ().AfterMouseUp ();
						}
					}
				}
			}
		}
		/// <summary>
		/// Result entry i is checked against objects[i], so result must follow the order of
		/// objects.
		/// </summary>
		private void CheckResult()
		{
			bool allDestinationsOkay = true;
		
			for(int i = 0; i < result.Length; i++)
			{
				switch(result[i].comparison)
				{
					case Destination.Comparison.Greater:
						if(objects[i].activeAxis  < result[i].value)
							allDestinationsOkay = false;
					break;
					case Destination.Comparison.Lesser:
						if(objects[i].activeAxis  > result[i].value)
							allDestinationsOkay = false;
					break;
				}
			}
		
			if(allDestinationsOkay)
			{
				// Stops Update from running again once solved.
				isActive = false;
				if(deactivateObjsAfterSolved)
				foreach(DynamicInteraction_Object child in objects)
				{
					child.isActive = false;
				}
			
				// The GameObject's own name must parse as an integer, or int.Parse throws here.
				ScriptInterpreter.SetAction(int.Parse(this.name));
				
			}
		
		}
	}
