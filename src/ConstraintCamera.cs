/*
 * Moves and turns a camera toward a target while holding chosen axes locked, clamped or free.
 * Awake puts the camera under a new parent at its own pose, records the start pose and turns the
 * min/max offsets into absolute bounds; Start resolves the target and snaps the camera into place.
 * Each frame SetDesired builds a position at desiredDistance from the target and a look rotation,
 * applies the per-axis rules, and Update eases the transform toward them. The temporary methods
 * swap in other speeds and styles, which Resume puts back.
 */
using UnityEngine;

public class ConstraintCamera : MonoBehaviour {

	/// <summary>
	/// Player and PlayerHead fetch their target from the player; Object keeps whatever targetObject
	/// already holds.
	/// </summary>
	public enum TargetType
	{
		Player,
		PlayerHead,
		Object
	}
	
	/// <summary>
	/// Free leaves an axis alone, Lock holds it at its start value, Constraint clamps it between
	/// the calculated bounds.
	/// </summary>
	public enum ConstraintStyle
	{
		Free,
		Lock,
		Constraint
	};

	[System.Serializable]
	public class MoveConstraint {
		public ConstraintStyle constraint = ConstraintStyle.Constraint;
		public float minimum;
		public float maximum;
		public float calcMinimum;
		public float calcMaximum;
	}

	[System.Serializable]
	public class RotateConstraint {
		public ConstraintStyle constraint = ConstraintStyle.Constraint;
		public float minimum;
		public float maximum;
		public float calcMinimum;
		public float calcMaximum;
	}

	public TargetType targetType;
	public GameObject targetObject;
	
	public float desiredDistance = 5.0f;
	public float followSpeed = 1.0f;
	public float rotateSpeed = 1.0f;
	/// <summary>
	/// When false the desired pose is still computed each frame, but the transform is not moved.
	/// </summary>
	public bool isActive = true;
	
	public Vector3 startPosition;
	public Vector3 startLocalPosition;
	public Vector3 startRotation;
	public Vector3 startDirection;
	public Vector3 startLocalRotation;
	
	public Vector3 desiredPosition;
	public Quaternion desiredRotation;
	
	/// <summary>
	/// When true the bounds are rebuilt every frame, so edited limits take effect at once.
	/// </summary>
	public bool reCalculate;
	
	public Vector3 holdPosition;
	public bool accelerate;
	private float saveRotateSpeed;
	private float saveFollowSpeed;
	
	public MoveConstraint xMovement;
	public MoveConstraint yMovement;
	public MoveConstraint zMovement;
	public RotateConstraint xRotation;
	public RotateConstraint yRotation;
	
	private ConstraintStyle tempXMovement;
	private ConstraintStyle tempYMovement;
	private ConstraintStyle tempZMovement;
	private ConstraintStyle tempXRotation;
	private ConstraintStyle tempYRotation;
	
	private TargetType tempTargetType;
	private GameObject tempTargetObject;
	
	void Awake () {
	
		GameObject newpar = new GameObject ();
		newpar.transform.parent = transform.parent;
		newpar.transform.position = transform.position;
		newpar.transform.rotation = transform.rotation;
		// Reparenting keeps the world pose, so the camera's local position becomes zero and the
		// position bounds end up as plain offsets from where it started.
		transform.parent = newpar.transform;
		
		startPosition = transform.localPosition;
		startRotation = transform.eulerAngles;
		startDirection = transform.forward;
		
		// Must follow the start-pose capture above, since the bounds are built from it.
		CalculateConstraints ();
	}
	
	void Start () {
		// The target is resolved first so the snap that follows aims at it.
		SetTargetType(targetType);
		SetImmediate();
	}
	
	public void SetTargetType (TargetType type) {
		targetType = type;
		switch (type) {
			case TargetType.Player:
				targetObject = Data.Player;
				break;
			case TargetType.PlayerHead:
				// Requires a CharacterSetup on the player object.
				targetObject = Data.Player.GetComponent<CharacterSetup>().HeadBone;
				break;
		}
	}
	
