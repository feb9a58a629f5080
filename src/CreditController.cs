/*
 * Hides the Canvas on this same GameObject at start, then lets one button show it and another hide
 * it, playing the sound effect on each press.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditController : MonoBehaviour
{
    [SerializeField] private Button credit_Button;
    [SerializeField] private Button return_Button;
    
    private Canvas credit_Canvas;

    [SerializeField] private AudioSource SE_Audio;
    
    void Start()
    {
        // GetComponent needs a Canvas on the object this script sits on.
        credit_Canvas = GetComponent<Canvas>();
        credit_Canvas.enabled = false;
        
        credit_Button.onClick.AddListener(() => Change_State_CreditCanvas(true));
        return_Button.onClick.AddListener(() => Change_State_CreditCanvas(false));
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }

    private void Change_State_CreditCanvas(bool value)
    {
        credit_Canvas.enabled = value;
        SE_Audio.Play();
    }
}
