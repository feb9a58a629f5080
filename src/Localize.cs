/*
 * Loads the translation table from a CSV into a static dictionary keyed by row ID, then pushes the
 * chosen language into every Translation, Translation_Text and Translation_Dropdown component.
 * Start restores the saved language, keeps only this game's block of the file, builds the table,
 * applies fonts and text, and fills the language dropdown. The dropdown's listener saves the new
 * choice and repeats the text pass. The other components read _localizeData and the two column
 * keys directly, so their text comes from whichever table this Start last built.
 */
using System.Collections.Generic;
using BayatGames.SaveGameFree;
using TMPro;
using UnityEngine;
using System.IO;

public enum Langage
{
    English,
    Japanese
}
public class Localize : MonoBehaviour
{
    public static Dictionary<string, Dictionary<string, string>> _localizeData = new Dictionary<string, Dictionary<string, string>>();
    public static Langage langage = Langage.English;

    /// <summary>
    /// Setting the property also saves the choice under the SaveGame key Langage. Assigning the
    /// static field directly, as Start does, saves nothing.
    /// </summary>
    private Langage Langage
    {
        get { return langage; }
        set
        {
            langage = value;
            SaveGame.Save<Langage>("Langage", langage);
        }
    }

    public static string Mode_Text { get; set; }

    private const string _localizeCSVPath = "/StreamingAssets/Localize_TextFile.csv"; //※Application.dataPath +



    [SerializeField]
    private TMP_FontAsset font_Asset;
    public static TMP_FontAsset FontAsset;
    [SerializeField]
    private TMP_Dropdown dropdown;

    private Translation[] array_Translation;
    private Translation_Text[] array_Translation_Text;
    private Translation_Dropdown[] array_Translation_Dropdown;

    public static string Key_English;
    public static string Key_Japanese;

    /*-----------静的変数------------*/
    private const string GAME_NAME = "3DG07";

    private void Start()
    {
        langage = SaveGame.Load<Langage>("Langage", langage);

        FontAsset = font_Asset;

        //TMP・・・シーン内のオブジェクトをすべて取得
        array_Translation = Resources.FindObjectsOfTypeAll<Translation>();
        array_Translation_Text = Resources.FindObjectsOfTypeAll<Translation_Text>();
        array_Translation_Dropdown = Resources.FindObjectsOfTypeAll<Translation_Dropdown>();
        // The dictionary is static and survives scene loads, so it is emptied before rebuilding.
        if (_localizeData.Count != 0)
        {
            _localizeData.Clear();
        }

        string[] data = Load_File_GetLine(Application.dataPath + _localizeCSVPath);//file

        // The header row names the language columns. Column 1 is taken as the English key and
        // column 2 as the Japanese key, whatever their text.
        string[] keys = data[0].Split(',');

        Key_English = keys[1];
        Key_Japanese = keys[2];
        string debug = "";

        // Each non-comment row maps its first field to a column-name to text dictionary. With
        // header ID,EN,JA, the row ok,OK,Y gives _localizeData["ok"] = {EN: OK, JA: Y}. A repeated
        // ID keeps its first row.
        for (int i = 1; i < data.Length; i++)
        {
            if (!data[i].StartsWith("#"))
            {
                string[] values = data[i].Split(',');
                Dictionary<string, string> value = new Dictionary<string, string>();

                for (int j = 1; j < values.Length; j++)
                {
                    value.Add(keys[j], values[j]);
                }

                if (!_localizeData.ContainsKey(values[0]))
                {
                    debug = debug + values[0] + ",";
                    _localizeData.Add(values[0], value);
                }
            }
        }

        //Debugでテキスト表示
        Debug.Log(debug);

        //全てのTMPをゲーム内設定に反映＆翻訳
        for (int i = 0; i < array_Translation.Length; i++)
        {
            array_Translation[i].Set_Font(FontAsset);
            array_Translation[i].Set_Text(langage);
        }

        //全てのTextをゲーム内設定に反映＆翻訳
        for (int i = 0; i < array_Translation_Text.Length; i++)
        {
            array_Translation_Text[i].Set_Text(langage);
        }

        for (int i = 0; i < array_Translation_Dropdown.Length; i++)
        {
            array_Translation_Dropdown[i].Set_Font(FontAsset);
            array_Translation_Dropdown[i].Set_Dropdown(langage);
        }

        //日本語と英語の翻訳 ※publicにしてスクリプトにドラックアンドドロップ
        if (dropdown != null)
        {
            string[] options = { "English", "日本語" };
            dropdown.ClearOptions();

            List<TMP_Dropdown.OptionData> optionsDataList = new List<TMP_Dropdown.OptionData>();
            for (int i = 0; i < options.Length; i++)
            {
                optionsDataList.Add(new TMP_Dropdown.OptionData(options[i]));
            }

            dropdown.AddOptions(optionsDataList);

            // The enum order matches the option order, so index 0 is English and 1 is Japanese.
            dropdown.value = (int)langage;

            dropdown.onValueChanged.AddListener(delegate (int ind)
            {
                // Goes through the property so the choice is saved. Only text is refreshed here;
                // fonts aren't reapplied.
                Langage = (Langage)dropdown.value;
                for (int i = 0; i < array_Translation.Length; i++)
                {
                    array_Translation[i].Set_Text(Langage);
                }
                for (int i = 0; i < array_Translation_Text.Length; i++)
                {
                    array_Translation_Text[i].Set_Text(langage);
                }
                for (int i = 0; i < array_Translation_Dropdown.Length; i++)
                {
                    array_Translation_Dropdown[i].Set_Dropdown(langage);
                }
            });
        }
    }

    private void Update()
    {
    }

    /// <summary>
    /// Keeps the header line, then only lines inside the block that starts with the exact line
    /// #3DG07,, and the line after that marker is read and kept at once. Any other line starting
    /// with a single # ends the block. Lines starting with ## leave the state unchanged, so inside
    /// the block they are kept here and later dropped by Start's # filter.
    /// </summary>
    private string[] Load_File_GetLine(string file_path)
    {
        List<string> list_data = new List<string>();
        bool is_Game_Text = false;

        using (StreamReader stream = new StreamReader(file_path))
        {
            list_data.Add(stream.ReadLine());

            while (!stream.EndOfStream)
            {
                string data = stream.ReadLine();

                if (data.StartsWith("#") && !data.StartsWith("##"))
                {
                    if (data == "#" + GAME_NAME + ",,") //「#3DG」のブロックを見つけたらtrue
                    {
                        is_Game_Text = true;
                        data = stream.ReadLine();
                    }
                    else
                    {
                        is_Game_Text = false;
                    }
                }

                if (is_Game_Text)
                {
                    list_data.Add(data);
                }
            }
        }

        return list_data.ToArray();
    }

    /// <summary>
    /// Returns the Japanese key for any value other than English.
    /// </summary>
    public static string Get_Key_Lanage(Langage langage)
    {
        if (langage == Langage.English)
        {
            return Key_English;
        }
        else
        {
            return Key_Japanese;
        }
    }
}
