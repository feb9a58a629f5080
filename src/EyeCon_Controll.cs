/*
 * Shows a button bright or dimmed to mirror the static Gazemouse_is_running flag, and on click
 * plays the select sound and calls Exe_awake.ClickedGazeBtn. Start looks up the Exe_Awake(Clone)
 * and Select_SE objects by name, so both must exist when the button starts. Update compares the
 * flag with the last value it drew and recolors only on a change; the X key also plays the select
 * sound.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EyeCon_Controll : MonoBehaviour
{
    //Tobii EyeTrakingを使うかどうか
    public static Boolean Gazemouse_is_running;
    private Boolean memory;

    private Image this_image;

    //シーン移行フラグ
    private bool sceneJudge;

    private Button thisBtn;
    //ボタンを操作できる状態のときの色
    Color onColor;
    //ボタンを操作できない状態の時の色
    Color offColor;


    //スクリーン操作を管理しているスクリプトと接続
    Exe_awake exe_Awake;

    AudioSource selectSE;

    // Start is called before the first frame update
    void Start()
    {
        thisBtn = GetComponent<Button>();

        this_image = gameObject.GetComponent<Image>();

        exe_Awake = GameObject.Find("Exe_Awake(Clone)").GetComponent<Exe_awake>();
        selectSE = GameObject.Find("Select_SE").GetComponent<AudioSource>();

        onColor = new Color(1, 1, 1);
        offColor = new Color(0.3f, 0.3f, 0.3f);

        //ゲーム開始時の状態に合わせてボタンの色を変更する
        if (Gazemouse_is_running)
        {
            this_image.color = onColor;
        }
        else if (!Gazemouse_is_running)
        {
            this_image.color = offColor;
        }
        // memory holds the flag as last drawn, so Update repaints only after another script flips
        // it.
        memory = Gazemouse_is_running;
        sceneJudge = false;
    }

    // Update is called once per frame
    void Update()
    {
        
        // 視線入力の状態が変更されたら、色を変更する
        if(!sceneJudge)
        {
            if (memory != Gazemouse_is_running)
            {
                if (Gazemouse_is_running)
                {
                    this_image.color = onColor;
                }
                else if (!Gazemouse_is_running)
                {
                    this_image.color = offColor;
                }
                memory = Gazemouse_is_running;
            }
        }

        //Xキーで選択音を鳴らす
        if (Input.GetKeyDown(KeyCode.X))
        {
            selectSE.Play();
        }
    }

    //クリックした時に実行
    public void Clicked()
    {
        selectSE.Play();
        exe_Awake.ClickedGazeBtn();
    }
}
