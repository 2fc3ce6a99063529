/*
 * Sets the cursor texture at startup, with the hotspot at its top-left corner.
 */
using UnityEngine;

public class CursorChanger : MonoBehaviour
{
    public Texture2D cursor;
    void Start()
    {
        Cursor.SetCursor(cursor, new Vector2(0, 0), CursorMode.Auto);
    }
}
