/*
 * Switches between the main view and a credits view by toggling two cameras and two canvases,
 * driving a "Zoom" Animator bool on the credits camera and playing a shared select sound.
 * Credit_Available and Back_Btn_Clicked mirror each other step for step.
 */
using UnityEngine;
using UnityEngine.UI;

public class Credit_Btn : MonoBehaviour
{
    public GameObject Credit_Image;
    public GameObject Back_Btn;

    public GameObject CreditCamera;
    public GameObject MainCamera;
    public GameObject MainCanvas;
    public GameObject CreditCanvas;

    public AudioSource Select_SE;

    void Awake()
    {
        Credit_Image.SetActive(false);
        Back_Btn.SetActive(false);
    }

    public void Credit_Available()
    {
        MainCamera.SetActive(false);
        CreditCamera.SetActive(true);
        MainCanvas.SetActive(false);
        CreditCanvas.SetActive(true);

        // Zoom is set only after the credits camera has been activated above.
        CreditCamera.GetComponent<Animator>().SetBool("Zoom", true);
        
        Back_Btn.SetActive(true);
        Select_SE.Play();
    }

    public void Back_Btn_Clicked()
    {
        CreditCamera.SetActive(false);
        MainCamera.SetActive(true);
        MainCanvas.SetActive(true);
        CreditCanvas.SetActive(false);

        // Cleared so the next open starts the zoom from false again.
        CreditCamera.GetComponent<Animator>().SetBool("Zoom", false);

        Back_Btn.SetActive(false);
        Select_SE.Play();
    }
}
