using UnityEngine;

/// <summary>
/// 視線待機時間を調整するパフォーマンステスト用のキーボード入力構成
/// </summary>
public class KeyBoard_Manager : MonoBehaviour
{
    //タイトル管理用オブジェクト
    GameObject title_manager;

    Option_Manager option_manager;
    GameObject SE;
    AudioSource _SE;


    void Awake()
    {
        title_manager = GameObject.Find("Title_Manager");
        option_manager = title_manager.GetComponent<Option_Manager>();

        //SE用
        SE = GameObject.Find("SE");
        _SE = SE.GetComponent<AudioSource>();
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        //矢印キーが左か
        if (Input.GetKey("left"))
        {
            option_manager.Debug_Display();
            option_manager.Update_Stay_txt(-0.1f);

            _SE.Play();
            // The return makes left win when both keys are held, so the two changes never cancel
            // within one frame.
            return;
        }
        //右なら
        
        if (Input.GetKey("right"))
        {
            option_manager.Debug_Display();
            option_manager.Update_Stay_txt(0.1f);

            _SE.Play();
        }
    }
}
