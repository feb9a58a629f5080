/*
 * Loads, shows and saves per-player option values: stay time, dwell time, collider difficulty,
 * target text and the gaze trace settings. Start takes the player from the saved dropdown index
 * and builds each save key by appending "_" plus that player's name. It then loads each value with
 * a default, pushes it to its slider and label, and on the first run wires the tab, gaze trace and
 * reset listeners. Slider and button handlers change the public static fields and save at once.
 * ChangePlayerName saves the new index and reruns Start, so keys and values switch to that player.
 * Gaze trace settings go through SettingRepository instead of SaveGame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using BayatGames.SaveGameFree;

public class Option_Manager : MonoBehaviour
{
    [SerializeField]
    private AudioSource selectSE;
    
    //以下Slider変数
    public Text Stay_txt; //Stayの場合のSlider変数
    /// <summary>
    /// Label for the dwell slider, written as one decimal plus "s", e.g. "1.0s".
    /// </summary>
    public Text dwell_time_txt;
    
    //以下セーブに関する変数
    public static float stay_time;
    /// <summary>
    /// Static so it is reachable without an instance; saved under dwell_time_key, default 1.0.
    /// </summary>
    public static float dwell_time;
    public static string Target_text;
    /// <summary>
    /// The four slider bounds are copied from the sliders in Start and are the only limits the step
    /// handlers Update_Stay_txt and Update_Dwell_Time_txt check.
    /// </summary>
    private float stay_slider_min;
    private float stay_slider_max;
    private float dwell_slider_min;
    private float dwell_slider_max;
    /// <summary>
    /// These keys carry the player suffix, e.g. "Stay_Time_01_Mario", so each player keeps separate
    /// values.
    /// </summary>
    private string stay_time_key;
    private string target_text_key;
    private string dwell_time_key;
    
    //以下name変数
    public Slider Stay_slider;
    public Slider Dwell_slider;

    //以下3次元の注視点プロット関連
    private float debug_num;

    //以下衝突判定の柔軟性の変数
    //これを粒の大きさに反映させることで、カーソルを明示的に大きくしている
    //半径で大きくすると面積が2乗で大きくなるが、half_sizeで大きくしているのは指定された注視点を含む領域を
    //面積というよりは、関数の次数で表現したいから
    //故に視覚的な面積は２乗で大きくしたいが，試行回数は１次式であらわされるように 
    public static int collider_difficult; //衝突判定の難易度
    /// <summary>
    /// Per-player key "Collider_Difficult" plus the player suffix, built in Start.
    /// </summary>
    private string collider_difficult_key; //データ保存に使う変数
    [SerializeField]
    private Slider collider_difficult_slider;
    [SerializeField]
    private Text collider_difficult_txt;

    //以下プレイヤーの名前
    [SerializeField]
    private TMP_Dropdown dropdown; //enumでも良かったが、将来的なUI改善の時に選択肢を増やせるようにリストにしました
    /// <summary>
    /// The dropdown option index is the position in this list and is what gets saved, so reordering
    /// entries changes which player's keys a saved index points to.
    /// </summary>
    private List<string> playernamelist = new List<string>
    {
        "Guest", "01_Mario", "02_Luigi", "03_Peach", "04_Donkey", "05_Yoshy",
        "06_Kirby", "07_Zelda", "08_Link", "09_Pikachu", "10_Mickey"
    };
    /// <summary>
    /// Key for the selected dropdown index; it has no player suffix, so one selection is shared by
    /// all players.
    /// </summary>
    private string PLAYERNAME_NUMBER = "playername"; //セーブした番号
    /// <summary>
    /// Holds "_" plus the player name once Start has run; it is empty only before the first Start,
    /// which is when the dropdown options get filled.
    /// </summary>
    private string playername = "";
    /// <summary>
    /// Start runs again on every player change, so this flag keeps the listeners from being added
    /// more than once.
    /// </summary>
    private bool listeners_added;

    //以下タブ付のボタン関連
    [SerializeField]
    private UnityEngine.UI.Button[] OptionTab_Button;
    [SerializeField]
    private GameObject[] OptionTab_Panel;

    //以下初期化ボタン関連
    [SerializeField]
    private UnityEngine.UI.Button defalt_Button;
    [SerializeField]
    private GameObject defalt_dialog_Panel;

    //以下視線軌跡に関する変数
    [SerializeField]
    private TMP_Dropdown gazeTraceColor_Dropdown;
    [SerializeField]
    private UnityEngine.UI.Slider gazeTraceTime_Slider;
    [SerializeField]
    private UnityEngine.UI.Button[] gazeTraceTime_Btn;
    [SerializeField]
    private TextMeshProUGUI gazeTraceTime_Text;

    [SerializeField]
    private UnityEngine.UI.Slider gazeTraceWidth_Slider;
    [SerializeField]
    private UnityEngine.UI.Button[] gazeTraceWidth_Btn;
    [SerializeField]
    private TextMeshProUGUI gazeTraceWidth_Text;

    [SerializeField]
    private UnityEngine.UI.Slider gazeTraceEnable_Slider;

    //SpriteがDropdownのPrefab内になかったので、追加するようにしました。
    [SerializeField]
    private Sprite spriteImage;

    //以下Global変数原型
    public static float GazeTrace_Time;
    /// <summary>
    /// Set by the enable slider's listener: false when the slider is 0, true otherwise.
    /// </summary>
    public static bool GazeTrace_Flag;
    public static Color GazeTrace_Color;
    public static float GazeTrace_Width;

    // Start is called before the first frame update
    void Start()
    {
        //プレイヤーネームの読み込み
        if (playername == "")
        {
            // Filled only on the first Start; later runs from ChangePlayerName keep the options
            // that are already there.
            dropdown.ClearOptions();
            dropdown.AddOptions(playernamelist);
        }
        dropdown.value = SaveGame.Load<int>(PLAYERNAME_NUMBER, 0);
        // The saved index picks the suffix, e.g. index 2 gives "_02_Luigi"; with no saved index it
        // is 0, so "_Guest".
        playername = "_" + playernamelist[dropdown.value];

        //衝突判定の柔軟性の読み込み
        collider_difficult_key = "Collider_Difficult"+playername;
        // Defaults to 3 for a player with no saved value.
        collider_difficult = SaveGame.Load<int>(collider_difficult_key, 3); //セーブされてるかはこれで判定もしている
        collider_difficult_slider.value = collider_difficult;
        collider_difficult_txt.text = collider_difficult.ToString();

        
        stay_time_key = "Stay_Time"+playername;
        target_text_key = "Target"+playername;
        dwell_time_key = "Dwell_Time"+playername;
        // Defaults are 1.5 for stay time, an empty string for the target text and 1.0 for dwell
        // time.
        stay_time = SaveGame.Load<float>(stay_time_key, 1.5f); //設定されていない場合は1.5を入力する(0.5の倍数)
        Target_text = SaveGame.Load<string>(target_text_key, "");
        dwell_time = SaveGame.Load<float>(dwell_time_key, 1.0f);
        // The bounds come from the sliders as set up in the scene, not from this code.
        stay_slider_min = Stay_slider.minValue;
        stay_slider_max = Stay_slider.maxValue;
        dwell_slider_min = Dwell_slider.minValue;
        dwell_slider_max = Dwell_slider.maxValue;
        Stay_slider.value = stay_time;
        Dwell_slider.value = dwell_time;
        Stay_txt.text = stay_time.ToString("N1") + "s";
        dwell_time_txt.text =  dwell_time.ToString("N1") + "s";
        debug_num = stay_time;
        
        Debug.Log(stay_time_key);
        Debug.Log(target_text_key);
        Debug.Log(dwell_time_key);

        // TabButton_Init, GazeTrace_Init and DefaltButton_Init all add listeners, so they run only
        // once.
        if (!listeners_added)
        {
            TabButton_Init();
            GazeTrace_Init();
            DefaltButton_Init();
            // DefaltButton_Init has to run first: GetComponentsInChildren skips inactive objects,
            // so the dialog's buttons can only be found while the panel is still active.
            defalt_dialog_Panel.SetActive(false);
            listeners_added = true;
        }
    }

    private void TabButton_Init()
    {
        Color on_color = new Color(0.0f, 0.0f, 0.0f);
        Color off_color = new Color (0.75f, 0.75f, 0.75f);
        
        //ボタンを押したことへの反応
        for (int j = 0; j < OptionTab_Button.Length; j++)
        {
            // k is copied inside the loop because j is shared across iterations; a closure that
            // captured j would see OptionTab_Button.Length on every click.
            int k = j;
            OptionTab_Button[j].onClick.AddListener(delegate {
                // The clicked tab's button turns black and its panel is shown; every other button
                // turns grey and its panel is hidden.
                for (int l = 0; l < OptionTab_Panel.Length; l++)
                {
                    if (l == k)
                    {
                        OptionTab_Button[l].GetComponent<Image>().color = on_color;
                        OptionTab_Panel[l].SetActive(true);
                    }
                    else
                    {
                        OptionTab_Button[l].GetComponent<Image>().color = off_color;
                        OptionTab_Panel[l].SetActive(false);
                    }
                }
                Debug.Log("_k:" + k);
                selectSE.Play();
                });
        }

        // Sets the opening state: tab 0 shown and highlighted, every other tab hidden.
        for (int i = 0; i < OptionTab_Panel.Length; i++)
        {
            if (i == 0)
            {
                OptionTab_Button[i].GetComponent<Image>().color = on_color;
                OptionTab_Panel[i].SetActive(true);
            }
            else
            {
                OptionTab_Button[i].GetComponent<Image>().color = off_color;
                OptionTab_Panel[i].SetActive(false);
            }
        }


        //最初に開かれているパネルをデフォルトとして与える。
    }

    public void Update_Stay_txt(float n)
    {
        // The step is applied only if the result stays inside the slider range, and out-of-range
        // steps are dropped instead of clamped. For example, 1.5 + 0.5 gives 2.0, which is
        // accepted if the slider max is at least 2.
        if (stay_time + n >= stay_slider_min && stay_time + n <= stay_slider_max)
        {
                stay_time += n;
                Stay_slider.value = stay_time;
                Stay_txt.text = stay_time.ToString("N1") + "s";

                SaveGame.Save<float>(stay_time_key, stay_time);
                Debug.Log(stay_time.ToString());
        }
    }

    public void Update_Dwell_Time_txt(float n)
    {
        // Same range rule as Update_Stay_txt: a step that would leave the slider bounds does
        // nothing.
        if (dwell_time + n >= dwell_slider_min && dwell_time + n <= dwell_slider_max)
        {
            dwell_time += n;
            Dwell_slider.value = dwell_time;
            dwell_time_txt.text = dwell_time.ToString("N1") + "s";
            SaveGame.Save<float>(dwell_time_key, dwell_time);
        }
    }

    public void Update_Stay_txt_for_Slider(float n)
    {
        stay_time = n;
        // The label shows the raw value formatted to one decimal before rounding; the stored and
        // saved value is the rounded one from the next line.
        Stay_txt.text = stay_time.ToString("N1") + "s";
        // For example, a slider value of 1.2999999 becomes 1.3 through Rounding, and that value is
        // pushed back to the slider and saved.
        stay_time = Rounding(n);
        Debug.Log(stay_time.ToString());
        Stay_slider.value = stay_time;
        SaveGame.Save<float>(stay_time_key,stay_time);
    }

    public void Update_Dwell_Time_txt_for_Slider(float n)
    {
        dwell_time = n;
        dwell_time_txt.text = dwell_time.ToString("N1") + "s";
        // Rounded the same way as stay time before it is written back to the slider and saved.
        dwell_time = Rounding(n);
        Dwell_slider.value = dwell_time;
        SaveGame.Save<float>(dwell_time_key, dwell_time);
    }

    //以下、３次元の注視点プロット関連の関数　

    public void Update_ColliderLength_Slider()
    {
        // The int cast drops any fraction of the slider value.
        collider_difficult = (int) collider_difficult_slider.value;
        SaveGame.Save<int>(collider_difficult_key,collider_difficult);
        collider_difficult_txt.text = collider_difficult.ToString();
    }

    public void Update_ColliderLength_Button(int value)
    {
        // Only the sign of value counts: a negative value steps down by 1, and zero or any
        // positive value steps up by 1. Steps stop at the slider's min and max.
        if (value < 0)
        {
            if (collider_difficult > collider_difficult_slider.minValue)
            {
                collider_difficult -= 1;
                collider_difficult_slider.value = collider_difficult;
                SaveGame.Save<int>(collider_difficult_key, collider_difficult);
                collider_difficult_txt.text = collider_difficult.ToString();
            }
        }
        else
        {
            if (collider_difficult < collider_difficult_slider.maxValue)
            {
                collider_difficult += 1;
                collider_difficult_slider.value = collider_difficult;
                SaveGame.Save<int>(collider_difficult_key, collider_difficult);
                collider_difficult_txt.text = collider_difficult.ToString();
            }
              
        }
        
    }

    //:(環境性能による)誤差が大きければ，それを丸めこむ
    private float Rounding(float n)
    {
        // Truncates to one decimal after adding 0.001 to absorb float error. For example, 1.4999
        // gives 14.999 + 0.001 = 15.0, so 1.5, while 1.46 gives 14.601, truncated to 14, so 1.4
        // (it truncates, it does not round).
        return (int)(n*10 + 0.001f)/10f;
    }
    
    //以下キーボードで使用する関数
    public void Update_Target_text(string s)
    {
        Target_text = s;
        // Saved under the current player's Target key.
        SaveGame.Save<string>(target_text_key, Target_text);
    }

    //以下デバック関数
    public void Debug_Display()
    {
        Debug.Log("Stay_Time_in_Keyboard: "+stay_time.ToString()); 
    }

    //以下プレイヤーの名前関連の関数
    public void ChangePlayerName()
    {
        // The index is saved before Start runs, so the reload inside Start reads back this same
        // selection.
        SaveGame.Save<int>(PLAYERNAME_NUMBER,dropdown.value);
        playername = "_" + playernamelist[dropdown.value];
        // Rerunning Start rebuilds every per-player key and reloads the values. Because playername
        // is no longer empty and listeners_added is set, the options and listeners are not added
        // again.
        Start();
    }

    //以下、初期化ボタン関連の関数
    private void DefaltButton_Init()
    {
        defalt_Button.onClick.AddListener(delegate
        {
            defalt_dialog_Panel.SetActive(true);
            selectSE.Play();
        });
        // Which button does what depends on child order in the dialog: the first cancels, the
        // second resets.
        UnityEngine.UI.Button[] DefaltBtn_Array = defalt_dialog_Panel.GetComponentsInChildren<UnityEngine.UI.Button>();
        DefaltBtn_Array[0].onClick.AddListener(delegate
        {
            defalt_dialog_Panel.SetActive(false);
            selectSE.Play();
        });
        DefaltBtn_Array[1].onClick.AddListener(delegate
        {
            Reset_of_Number();
            defalt_dialog_Panel.SetActive(false);
            selectSE.Play();
        });
    }

    private void Reset_of_Number()
    {
        // These defaults match the ones Start uses when loading. Only the current player's stay,
        // dwell and collider values are reset; the target text and gaze trace settings stay as
        // they are.
        stay_time = 1.5f;
        dwell_time = 1.0f;
        collider_difficult = 3;
        Stay_slider.value = stay_time;
        Dwell_slider.value = dwell_time;
        collider_difficult_slider.value = collider_difficult;
        Stay_txt.text = stay_time.ToString("N1") + "s";
        dwell_time_txt.text = dwell_time.ToString("N1") + "s";
        collider_difficult_txt.text = collider_difficult.ToString();
        SaveGame.Save<float>(stay_time_key, stay_time);
        SaveGame.Save<float>(dwell_time_key, dwell_time);
        SaveGame.Save<int>(collider_difficult_key, collider_difficult);
    }

    private void GazeTrace_Init()
    {
        //GazeTraceEnableに関してSliderの制御
        string gazeTraceEnable_Key = "gazeTraceEnable_Key";
        SettingRepository.GeneralSetting timeKey = SettingRepository.GeneralSetting.GazeTraceTime;
        SettingRepository.GeneralSetting widthKey = SettingRepository.GeneralSetting.GazeTraceWidth;
        SettingRepository.GeneralSetting colorKey = SettingRepository.GeneralSetting.GazeTraceColor;

        // Captions and colors are paired by index. The dropdown value indexes colors, and it is
        // saved as that index in text form.
        string[] captionStrings = { "Black", "Red", "Yellow", "Magenta", "Green", "Cyan", "Blue", "White" };
        Color[] colors = { new Color(0.0f,0.0f,0.0f), new Color(1.0f,0.0f,0.0f), new Color(1.0f,1.0f,0.0f),new Color(1.0f,0.0f,1.0f),
                            new Color(0.0f,1.0f,0.0f), new Color(0.0f,1.0f,1.0f), new Color(0.0f,0.0f,1.0f), new Color(1.0f,1.0f,1.0f) };

        EnableSlider_Management _enableSlider_Manager = gazeTraceEnable_Slider.GetComponent<EnableSlider_Management>();
        gazeTraceEnable_Slider.onValueChanged.AddListener( delegate
        {
            // 0 means off and any other value means on.
            if (gazeTraceEnable_Slider.value == 0)
            {
                GazeTrace_Flag = false;
            }
            else
            {
                GazeTrace_Flag = true;
            }
            Debug.Log("GazeTraace_Flag::" + GazeTrace_Flag);
            // Each gaze trace change calls StateReset_Method on the first GazeLinkLine_Create that
            // FindObjectOfType finds.
            FindObjectOfType<GazeLinkLine_Create>().StateReset_Method();
        });
        _enableSlider_Manager.Slider_Init(gazeTraceEnable_Key);

        //GazeTraceTimeに関してSliderの制御
        gazeTraceTime_Slider.minValue = 1.0f;
        gazeTraceTime_Slider.maxValue = 10.0f;
        gazeTraceTime_Slider.onValueChanged.AddListener(delegate
        {
            GazeTrace_Time = gazeTraceTime_Slider.value;
            gazeTraceTime_Text.text = GazeTrace_Time + "s";
            SettingRepository.Save(timeKey, GazeTrace_Time.ToString());
            FindObjectOfType<GazeLinkLine_Create>().StateReset_Method();
        });

        gazeTraceTime_Btn[0].onClick.AddListener(delegate
        {
            // The slider clamps to its range, so stepping past 1 or 10 stops at the limit. The
            // value change fires the listener above, which saves the new value.
            gazeTraceTime_Slider.value = gazeTraceTime_Slider.value - 1;
            selectSE.Play();
        });

        gazeTraceTime_Btn[1].onClick.AddListener(delegate
        {
            gazeTraceTime_Slider.value = gazeTraceTime_Slider.value + 1;
            selectSE.Play();
        });

        //GazeTraceWidthに関してSliderの制御
        gazeTraceWidth_Slider.minValue = 1.0f;
        gazeTraceWidth_Slider.maxValue = 20.0f;
        gazeTraceWidth_Slider.onValueChanged.AddListener(delegate
        {
            GazeTrace_Width = gazeTraceWidth_Slider.value;
            SettingRepository.Save(widthKey, GazeTrace_Width.ToString());
            gazeTraceWidth_Text.text = GazeTrace_Width + "px";
            FindObjectOfType<GazeLinkLine_Create>().StateReset_Method();
        });

        gazeTraceWidth_Btn[0].onClick.AddListener(delegate
        {
            gazeTraceWidth_Slider.value = gazeTraceWidth_Slider.value - 1;
            selectSE.Play();
        });

        gazeTraceWidth_Btn[1].onClick.AddListener(delegate
        {
            gazeTraceWidth_Slider.value = gazeTraceWidth_Slider.value + 1;
            selectSE.Play();
        });

        //GazeTraceColorに関してDropdownの制御
        gazeTraceColor_Dropdown.ClearOptions();
        List<TMP_Dropdown.OptionData> gazeTraceColorOption = new List<TMP_Dropdown.OptionData>();
        for (var i = 0; i < captionStrings.Length; i++)
        {
            gazeTraceColorOption.Add(new TMP_Dropdown.OptionData(captionStrings[i], spriteImage));
        }
        gazeTraceColor_Dropdown.AddOptions(gazeTraceColorOption);
        gazeTraceColor_Dropdown.onValueChanged.AddListener(delegate
        {
            GazeTrace_Color = colors[gazeTraceColor_Dropdown.value];
            SettingRepository.Save(colorKey, gazeTraceColor_Dropdown.value.ToString());
            FindObjectOfType<GazeLinkLine_Create>().StateReset_Method();
            gazeTraceColor_Dropdown.captionImage.color = colors[gazeTraceColor_Dropdown.value];
        });

        // The saved values are restored only after the listeners are registered, so any value that
        // changes also runs its listener.
        gazeTraceEnable_Slider.value = int.Parse(SettingRepository.Load(SettingRepository.GeneralSetting.GazeTraceEnable)); //保存してあるデータの反映
        gazeTraceTime_Slider.value = float.Parse(SettingRepository.Load(timeKey)); //保存の反映
        gazeTraceWidth_Slider.value = float.Parse(SettingRepository.Load(widthKey));
        gazeTraceColor_Dropdown.value = int.Parse(SettingRepository.Load(colorKey));
        gazeTraceColor_Dropdown.captionImage.color = colors[gazeTraceColor_Dropdown.value];

        // Set explicitly because onValueChanged fires only when a value actually changes; a saved
        // value equal to the slider's starting value would otherwise leave these unset.
        GazeTrace_Time = gazeTraceTime_Slider.value;
        GazeTrace_Width = gazeTraceWidth_Slider.value;
        GazeTrace_Color = colors[gazeTraceColor_Dropdown.value];
    }

    //Enableを反転させるための処理
    public void GazeTraceEnbleSlider_Change()
    {
        // Flips between 0 and 1. The assignment fires the enable slider's listener, which updates
        // GazeTrace_Flag.
        if (gazeTraceEnable_Slider.value == 0)
        {
            gazeTraceEnable_Slider.value = 1;
        }
        else
        {
            gazeTraceEnable_Slider.value = 0;
        }
        Debug.Log("gazeTraceEnable_Slider.value::" + gazeTraceEnable_Slider.value);
    }
}