	public void SetTargetType (TargetType type, GameObject obj) {
		// Stored before the type is set so the Object case keeps it; for the player types it is
		// replaced.
		targetObject = obj;
		SetTargetType(type);
	}
	
	public void CalculateConstraints () {
		xMovement.calcMinimum = startPosition.x + xMovement.minimum;
		xMovement.calcMaximum = startPosition.x + xMovement.maximum;
		zMovement.calcMinimum = startPosition.z + zMovement.minimum;
		zMovement.calcMaximum = startPosition.z + zMovement.maximum;
		yMovement.calcMinimum = startPosition.y + yMovement.minimum;
		yMovement.calcMaximum = startPosition.y + yMovement.maximum;
		yRotation.calcMinimum = startRotation.y + yRotation.minimum;
		yRotation.calcMaximum = startRotation.y + yRotation.maximum;
		xRotation.calcMinimum = startRotation.x + xRotation.minimum;
		xRotation.calcMaximum = startRotation.x + xRotation.maximum;
	}
	
	void Update () {
		
		if (reCalculate) {
			CalculateConstraints();
		}		
		
		SetDesired ();
		
		if (isActive) {
			// The factor is deltaTime times speed, so each frame closes part of the remaining gap,
			// about a sixtieth at 60 fps and speed 1.
			transform.localPosition = Vector3.Lerp(transform.localPosition, desiredPosition, Time.deltaTime * followSpeed);
			transform.rotation = Quaternion.Lerp(transform.rotation, desiredRotation, Time.deltaTime * rotateSpeed);
		}		
	}
	
