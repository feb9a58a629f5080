/*
 * Sends its own Slider's value to the Option_Manager on the object named Title_Manager, through
 * one method for the stay slider and one for dwell time.
 */
using UnityEngine;
using UnityEngine.UI;

public class Slider_Manager : MonoBehaviour
{
    GameObject title_manager;
    Option_Manager option_manager;
    Slider slider;

    void Start()
    {
        title_manager = GameObject.Find("Title_Manager");
        option_manager = title_manager.GetComponent<Option_Manager>();
        slider = GetComponent<Slider>();
    }

    void Update()
    {
        
    }

    public void Update_Stay_Slider()
    {
        option_manager.Update_Stay_txt_for_Slider(slider.value);
    }

    public void Update_Dwell_Time_Slider() 
    {
        option_manager.Update_Dwell_Time_txt_for_Slider(slider.value);
    }

}
