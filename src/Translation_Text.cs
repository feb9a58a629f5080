/*
 * Legacy uGUI Text counterpart of Translation, which sets the label to its key's text in the given
 * language. It applies the stored language itself only when the scene has no active Localize, and
 * never changes the font.
 */
using UnityEngine;
using UnityEngine.UI;

public class Translation_Text : MonoBehaviour
{
    [SerializeField]
    private string key;
    Text text;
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
            Set_Text(Localize.langage);
        }
    }

    private void Update()
    {
    }

    public void Set_Text(Langage langage)
    {
        // Fetched on each call, because Localize may call this before this component's Start.
        text = GetComponent<Text>();

        switch (langage)
        {
            case Langage.English:
                // A missing key leaves the text unchanged and only logs the key.
                if (Localize._localizeData.ContainsKey(Key))
                {
                    text.text = Localize._localizeData[Key][Localize.Key_English];
                }
                else
                {
                    Debug.Log("false : " + Key);
                }
                break;

            case Langage.Japanese:
                if (Localize._localizeData.ContainsKey(Key))
                {
                    text.text = Localize._localizeData[Key][Localize.Key_Japanese];
                }
                else
                {
                    Debug.Log("false : " + Key);
                }
                break;
        }
    }
}
