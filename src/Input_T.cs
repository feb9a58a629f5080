using UnityEngine;


/// <summary>
/// Input テキストの呼び出し
/// </summary>
public class Input_T : MonoBehaviour
{
    public GameObject Canvas;
    public GameObject Option_Canvas;
    public GameObject Image_Select_Canvas;
    public AudioSource _SE;
    public GameObject Credit_Image;
    public GameObject Btn;
    public GameObject Explain_Image;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        
        // Pressing T from any screen returns to the main Canvas and hides every other panel. It
        // also sets timeScale back to 1, in case a screen paused time.
        if (Input.GetKeyDown(KeyCode.T))
        {
            Option_Canvas.GetComponent<Canvas>().enabled = false;
            Canvas.SetActive(true);
            Image_Select_Canvas.SetActive(false);
            Credit_Image.SetActive(false);
            Btn.SetActive(false);
            Explain_Image.SetActive(false);


            Time.timeScale = 1;

            _SE.Play();


        }
        
    }
}
