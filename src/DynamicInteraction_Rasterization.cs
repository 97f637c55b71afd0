/*
 * Snaps a value to the z of the first Vector3 whose x–y range contains it, otherwise returning it
 * unchanged.
 */
using UnityEngine;

public class DynamicInteraction_Rasterization : MonoBehaviour {
    public Vector3[] rasterFields;
    public bool test;

    public float GetRasterField(float val) {
        foreach (var f in rasterFields) {
            print(f.x + " - " + val + " - " + f.y);
            // Both bounds are exclusive, so a value equal to x or y skips that entry.
            if (val > f.x && val < f.y) 
                return f.z;
        }

        return val;
    }
}
