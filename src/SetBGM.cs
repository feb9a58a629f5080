/*
 * Plays, on this object's AudioSource, the clip Selected_BGM picked for the current
 * Title_Manager.Mode. The source is kept in a static field, so the one set by the most recent
 * Awake is what AudioPlay and AudioStop use.
 */
using BayatGames.SaveGameFree;
using UnityEngine;
using File = System.IO.File;

public class SetBGM : MonoBehaviour
{
    private static AudioSource audiosource;
    
    public void Awake()
    {
        audiosource = GetComponent<AudioSource>();

        AudioChange();
        AudioPlay();
    }
    
    public void AudioChange()
    {
        int scene = Title_Manager.Mode;
        
        // Modes 0, 1 and 2 map to entries 1, 2 and 3, leaving entry 0 to the title source; any
        // other mode is used as the entry unchanged.
        if (scene == 0)
        {
            scene = 1;
        }
        else if (scene == 1)
        {
            scene = 2;
        }
        else if(scene == 2)
        {
            scene = 3;
        }

        audiosource.clip = Selected_BGM.SetAudioClip(scene);

        if (audiosource.clip == null)
        {
            Debug.Log("Audio_null");
        }
    }

    public void AudioPlay()
    {
        audiosource.Play();
    }
    
    public void AudioStop()
    {
        audiosource.Stop();
    }
}
