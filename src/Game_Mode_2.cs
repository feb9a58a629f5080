/*
 * Starts game mode 2. While the pointer rests on the button, time grows by the frame time and
 * drives the slider. At one second it plays the select sound and loads MainScene with
 * Title_Manager.Mode set to 2. The 3 key and the MainScene method do the same at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class Game_Mode_2 : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
    private bool on_point_enter;

    private float time;

    public Slider slider;

    public AudioClip Select_Se;

    private int se_Play;

    // Use this for initialization
    void Start () {
        on_point_enter = false;
        time = 0;
        se_Play = 0;
    }
	
	// Update is called once per frame
	void Update () {
        slider.value = time;

        if (on_point_enter)
        {
            time = time + Time.deltaTime;
        }
        else if (!on_point_enter)
        {
            time = 0;
        }

        // LoadScene in single mode finishes on the next frame, so Mode, set right after the call,
        // is in place before the new scene starts.
        if (time >= 1.0f)
        {
            if (se_Play == 0)
            {
                GetComponent<AudioSource>().PlayOneShot(Select_Se);
                se_Play = 1;
            }

            SceneManager.LoadScene("MainScene");
            Title_Manager.Mode = 2;//ゲームモードを2にする
        }

        // The 3 key selects mode 2.
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            GetComponent<AudioSource>().PlayOneShot(Select_Se);
            SceneManager.LoadScene("MainScene");
            Title_Manager.Mode = 2;//ゲームモードを2にする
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
        SceneManager.LoadScene("MainScene");
        Title_Manager.Mode = 2;//ゲームモードを2にする
    }
}
