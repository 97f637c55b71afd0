/*
 * Turns a screen click into a walk destination for the player and registers itself in Data on
 * Start. A ray through the click that hits an untagged collider on the mask sends the player
 * straight to the hit point. Otherwise a grid of screen points is built between the click and the
 * player's on-screen position and scanned for the first point whose ray hits untagged ground. The
 * gap between that hit and the miss before it is then subdivided to find the closest walkable
 * point. Script orders are cleared before every move command.
 */
using UnityEngine;

public class PointAndClickManager : MonoBehaviour
{
    public LayerMask mask;
    public int stepsPerWay = 8;

    void Start()
    {
        Data.pointNClickManager = this;
    }

    void Update()
    {
    }

	public void HandleClick(Vector3 mousePosition, Camera cam)
	{
        Ray ray = cam.ScreenPointToRay(mousePosition);
        print("SHOOT");
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 50000f, mask)
		    && hit.collider.gameObject.tag == "Untagged")
		{
			// Copies the hit point so the player walks exactly where the ray landed.
			Vector3 destination = new Vector3(hit.point.x, hit.point.y, hit.point.z);
			ScriptInterpreter.ClearOrders();
			Data.Player.GetComponent<CharacterBehavior>().GoToPlayerInput(destination);
		}
		else
		{
            // The player's screen position comes from the active camera setting, but the grid rays
            // later use Camera.main.
            Vector3 playerScreenPosition = CameraManager.ActiveCamSetting.GetComponent<Camera>().WorldToScreenPoint(Data.Player.transform.position);
            Vector3[,] pointsTopDown = CalculateDiagonals(mousePosition, playerScreenPosition, stepsPerWay);

            // Below the player, each grid column climbs up to the player's screen height;
            // otherwise it descends toward the bottom of the screen.
            if (mousePosition.y < playerScreenPosition.y)
            {
                pointsTopDown = CalculateVerticals(pointsTopDown, stepsPerWay, playerScreenPosition.y);
            }
            else
            {
                pointsTopDown = CalculateVerticals(pointsTopDown, stepsPerWay);
            }

            Vector3[] sourcesToCalculateBetween = Get2FirstHits(pointsTopDown, mask);

            // Null means no grid point hit anything, so the click is ignored.
            if (sourcesToCalculateBetween != null)
            {
                Vector3 destination = GetFirstBetween(sourcesToCalculateBetween, stepsPerWay, mask);
                ScriptInterpreter.ClearOrders();
                Data.Player.GetComponent<CharacterBehavior>().GoToPlayerInput(destination);
            }
        }
    }
    /// <summary>
    /// Returns steps points from source toward target, excluding target itself, packed into column
    /// 0 of a steps×1 array; e.g. source x 0, target x 80, steps 8 gives x 0, 10, …, 70.
    /// </summary>
    public Vector3[,] CalculateDiagonals(Vector3 source, Vector3 target, int steps)
    {
        Vector3[,] returnVector = new Vector3[steps, 1];
        Vector3 stepsToTake = (target - source) / (steps*1f);
        
        for (int i = 0; i < steps; i++)
        {
            returnVector[i,0] = source + stepsToTake * i;
        }
        return returnVector;
    }

    /// <summary>
    /// Expands each diagonal point into a vertical column of steps points spaced |height − y|/steps
    /// apart, going up when height is non-zero and down toward y 0 otherwise; e.g. y 100, height
    /// 300, steps 8 gives 100, 125, …, 275. An explicit height of exactly 0 is treated like the
    /// default.
    /// </summary>
    public Vector3[,] CalculateVerticals(Vector3[,] sourcePoints, int steps, float height = 0)
    {
        Vector3[,] returnVector = new Vector3[steps, steps];
        float singleDistance = 0;

        for (int main = 0; main < steps; main++)
        {
            singleDistance = 0;
            singleDistance = Mathf.Abs(height - sourcePoints[main, 0].y) / (steps*1f);

            for (int i = 0; i < steps; i++)
            {
                if (height != 0)
                {
                    returnVector[main, i] = new Vector3(sourcePoints[main, 0].x, sourcePoints[main, 0].y + (singleDistance * (i*1f)), sourcePoints[main, 0].z);
                }
                else
                {
                    returnVector[main, i] = new Vector3(sourcePoints[main, 0].x, sourcePoints[main, 0].y - (singleDistance * (i*1f)), sourcePoints[main, 0].z);

                }
            }
        }
        return returnVector;
    }

    /// <summary>
    /// Scans the grid row by row and returns the first point whose ray hits an untagged collider
    /// together with the point scanned just before it, or null if nothing hits.
    /// </summary>
    public Vector3[] Get2FirstHits(Vector3[,] sourcePoints, LayerMask layers)
    {
        Vector3[] returnVector = new Vector3[2];
        int steps = sourcePoints.GetLength(0);

        Ray ray = new Ray();
        RaycastHit hit;

        for (int row = 0; row < steps; row++)
        {
            for (int column = 0; column < steps; column++)
            {
                // When a row starts, the partner point becomes the previous row's base point; for
                // a hit at the very first point it stays the default Vector3.
                if (row > 0 && column == 0)
                {
                    returnVector[0] = sourcePoints[row - 1, 0]; // Back one last row and take the last one
                }

                print(row + " " + column);

                ray = Camera.main.ScreenPointToRay(sourcePoints[row, column]);

                if (Physics.Raycast(ray, out hit, 1000f, layers)
                    && hit.collider.gameObject.tag == "Untagged")
                {
                    returnVector[1] = sourcePoints[row, column];
                    return returnVector;
                }
                returnVector[0] = sourcePoints[row, column];
            }
        }

        return null;
    }

    /// <summary>
    /// Tests the steps−1 interior points between the miss and the hit, then the hit itself,
    /// returning the first world hit point found, or the origin if none hits.
    /// </summary>
    public Vector3 GetFirstBetween(Vector3[] sourcePoints, int steps, LayerMask layers)
    {
        Vector3 stepsToTake = (sourcePoints[1] - sourcePoints[0]) / (steps * 1f);
        Ray ray = new Ray();
        RaycastHit hit;

        for (int i = 1; i < steps; i++) // Start at step 1, not 0! because 0 was "missed" 
        {
            ray = Camera.main.ScreenPointToRay(sourcePoints[0] + stepsToTake * i);

            if (Physics.Raycast(ray, out hit, 1000f, layers)
                && hit.collider.gameObject.tag == "Untagged")
            {
                return hit.point;
            }
        }
        ray = Camera.main.ScreenPointToRay(sourcePoints[1]);

        if (Physics.Raycast(ray, out hit, 1000f, layers)
            && hit.collider.gameObject.tag == "Untagged")
        {
            return hit.point;
        }
        return new Vector3();
    }
}
