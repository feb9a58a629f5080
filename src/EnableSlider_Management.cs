/*
 * Drives an On/Off slider whose value is kept either in SaveGame under a key passed by the caller,
 * or in SettingRepository under the setting chosen in the inspector. Slider_Init loads the stored
 * value and shows it. Slider_ValueChange shows and stores each new slider position, so Slider_Init
 * must run first to set the key.
 */
using BayatGames.SaveGameFree;
using static SettingRepository;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EnableSlider_Management : MonoBehaviour
{
    [SerializeField] private Slider enable_Slider;
    [SerializeField] private TextMeshProUGUI enable_Txt;
    public int value { get; private set; }

    [SerializeField] private SettingRepository.GeneralSetting this_Setting;
    private string name = "";

    void Start()
    {
        // A range of 0 to 1 with whole numbers limits the slider to 0 (Off) or 1 (On).
        enable_Slider.minValue = 0;
        enable_Slider.maxValue = 1;
        enable_Slider.wholeNumbers = true;
    }
    
    /// <summary>
    /// The string loaded from SettingRepository goes through int.Parse, so it must hold an integer.
    /// </summary>
    public void Slider_Init(string name)
    {
        this.name = name;
        
        // GeneralSetting.None means the value lives in SaveGame under the passed name, with 0
        // (Off) as default.
        if(this_Setting == GeneralSetting.None) value = SaveGame.Load<int>(this.name,0);
        else value = int.Parse(SettingRepository.Load(this_Setting));

        enable_Slider.value = value;

        // Any loaded value other than 1 is shown as Off.
        if (value == 1)
        {
            enable_Txt.text = "On";
        }
        else
        {
            enable_Txt.text = "Off";
        }
    }
    
    public void Slider_ValueChange()
    {
        if (enable_Slider.value == 1)
        {
            enable_Txt.text = "On";
        }
        else
        {
            enable_Txt.text = "Off";
        }

        // The float slider position is cast back to int before it is stored.
        value = (int)enable_Slider.value;

        if (this_Setting == GeneralSetting.None) SaveGame.Save(name, value);
        else SettingRepository.Save(this_Setting, value.ToString());
        
        Debug.Log("Enable slider Value Change");
    }
}