	private void SetDesired () {
		// With no target the previous desired pose is kept unchanged.
		if (targetObject != null) {

			Vector3 targetPos = targetObject.transform.position;
			
			//Do target rotation constraints
			if (xRotation.constraint == ConstraintStyle.Lock) {
				// A locked pitch aims at a point at the camera's own height, keeping the view
				// level.
				targetPos = new Vector3(targetPos.x,transform.position.y,targetPos.z);
			}
			if (yRotation.constraint == ConstraintStyle.Lock) {
				// A locked yaw aims straight along the vertical through the camera; with both
				// locked the aim vector is zero, which the check further down avoids.
				targetPos = new Vector3(transform.position.x, targetPos.y,transform.position.z);
			}
			
			//Calculate distance
			float diff = Mathf.Abs(Vector3.Distance (transform.position, targetObject.transform.position));
			
			//Move towards the proper distance
			if (diff > desiredDistance) {
				// Point on the ray from the target through the camera at desiredDistance; target
				// at the origin, camera at (0,0,8) and distance 5 give (0,0,5). Converted to the
				// parent's space because Update eases localPosition.
				Vector3 pos = targetObject.transform.position + (transform.position - targetObject.transform.position).normalized*desiredDistance;
				desiredPosition = transform.parent.InverseTransformPoint(pos);
			} else if (diff < desiredDistance) {
				// Too close: same point, but the camera keeps its world x. At exactly
				// desiredDistance neither branch runs and the previous desired position stays.
				Vector3 pos = targetObject.transform.position + (transform.position - targetObject.transform.position).normalized*desiredDistance;
				pos = new Vector3(transform.position.x,pos.y,pos.z);
				desiredPosition = transform.parent.InverseTransformPoint(pos);
			}
			
			
			if (xRotation.constraint != ConstraintStyle.Lock || yRotation.constraint != ConstraintStyle.Lock) {
				desiredRotation = Quaternion.LookRotation(targetPos - transform.position);
			} else {
				desiredRotation = transform.rotation; 
			}
			
			// Position rules work in the parent's local space, where the start position and bounds
			// lie.
			if (xMovement.constraint == ConstraintStyle.Lock) {
				desiredPosition = new Vector3(startPosition.x, desiredPosition.y, desiredPosition.z);
			} else if (xMovement.constraint == ConstraintStyle.Constraint) {
				if (desiredPosition.x < xMovement.calcMinimum) {
					desiredPosition = new Vector3(xMovement.calcMinimum, desiredPosition.y, desiredPosition.z);
				} else if (desiredPosition.x > xMovement.calcMaximum) {
					desiredPosition = new Vector3(xMovement.calcMaximum, desiredPosition.y, desiredPosition.z);
				}
			}
			
			if (zMovement.constraint == ConstraintStyle.Lock) {
				desiredPosition = new Vector3(desiredPosition.x, desiredPosition.y, startPosition.z);
			} else if (zMovement.constraint == ConstraintStyle.Constraint) {
				if (desiredPosition.z < zMovement.calcMinimum) {
					desiredPosition = new Vector3(desiredPosition.x, desiredPosition.y, zMovement.calcMinimum);
				} else if (desiredPosition.z > zMovement.calcMaximum) {
					desiredPosition = new Vector3(desiredPosition.x, desiredPosition.y, zMovement.calcMaximum);
				}
			}
			
			if (yMovement.constraint == ConstraintStyle.Lock) {
				desiredPosition = new Vector3(desiredPosition.x, startPosition.y, desiredPosition.z);
			} else if (yMovement.constraint == ConstraintStyle.Constraint) {
				if (desiredPosition.y < yMovement.calcMinimum) {
					desiredPosition = new Vector3(desiredPosition.x, yMovement.calcMinimum, desiredPosition.z);
				} else if (desiredPosition.y > yMovement.calcMaximum) {
					desiredPosition = new Vector3(desiredPosition.x, yMovement.calcMaximum, desiredPosition.z);
				}
			}
			
			if (yRotation.constraint == ConstraintStyle.Lock) {
				Vector3 temp = desiredRotation.eulerAngles;
				temp.y = startRotation.y;
				desiredRotation = Quaternion.Euler(temp);
			} else if (yRotation.constraint == ConstraintStyle.Constraint) {
				// eulerAngles runs 0..360, so the angle is re-expressed next to the start; start
				// 350 and desired 10 give 370, which lies inside bounds of -30..30 (320..380)
				// instead of below them.
				float y = startRotation.y + Mathf.DeltaAngle(startRotation.y, desiredRotation.eulerAngles.y);
				if (y > yRotation.calcMaximum) {
					Vector3 temp = desiredRotation.eulerAngles;
					desiredRotation = Quaternion.Euler(new Vector3(temp.x,yRotation.calcMaximum,temp.z));
				}
				if (y < yRotation.calcMinimum) {
					Vector3 temp = desiredRotation.eulerAngles;
					desiredRotation = Quaternion.Euler(new Vector3(temp.x,yRotation.calcMinimum,temp.z));
				}
			}
			
			// Pitch is handled after yaw, each through an Euler round trip of the current desired
			// rotation.
			if (xRotation.constraint == ConstraintStyle.Lock) {
				Vector3 temp = desiredRotation.eulerAngles;
				temp.x = startRotation.x;
				desiredRotation = Quaternion.Euler(temp);
			} else if (xRotation.constraint == ConstraintStyle.Constraint) {
				float x = startRotation.x + Mathf.DeltaAngle(startRotation.x, desiredRotation.eulerAngles.x);
				if (x > xRotation.calcMaximum) {
					Vector3 temp1 = desiredRotation.eulerAngles;
					desiredRotation = Quaternion.Euler(new Vector3(xRotation.calcMaximum,temp1.y,temp1.z));
				}
				if (x < xRotation.calcMinimum) {
					Vector3 temp1 = desiredRotation.eulerAngles;
					desiredRotation = Quaternion.Euler(new Vector3(xRotation.calcMinimum,temp1.y,temp1.z));
				}
			}
		}
		
	}
	
	public void SetImmediate () {
		SetDesired ();
		// Skips easing so the first frame already shows the constrained view.
		transform.localPosition = desiredPosition;
		transform.rotation = desiredRotation;
	}
	
