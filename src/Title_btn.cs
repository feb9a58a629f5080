/*
 * Returns to TitleScene after a 0.5 s delay in three cases: the pointer hovers for one second,
 * TitleScene is called, or T is pressed. The slider shows hover progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using BayatGames.SaveGameFree;

public class Title_btn : MonoBehaviour,
    UnityEngine.EventSystems.IPointerEnterHandler,
    UnityEngine.EventSystems.IPointerExitHandler
{
    bool on_point_enter;
    float time = 0;
    public Slider slider;
    public AudioClip Select_Se;
    int se_Play = 0;

    void Start()
    {
        on_point_enter = false;
        time = 0;
        se_Play = 0;
    }

    void Update()
    {
        // The slider is set before time is advanced, so it shows the previous frame's value.
        slider.value = time;
        if (on_point_enter) {
            time += Time.deltaTime;            
        }
        else if(!on_point_enter){
             time = 0;
        }

        // Once hover time reaches 1, a new Delay starts on every frame the pointer stays over the
        // button. se_Play is never reset, so the sound plays at most once for this object.
        if (time >= 1)
        {
            if (se_Play == 0)
            {
                GetComponent<AudioSource>().PlayOneShot(Select_Se);
                se_Play = 1;                
            }
            StartCoroutine(Delay());
        }

        if (Input.GetKeyDown(KeyCode.T))
        {
            GetComponent<AudioSource>().PlayOneShot(Select_Se);
            StartCoroutine(Delay());
        }
    }

    public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
    {
        on_point_enter = true;
    }

    public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
    {
        on_point_enter = false;
    }

    public void TitleScene()
    {
        GetComponent<AudioSource>().PlayOneShot(Select_Se);
        StartCoroutine(Delay());
    }

    private IEnumerator Delay()
    {
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene("TitleScene");
    }
}
