/*
 * Handles title-screen keys: Escape quits after a 0.5 s delay, T goes back from credits to the
 * main canvas, B toggles mute, G toggles the gaze trace and M toggles the cursor. It also runs a
 * caution panel that closes on a mouse click or after 5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class Title_Manager : MonoBehaviour
{
    public static int Mode;

    public GameObject FPS_txt;
    Text fps_txt;
    int framecount = 0;
    float prevtime = 0.0f;

    //写真選択の中での警告画面(ただし現在は、これ以外も)
    GameObject Image_Select_Canvas;//親
    //以下警告画面
    GameObject Caution_Panel;
    Text cautionContent_txt;
    float timer;
    bool panel_active;

    //以下クレジットの表示
    public GameObject CreditCanvas;
    public GameObject MainCamera;
    public GameObject CreditCamera;
    public GameObject Canvas;

    //以下ファイルの場所
    [SerializeField]
    private TextMeshProUGUI imagepath_tmp;
    [SerializeField]
    private Option_Manager _OM;

    void Start()
    {
        // Mode is reset to 2 on every Start.
        Mode = 2;
        framecount = 0;
        prevtime = 0.0f;

        Image_Select_Canvas = GameObject.Find("Image_Select_Canvas");
        // Both Finds run before Image_Select_Canvas is deactivated below, because GameObject.Find
        // does not return inactive objects.
        Caution_Panel = GameObject.Find("Image_Select_Canvas/Caution_Panel");
        cautionContent_txt = GameObject.Find("Image_Select_Canvas/Caution_Panel/CautionContent_txt").GetComponent<Text>();

        // The path is built with a Windows-style backslash separator.
        imagepath_tmp.text = Directory.GetCurrentDirectory()+"\\YOUR_RESOURCES\\";

        Caution_Panel.SetActive(false);
        Image_Select_Canvas.SetActive(false);
        timer = 0;
        panel_active = false;
        Cursor.visible = true;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GetComponent<AudioSource>().Play();
            // The sound plays first, and Delay waits 0.5 s before quitting so the sound can be
            // heard.
            StartCoroutine(Delay());
        }

        framecount++;

        if (Input.GetKeyDown(KeyCode.T))
        {        
            if(MainCamera.activeSelf == false)
            {
                MainCamera.SetActive(true);
                CreditCamera.SetActive(false);
            }
            Image_Select_Canvas.SetActive(false);
            Canvas.SetActive(true);
        }

        // The timer runs only while the panel is shown; a click or 5 seconds hides the panel and
        // resets the timer.
        if (panel_active)
        {
            timer += Time.deltaTime;

            if (Input.GetMouseButtonDown(0))
            {
                Caution_Panel.SetActive(false);
                timer = 0;
                panel_active = false;
            }

            if (timer >= 5)
            {
                Caution_Panel.SetActive(false);
                timer = 0;
                panel_active = false;
            }
        }

        if (Input.GetKeyDown(KeyCode.B))
        {
            StartCoroutine(BGM_SE_MuteManagement.MuteStateChange());
            Debug.Log("AudioSetting_Canvas.MixerChange()");
        }

        //ゲイズリンク表記の有効・無効を切り替えます
        if (Input.GetKeyDown(KeyCode.G))
        {
            GetComponent<AudioSource>().Play();
            // Build index 0 flips the option slider through Option_Manager; build index 1 resets
            // the line state directly.
            if(SceneManager.GetActiveScene().buildIndex == 0)
            {
                _OM.GazeTraceEnbleSlider_Change();
            }
            else if(SceneManager.GetActiveScene().buildIndex == 1)
            {
                FindObjectOfType<GazeLinkLine_Create>().gazeLinkLineBoolReset();
            }
        }

        if (Input.GetKeyDown(KeyCode.M))
        {
            GetComponent<AudioSource>().Play();
            Cursor.visible = !Cursor.visible;
        }


    }

    //wether文で呼び出されているクラスにしては短すぎるので、コルーチンの呼び出しではなく、Caution_Panel_Available()のコードに結合しました　
    public void Caution()
    {
        // Both caution methods share one panel and differ only in the message.
        cautionContent_txt.text = "Selected Folder is no Images.";
        Caution_Panel_Available();
    }
    public void Caution_for_Sequential()
    {
        cautionContent_txt.text = "Selected Folder is short of Images.";
        Caution_Panel_Available();
    }

    void Caution_Panel_Available()
    {
        Caution_Panel.SetActive(true);
        panel_active = true;
    }

    private IEnumerator Delay()
    {
        yield return new WaitForSeconds(0.5f);
        Application.Quit();

    }
}