	public Quaternion SubQuaternions (Quaternion x, Quaternion y) {
		// Subtracts component by component; the result is not in general a unit quaternion.
		return new Quaternion (x.x - y.x, x.y - y.y, x.z - y.z, x.w - y.w); 
	}
	
	/// <summary>
	/// Saves both speeds, all five styles and the target, then locks every axis until Resume. A
	/// second temporary call before Resume saves the already changed values, so Resume returns to
	/// those.
	/// </summary>
	public void LockTemporary (float fSpeed, float rSpeed) {
		saveRotateSpeed = rotateSpeed;
		rotateSpeed = rSpeed;
		saveFollowSpeed = followSpeed;
		followSpeed = fSpeed;
		tempXMovement = xMovement.constraint;
		tempYMovement = yMovement.constraint;
		tempZMovement = zMovement.constraint;
		tempXRotation = xRotation.constraint;
		tempYRotation = yRotation.constraint;
		
		xMovement.constraint = ConstraintCamera.ConstraintStyle.Lock;
		yMovement.constraint = ConstraintCamera.ConstraintStyle.Lock;
		zMovement.constraint = ConstraintCamera.ConstraintStyle.Lock;
		xRotation.constraint = ConstraintCamera.ConstraintStyle.Lock;
		yRotation.constraint = ConstraintCamera.ConstraintStyle.Lock;
		
		tempTargetType = targetType;
		tempTargetObject = targetObject;
	}
	
	/// <summary>
	/// Frees x and y movement and both rotations; z movement keeps its current style.
	/// </summary>
	public void FreeTemporary (float fSpeed, float rSpeed) {
		saveRotateSpeed = rotateSpeed;
		rotateSpeed = rSpeed;
		saveFollowSpeed = followSpeed;
		followSpeed = fSpeed;
		tempXMovement = xMovement.constraint;
		tempYMovement = yMovement.constraint;
		tempZMovement = zMovement.constraint;
		tempXRotation = xRotation.constraint;
		tempYRotation = yRotation.constraint;
		
		xMovement.constraint = ConstraintCamera.ConstraintStyle.Free;
		yMovement.constraint = ConstraintCamera.ConstraintStyle.Free;
		xRotation.constraint = ConstraintCamera.ConstraintStyle.Free;
		yRotation.constraint = ConstraintCamera.ConstraintStyle.Free;
		
		tempTargetType = targetType;
		tempTargetObject = targetObject;
	}
	
	/// <summary>
	/// Frees only the two rotations; movement styles stay as they are.
	/// </summary>
	public void FreeRotateTemporary (float fSpeed, float rSpeed) {
		saveRotateSpeed = rotateSpeed;
		rotateSpeed = rSpeed;
		saveFollowSpeed = followSpeed;
		followSpeed = fSpeed;
		tempXMovement = xMovement.constraint;
		tempYMovement = yMovement.constraint;
		tempZMovement = zMovement.constraint;
		tempXRotation = xRotation.constraint;
		tempYRotation = yRotation.constraint;
		
		xRotation.constraint = ConstraintCamera.ConstraintStyle.Free;
		yRotation.constraint = ConstraintCamera.ConstraintStyle.Free;
		
		tempTargetType = targetType;
		tempTargetObject = targetObject;
	}
	
	/// <summary>
	/// Restores the saved object before re-resolving the type, so an Object target comes back while
	/// player targets are fetched again.
	/// </summary>
	public void Resume () {	
		xMovement.constraint = tempXMovement;
		yMovement.constraint = tempYMovement;
		zMovement.constraint = tempZMovement;
		xRotation.constraint = tempXRotation;
		yRotation.constraint = tempYRotation;
		
		followSpeed = saveFollowSpeed;
		rotateSpeed = saveRotateSpeed;
		
		targetObject = tempTargetObject;
		SetTargetType (tempTargetType);
	}
}
