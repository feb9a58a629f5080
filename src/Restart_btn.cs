/*
 * Restart button that fires after a one-second pointer hover, a click routed to MainScene, or the
 * R or S key. Each path plays the select sound and loads MainScene after a half-second delay. The
 * slider shows hover progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class Restart_btn : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private bool on_point_enter;
    private float time;

    public Slider slider;
    public AudioClip Select_Se;
    private int se_Play;
    

    // Start is called before the first frame update
    void Start()
    {
        on_point_enter = false;
        time = 0.0f;

        se_Play = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Shows the previous frame's hover time; leaving the button resets it to 0 and empties the
        // slider.
        slider.value = time;

        if(on_point_enter == true)
        {
            time += Time.deltaTime;
        }
        else if(on_point_enter == false)
        {
            time = 0f;
        }
        if (time >= 1.0f)
        {
            // se_Play limits the hover sound to one play; nothing in this class resets it.
            if (se_Play == 0)
            {
                GetComponent<AudioSource>().PlayOneShot(Select_Se);
                se_Play = 1;
            }

            StartCoroutine("Delay");
        }
        

        if (Input.GetKeyDown(KeyCode.R) || Input.GetKeyDown(KeyCode.S))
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

    public void MainScene()
    {
        GetComponent<AudioSource>().PlayOneShot(Select_Se);

        StartCoroutine("Delay");
    }

    private IEnumerator Delay()
    {
        // The wait lets the select sound play before the scene is replaced.
        yield return new WaitForSeconds(0.5f);

        SceneManager.LoadScene("MainScene");
    }
}
