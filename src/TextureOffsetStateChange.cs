/*
 * Shows one cell of a texture atlas that is laid out as spanX by spanY equal tiles, by shifting
 * the material's main texture offset.
 */
using UnityEngine;

public class TextureOffsetStateChange : MonoBehaviour
{
    int state;
    float xOffset;
    float yOffset;

    public int spanX;
    public int spanY;

    public Direction direction;

    void Start()
    {
        if (spanX > 0)
        {
            xOffset = 1f / spanX;
        }

        if (spanY > 0)
        {
            yOffset = 1f / spanY;
        }
    }

    public void SetToState(int newState)
    {
        if (direction == Direction.horizontal)
        {
            // Only horizontal order is handled, with states filling rows left to right. For
            // example, with spanX 4, state 6 gives column 2 and row 1, which is offset (0.5,
            // 1/spanY).
            int column = newState % spanX;
            int row = (newState - column) / spanX;

            GetComponent<Renderer>().material.mainTextureOffset = new Vector2(xOffset * column, yOffset * row);
            state = newState;
        }
    }

    public enum Direction
    {
        horizontal = 0,
        vertical = 1
    }
}
