/*
 * Switches the title screen between the main Canvas, Option_Canvas, Image_Select_Canvas and the
 * audio settings canvas, and handles quitting and reloading. Most objects are found by name in
 * Awake, and Canvas and Option_Manager in Start. GameObject.Find only sees active objects, so
 * every named object must be active at that time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class Option_Btn : MonoBehaviour
{
    GameObject Canvas;

    GameObject Option_Canvas;

    GameObject AudioSettingCanvas;

    GameObject title_manager;

    Option_Manager option_manager;


    GameObject SE;
    AudioSource _SE;

    GameObject Image_Select_Canvas;



    void Awake()
    {
        // Option_Canvas is later shown and hidden by toggling its Canvas component, not SetActive,
        // so the GameObject itself stays active.
        Option_Canvas = GameObject.Find("Option_Canvas");
        Image_Select_Canvas = GameObject.Find("Image_Select_Canvas");

        AudioSettingCanvas = GameObject.Find("AudioSetting_Canvas_20210618");





        //SE用
        SE = GameObject.Find("SE");
        _SE = SE.GetComponent<AudioSource>();




    }


    // Start is called before the first frame update
    void Start()
    {
        Canvas = GameObject.Find("Canvas");

        title_manager = GameObject.Find("Title_Manager");
        option_manager = title_manager.GetComponent<Option_Manager>();



    }

    private void Update()
    {


    }

    public void Option_Canvas_Active()
    {

        // Opening options hides the main, image-select and audio canvases.
        Option_Canvas.GetComponent<Canvas>().enabled = true;
        Canvas.SetActive(false);

        AudioSettingCanvas.SetActive(false);

        Image_Select_Canvas.SetActive(false);



        _SE.Play();

        Debug.Log(0);

    }


    public void Canvas_Active()
    {

        Option_Canvas.GetComponent<Canvas>().enabled = false;
        Canvas.SetActive(true);

        Image_Select_Canvas.SetActive(false);

        // The audio settings canvas is only shown again when returning to the main Canvas.
        AudioSettingCanvas.SetActive(true);

        _SE.Play();

        Debug.Log(1);


    }

    public void Image_Select_Canvas_Active()
    {

        Option_Canvas.GetComponent<Canvas>().enabled = false;
        Image_Select_Canvas.SetActive(true);

        AudioSettingCanvas.SetActive(false);

        _SE.Play();

        Debug.Log(2);

    }

    public void ClickedQuitBtn()
    {

        // Application.Quit has no effect in the editor, and in a build the sound may not be heard.
        Application.Quit();
        _SE.Play();

    }

    public void ClickedBackBtn()
    {

        // Loads the scene at build index 0, which discards this scene's objects.
        SceneManager.LoadScene(0);
        _SE.Play();
    }
}
