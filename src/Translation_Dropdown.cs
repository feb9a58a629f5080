/*
 * Fills a TMP dropdown's options with the texts for its Keys in a given language, keeping the
 * selected index across the rebuild. Localize calls both methods.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Translation_Dropdown : MonoBehaviour
{
    [SerializeField]
    private string[] Keys;
    private TMP_Dropdown dropdown;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void Set_Font(TMP_FontAsset fontAsset)
    {
        dropdown = GetComponent<TMP_Dropdown>();
        dropdown.captionText.font = fontAsset;
        dropdown.itemText.font = fontAsset;
    }

    public void Set_Dropdown(Langage langage)
    {
        dropdown = GetComponent<TMP_Dropdown>();
        string[] options = new string[Keys.Length];
        string key = "";

        if (langage == Langage.English)
        {
            key = Localize.Key_English;
        }
        else
        {
            key = Localize.Key_Japanese;
        }

        for (int i = 0; i < options.Length; i++)
        {
            // There is no missing-key check here. Every entry of Keys must exist in the table with
            // that language column, or this throws.
            options[i] = Localize._localizeData[Keys[i]][key];
        }

        int temp = dropdown.value;

        //初期化？
        dropdown.ClearOptions();
        List<TMP_Dropdown.OptionData> optionsDataList = new List<TMP_Dropdown.OptionData>();

        for (int i = 0; i < options.Length; i++)
        {
            optionsDataList.Add(new TMP_Dropdown.OptionData(options[i]));
        }

        dropdown.AddOptions(optionsDataList);

        // Restored after ClearOptions, so the selected index survives the language switch.
        dropdown.value = temp;
    }
}
