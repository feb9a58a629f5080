/*
 * Keeps the run's counters in static fields so they outlive the scene change, updates the
 * on-screen point total, and plays a hit sound layered with a correct or incorrect sound. Start
 * zeroes all three counters when the scene begins.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score_Manager : MonoBehaviour
{
    public static int Correct_num;
    public static int InCorrect_num;
    public static int Coll_Points;

    public GameObject Points_txt;

    public AudioClip Correct_SE;
    public AudioClip InCorrect_SE;
    public AudioClip Hit_SE;

    private Text points_txt;

    // Start is called before the first frame update
    void Start()
    {
        Correct_num   = 0;
        InCorrect_num = 0;
        Coll_Points   = 0; 

        points_txt    = Points_txt.GetComponent<Text>();
    }

    public void Points_Update()
    {
        // Coll_Points is not clamped, so calls to Points_Downgrade can make it negative.
        Coll_Points += 1;
        points_txt.text = Coll_Points.ToString();

        GetComponent<AudioSource>().PlayOneShot(Hit_SE);

        GetComponent<AudioSource>().PlayOneShot(Correct_SE);
    }

    public void Points_Downgrade()
    {
        Coll_Points -= 1;
        points_txt.text = Coll_Points.ToString();

        GetComponent<AudioSource>().PlayOneShot(Hit_SE);

        GetComponent<AudioSource>().PlayOneShot(InCorrect_SE);
    }

    public void Correct_Sound()
    {
        // Counts the hit without touching Coll_Points or the display.
        Correct_num += 1;

        GetComponent<AudioSource>().PlayOneShot(Hit_SE);

        GetComponent<AudioSource>().PlayOneShot(Correct_SE);
    }

    public void InCorrect_Sound()
    {
        InCorrect_num += 1;

        GetComponent<AudioSource>().PlayOneShot(Hit_SE);

        GetComponent<AudioSource>().PlayOneShot(InCorrect_SE);
    }
}
