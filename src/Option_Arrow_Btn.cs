/*
 * Arrow buttons that step the dwell-related settings in Option_Manager by 0.1 up or down and play
 * the sound effect. Option_Manager and the SE source are looked up in Start, so a click before
 * Start runs would hit null references.
 */
using UnityEngine;

//パフォーマンステスト用の視線待機時間調整プログラム(矢印ボタン)
public class Option_Arrow_Btn : MonoBehaviour
{
    GameObject title_manager;
    Option_Manager option_manager;


    GameObject SE;
    AudioSource _SE;

    // Use this for initialization
    void Start()
    {
        title_manager = GameObject.Find("Title_Manager");
        option_manager = title_manager.GetComponent<Option_Manager>();

        //SE用
        SE = GameObject.Find("SE");
        _SE = SE.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    //視線待機時間
    public void Stay_LeftArrowBtn()
    {
        // Uses the same -0.1 step as the left arrow key in KeyBoard_Manager.
        option_manager.Update_Stay_txt(-0.1f);
        _SE.Play();
    }

    public void Dwell_Time_LeftArrowBtn()
    {
        option_manager.Update_Dwell_Time_txt(-0.1f);
        _SE.Play();
    }

    public void Stay_RightArrowBtn()
    {
        option_manager.Update_Stay_txt(0.1f);
        _SE.Play();
    }

    public void Dwell_Time_RightArrowBtn()
    {
        option_manager.Update_Dwell_Time_txt(0.1f);
        _SE.Play();
    }
}
