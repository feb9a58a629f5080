using UnityEngine;
using UnityEngine.UI;

public class Text_Update : MonoBehaviour
{
    private Text text_color;

    private float r;
    private float g;
    private float b;

    /// <summary>
    /// Static one-shot flag; any instance that sees it true turns red and clears it, so only the
    /// first instance to update receives each request.
    /// </summary>
    public static bool Color_Change_Record;
    // Start is called before the first frame update
    void Start()
    {
        Color_Change_Record = false;
        text_color = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Color_Change_Record == true)
        {
            text_color.color = new Color(1.0f, 0.0f, 0.0f);

            Color_Change_Record = false;
        }
    }
}
