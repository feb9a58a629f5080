/*
 * Sets one TextMeshPro label to its key's text in the current language, taken from Localize's
 * static table. When the scene has an active Localize, that component calls Set_Font and Set_Text
 * from its own Start. Otherwise this Start applies the stored font and language itself.
 */
using TMPro;
using UnityEngine;

public class Translation : MonoBehaviour
{
    [SerializeField]
    private string key;
    private TextMeshProUGUI textMesh;
    private Localize localize;

    private string Key
    {
        get { return key; }
        set { key = value; }
    }

    private void Start()
    {
        localize = FindObjectOfType<Localize>();
        if (localize == null)
        {
            Set_Font(Localize.FontAsset);
            Set_Text(Localize.langage);
        }
    }

    private void Update()
    {
    }

    public void Set_Font(TMP_FontAsset fontAsset)
    {
        // Looked up on each call, since Localize can call in before this component's own Start has
        // run.
        textMesh = GetComponent<TextMeshProUGUI>();
        textMesh.font = fontAsset;
    }

    public void Set_Text(Langage langage)
    {
        textMesh = GetComponent<TextMeshProUGUI>();

        switch (langage)
        {
            case Langage.English:
                // A missing key leaves the label's text as it was and only logs the key.
                if (Localize._localizeData.ContainsKey(Key))
                {
                    textMesh.text = Localize._localizeData[Key][Localize.Key_English];
                }
                else
                {
                    Debug.Log("false : " + Key);
                }
                break;

            case Langage.Japanese:
                if (Localize._localizeData.ContainsKey(Key))
                {
                    textMesh.text = Localize._localizeData[Key][Localize.Key_Japanese];
                }
                else
                {
                    Debug.Log("false : " + Key);
                }
                break;
        }
    }
}
