/*
 * Shows the current mute state on a button by picking a sprite indexed by
 * AudioSetting_Canvas.num_static. Start copies the inspector references into static fields so the
 * static MuteStateChange and MuteStateImageCheck can run without an instance, which means an
 * instance's Start must have run before either is called. A click plays the select sound, calls
 * AudioSetting_Canvas.MixerChange, waits two frame ends, then refreshes the sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BGM_SE_MuteManagement : MonoBehaviour
{
    [SerializeField] private AudioSource selectSE;
    
    [SerializeField] private Button muteState_Button;
    [SerializeField] private Sprite[] muteState_Sprite;
    
    private static AudioSource staticSlectSE_AudioSource;
    private static Image staticMuteState_Image;
    private static Sprite[] staticmuteState_Sprite;
    
    IEnumerator Start()
    {
        muteState_Button.onClick.AddListener(() => StartCoroutine(MuteStateChange()));

        staticSlectSE_AudioSource = selectSE;
        staticMuteState_Image = muteState_Button.GetComponent<Image>();
        staticmuteState_Sprite = muteState_Sprite;

        // The first sprite refresh waits for a frame end, 0.1 s and another frame end instead of
        // running inside Start.
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForEndOfFrame();

        MuteStateImageCheck();
    }

    public static IEnumerator MuteStateChange()
    {
        staticSlectSE_AudioSource.Play();
        
        AudioSetting_Canvas.MixerChange();
            
        yield return new WaitForEndOfFrame();
            
        yield return new WaitForEndOfFrame();

        MuteStateImageCheck();
    }

    public static void MuteStateImageCheck()
    {
        // num_static must be a valid index into the sprite array; with two sprites, only 0 and 1
        // work.
        staticMuteState_Image.sprite = staticmuteState_Sprite[AudioSetting_Canvas.num_static];
        
        Debug.Log("AudioSetting_Canvas.num_static::" + AudioSetting_Canvas.num_static);
    }
}
