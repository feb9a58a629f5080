using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Damage_Manager : MonoBehaviour
{
    //ダメージ表示用赤
    public Image Damage_Image;

    private Color hit_color;

    //ダメージを受けたかどうか
    private bool damaged ;

    private bool delay;

    private float time;

    private GameObject main_camera;
    // Start is called before the first frame update
    void Start()
    {
        damaged = false;
        delay = false;

        // White at alpha 0.9; the red look comes from the image itself, since the colour only
        // tints it.
        hit_color = new Color(1.0f, 1.0f, 1.0f, 0.9f);

        time = 0f;

        main_camera = GameObject.Find("Main Camera");
    }

    // Update is called once per frame
    void Update()
    {
        // The overlay holds at 0.9 for 0.5 s (Delay), then fades by deltaTime. After 0.7 s of
        // fading the overlay is cleared and the state resets.
        if (damaged)
        {
            if(!delay)
            {
                // This is started every frame until the 0.5 s wait ends, so several Delay
                // coroutines can run at once.
                StartCoroutine("Delay");
            }
            else if(delay)
            {
                time += Time.deltaTime;
            }
            Damage_Image.color = new Color(1.0f, 1.0f, 1.0f, hit_color.a - time);
        }
        if (time > 0.7f)
        {
            Damage_Image.color = new Color(1.0f, 1.0f, 1.0f, 0f);
            damaged = false;
            delay = false;
            time = 0f;
        }
    }
    public void Hit_others()
    {
            

            damaged = true;

            delay = false;

            Damage_Image.color = hit_color;

            time = 0f;
        
        
    }
    //カメラを揺らす
    public void Shake()
    {
        // Shakes the camera by 0.1 on x and y for one second.
        iTween.ShakePosition(main_camera, iTween.Hash("x", 0.1f, "y", 0.1f,"time", 1f));
    }

    IEnumerator Delay()
    {
        yield return new WaitForSeconds(0.5f);

        delay = true;
    }
}
