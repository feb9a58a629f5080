/*
 * Blinks a text while the gaze mouse is off. time counts up past two seconds and wraps to zero.
 * For the first half second of each cycle the text is opaque dark grey, then its alpha falls by
 * the frame time each frame. When the gaze mouse turns on, the text is hidden and the cycle reset
 * once, on the first such frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Flashing_Text : MonoBehaviour {

    private float time;

    private float fade_time;

    private float color_alfa;

    // 点滅間隔（秒）
    private const float INTERVAL = 2f;

    private bool opaque_set;

    private bool only_one_through;

    private Text this_text;

    private bool sceneJudge;

    // Use this for initialization
    void Start ()
    {
        time = 0;
        color_alfa = 1;
        opaque_set = false;
        only_one_through = false;
        this_text = GetComponent<Text>();
        sceneJudge = false;
    }
	
	// Update is called once per frame
	void Update () {

        if (!sceneJudge)
        {
            if (EyeCon_Controll.Gazemouse_is_running == false)
            {
                if (only_one_through)
                {
                    only_one_through = false;
                }

                // Example: time rises from 0 past 2 s, then resets to 0 with alpha back at 1,
                // starting the next blink.
                if (time <= INTERVAL)
                {
                    time = time + Time.deltaTime;                   
                }
                else if (time > INTERVAL)
                {
                    time = 0f;
                    color_alfa = 1f;
                }

                // opaque_set keeps the opaque color from being written again every frame of the
                // first half second.
                if (time < 0.5 && !opaque_set)
                {
                   this_text.color = new Color(0.2f, 0.2f, 0.2f, 1f);
                    opaque_set = true;
                }
                else if (time >= 0.5 && color_alfa > 0f)
                {
                    // Alpha starts at 1 and falls by about 1 per second, so it reaches 0 near time
                    // 1.5 and stays transparent until the reset.
                    color_alfa -= Time.deltaTime;

                    this_text.color = new Color(0.2f, 0.2f, 0.2f, color_alfa);

                    opaque_set = false;
                }

            }
            else if (EyeCon_Controll.Gazemouse_is_running == true)
            {
                // only_one_through limits the hide-and-reset to one frame, and it is cleared once
                // the gaze mouse is off again.
                if (!only_one_through)
                {
                    this_text.color = new Color(0.2f, 0.2f, 0.2f, 0f);

                    time = 0f;
                    color_alfa = 1f;
                    opaque_set = false;

                    only_one_through = true;
                }
            }
        }

	}


}
