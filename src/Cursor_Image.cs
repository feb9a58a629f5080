using UnityEngine;

public class Cursor_Image : MonoBehaviour
{
    public Texture2D Cursor_image;

    private Vector2 hotspot;

    // Start is called before the first frame update
    void Start()
    {
        // The hotspot (64,64) is the click point, likely the centre of a 128-pixel cursor image.
        // ForceSoftware draws it at any size.
        hotspot = new Vector2(64, 64);
        
        Cursor.SetCursor(Cursor_image, hotspot, CursorMode.ForceSoftware);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
