/*
 * Clears every PlayerPrefs entry and plays the AudioSource on the scene object named "SE" when
 * Reset is called.
 */
using UnityEngine;

public class Reset_Btn : MonoBehaviour
{
    GameObject SE;
    AudioSource _SE;
    void Start()
    {
        SE = GameObject.Find("SE");
        _SE = SE.GetComponent<AudioSource>();
    }

    void Update()
    {
        
    }

    public void Reset()
    {
        PlayerPrefs.DeleteAll();
        _SE.Play();
    }
}
