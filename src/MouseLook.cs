/*
 * Rotates the object from cursor movement during the CloseUp game state, slowing it near the angle
 * bounds. StartMovement records a start point and activates, Move adds the cursor displacement
 * since the last point scaled by sensitivity, and EndMovement deactivates. While idle, Update
 * keeps the last point tracking the cursor, so the next drag starts without a jump.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour {

	public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }
	public RotationAxes axes = RotationAxes.MouseXAndY;
	public float sensitivityX = 15F;
	public float sensitivityY = 15F;

	public float minimumX = -360F;
	public float maximumX = 360F;

	public float minimumY = -60F;
	public float maximumY = 60F;
	
	/// <summary>
	/// The value -10000 marks that Move has not run yet, so DampX and DampY only clamp until then.
	/// </summary>
	float lastRotationX = -10000;
	float lastRotationY = -10000;
	
	public float dampFactorX = 1;
	public float dampFactorY = 1;
	
	Vector3 lastPoint;
	bool isActive;
	
	float centerRotationX;
	float centerRotationY;
	
	Vector2 startDampX;
	Vector2 startDampY;
	
	public float dampRegionInPercentX;
	public float dampRegionInPercentY;
	
	float rotationX = 0F;
	float rotationY = 0F;


	void Start () {
		// Make the rigid body not change rotation
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
			
		// Only yaw is taken from the current pose; rotationY starts at 0, so vertical moves are
		// measured from level.
		rotationX = transform.localEulerAngles.y;

		centerRotationX = minimumX + (maximumX - minimumX)/2;
		centerRotationY = minimumY + (maximumY - minimumY)/2;
		
		// Each vector holds the upper damp start in x and the lower in y. For example, with limits
		// -60 and 60 and a 0.25 region, the centre is 0 and startDampY becomes (45, -45).
		startDampX = new Vector2(centerRotationX + (maximumX - centerRotationX)*(1 - dampRegionInPercentX), centerRotationX - (centerRotationX - minimumX)*(1 - dampRegionInPercentX));
		startDampY = new Vector2(centerRotationY + (maximumY - centerRotationY)*(1 - dampRegionInPercentY), centerRotationY - (centerRotationY - minimumY)*(1 - dampRegionInPercentY));
		
			

	}
	
	public void Update () {
		if (Data.gameState != Data.GameState.CloseUp || isActive == false) {
			lastPoint = Data.mouse.cursorPosition;
		}
	}
	
	public void Move (Vector3 point) {
	
		// Keyboard control lets Move rotate in CloseUp even without StartMovement.
		if (Data.gameState == Data.GameState.CloseUp && (isActive == true || Options.isKeyboardControl())) {
			Vector3 disp = point - lastPoint;
			if (axes == RotationAxes.MouseXAndY) {
				rotationX += disp.x * sensitivityX;
				rotationX = DampX(rotationX);
				
				rotationY += disp.y * sensitivityY;
				rotationY = DampY(rotationY);
				
				
				// The pitch is negated, so a positive vertical displacement tilts the view upward.
				transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
				
			} else if (axes == RotationAxes.MouseX) {
				rotationX += disp.x * sensitivityX;
				rotationX = DampX(rotationX);
				
				
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, rotationX, 0);
			} else {
				rotationY += disp.y * sensitivityY;
				rotationY = DampY(rotationY);
				
				transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
			}
			
			// These let the next DampX or DampY call tell which way the angle is travelling.
			lastRotationX = rotationX;
			lastRotationY = rotationY;
			lastPoint = point;
			
		
		
		
		} else {
			// Leaving CloseUp, or calling Move while inactive without keyboard control, ends the
			// drag.
			isActive = false;
		}
		
			
	}
	public float DampX (float rotationX) {
		// An unchanged angle is only clamped.
		if (lastRotationX == rotationX) {
			return Mathf.Clamp (rotationX, minimumX, maximumX);
		}
		
		if (lastRotationX == -10000) {
			return Mathf.Clamp (rotationX, minimumX, maximumX);
		}
		
		float limit;
		if (rotationX > startDampX.x && (rotationX > lastRotationX)) {
			// The distance into the damp region is scaled by dampFactorX. For example, with a
			// start of 45, a maximum of 60, an angle of 51 and a factor of 0.5: t = 6/15 × 0.5 =
			// 0.2, so limit = 48. A factor of 1 leaves the angle unchanged until the maximum.
			limit = Mathf.Lerp(startDampX.x, maximumX, ((rotationX - startDampX.x) / (maximumX - startDampX.x)) * dampFactorX);

			// While moving up, the result never falls below the previous angle, so the damping can
			// only slow travel and never reverse it.
			if (limit > lastRotationX) {
				return limit;
			} else {
				return lastRotationX;
			}
		} else if (rotationX < startDampX.y && (rotationX < lastRotationX)) {
			// This mirrors the upper side, using two negative terms. For example, -51 with a start
			// of -45 and a minimum of -60 gives t = -6/-15 = 0.4 before the factor.
			limit = Mathf.Lerp(startDampX.y, minimumX, ((rotationX - startDampX.y) / (minimumX - startDampX.y)) * dampFactorX);
			if (limit < lastRotationX) {
				return limit;
			} else {
				return lastRotationX;
			}
		} else {
			// Inside the free region, or when moving back toward the centre, the angle is only
			// clamped.
			return Mathf.Clamp (rotationX, minimumX, maximumX);
		}
		
	}
	
	public float DampY (float rotationY) {
		if (lastRotationY == rotationY) {
			return Mathf.Clamp (rotationY, minimumY, maximumY);
		}
		
		if (lastRotationY == -10000) {
			return Mathf.Clamp (rotationY, minimumY, maximumY);
		}
		
		float limit;
		if (rotationY > startDampY.x && (rotationY > lastRotationY)) {
			limit = Mathf.Lerp(startDampY.x, maximumY, ((rotationY - startDampY.x) / (maximumY - startDampY.x)) * dampFactorY);
			
			if (limit > lastRotationY) {
				return limit;
			} else {
				return lastRotationY;
			}
		} else if (rotationY < startDampY.y && (rotationY < lastRotationY)) {
			limit = Mathf.Lerp(startDampY.y, minimumY, ((rotationY - startDampY.y) / (minimumY - startDampY.y)) * dampFactorY);
			if (limit < lastRotationY) {
				return limit;
			} else {
				return lastRotationY;
			}
		} else {
			return Mathf.Clamp (rotationY, minimumY, maximumY);
		}
		
	}
	
	public void StartMovement (Vector3 point) {
		lastPoint = point;
		isActive = true;
	}
	
	/// <summary>
	/// This moves the reference point without activating, so the next Move measures from here.
	/// </summary>
	public void GiveInput (Vector3 point) {
		lastPoint = point;
	}
	
	public void EndMovement () {
		isActive = false;
	}
	
}
