/*
 * A dwell-to-quit button. While the pointer rests on it, time grows by the frame time and drives
 * the slider. At one second it plays the select sound once and starts Delay, which waits half a
 * second and then quits. The E key and the Exit method play the sound and start Delay at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class Exit_btn : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {


    private bool on_point_enter;

    private float time;

    public Slider slider;

    public AudioClip Select_Se;

    private int se_Play;

    void Start()
    {
        on_point_enter = false;
        time = 0;
        se_Play = 0;
    }
	
	
	void Update ()
    {
        // The slider shows time as it stood before this frame's update.
        slider.value = time;

        if (on_point_enter)
        { 
            time = time + Time.deltaTime;
        }
        else if(!on_point_enter)
        {
            time = 0;
        }         

        if(time >= 1.0f)
        {
            // se_Play is never reset, so the dwell sound plays only once per object.
            if (se_Play == 0)
            {
                GetComponent<AudioSource>().PlayOneShot(Select_Se);
                se_Play = 1;
            }

            // This runs every frame while time stays at or above one second, starting another
            // Delay each frame; the first one to finish quits.
            StartCoroutine("Delay");
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            GetComponent<AudioSource>().PlayOneShot(Select_Se);
            StartCoroutine("Delay");
        }

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        on_point_enter = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        on_point_enter = false;
    }

    public void Exit()
    {
        GetComponent<AudioSource>().PlayOneShot(Select_Se);
        StartCoroutine("Delay");
    }

    IEnumerator Delay()
    {
        yield return new WaitForSeconds(0.5f);
        Application.Quit();//ゲームプレイ終了
    }
}
