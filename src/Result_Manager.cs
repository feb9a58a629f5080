/*
 * Result screen that loads the stored best for the current Title_Manager.Mode, compares it with
 * the finished run's static results, saves any new record, then plays a short reveal. For two
 * seconds the counters roll random numbers with the BGM ducked. After that the real values, the
 * comment text and the buttons appear, and the keyboard shortcuts become active. Modes 0 and 1
 * show a score; mode 2 shows elapsed time and misses.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Result_Manager : MonoBehaviour
{
    public GameObject Hit_Count_txt;
    public GameObject Time_Count_txt;
    public GameObject Miss_Count_txt;

    private GameObject title_btn;
    private GameObject rst_btn;
    private GameObject exit_btn;
    private GameObject Data_Image;

    private GameObject hit_txt;
    private GameObject time_txt;
    private GameObject miss_txt;

    private Text hit_count_txt;
    private Text time_count_txt;
    private Text miss_count_txt;

    private int rand;

    private float time;
    private bool time_flag = false;

    private float time_rand;
    private int miss_rand;

    public AudioClip SE;
    private GameObject BGM;
    private AudioSource BGM_Volume;

    /// <summary>
    /// Makes mode 2's reveal sound play once when its time value settles.
    /// </summary>
    bool for_mode2 = false;

    private string Best_Score_key_mode_0;
    private string Best_Score_key_mode_1;
    private string Best_Time_key_mode_2;

    private int Best_Score;
    private float best_time;

    public GameObject Best_Score_Count_txt;
    public GameObject Best_Time_Count_txt;
    public GameObject Comment_txt;
    private GameObject Best_Score_txt;
    private GameObject Best_Time_txt;

    private Text best_score_count_txt;
    private Text best_time_count_txt;
    private Text comment_txt;

    public AudioClip congratulation_SE;
    public AudioClip decition_SE;

    /// <summary>
    /// Set by Start when a record is saved; Update plays the fanfare once at the end of the reveal
    /// and clears it.
    /// </summary>
    private bool cong_se_play;

    public Text_Update text_Update;

    // Language
    private string key_NewRecord = "NEW RECORD";
    private string key_KeepItUp  = "KEEP IT UP";
    private string str_NewRecord;
    private string str_KeepItUp;

    void Awake()
    {
        Best_Score_key_mode_0 = "Best_Score_mode_0";
        Best_Score_key_mode_1 = "Best_Score_mode_1";
        Best_Time_key_mode_2  = "Best_Score_mode_2";

        // Only the value for the current mode is loaded, so the other best stays 0. The defaults
        // are a score of 0 and a time of 60 s.
        if(Title_Manager.Mode == 0)
        {
            Best_Score = BayatGames.SaveGameFree.SaveGame.Load<int>(Best_Score_key_mode_0, 0);
        }else if(Title_Manager.Mode == 1)
        {
            Best_Score = BayatGames.SaveGameFree.SaveGame.Load<int>(Best_Score_key_mode_1, 0);
        }else if(Title_Manager.Mode == 2)
        {
            // Mode 2's best is a time, where lower is better.
            best_time  = BayatGames.SaveGameFree.SaveGame.Load<float>(Best_Time_key_mode_2, 60.0f);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Looks up each string by key and then by the current language's key.
        str_NewRecord = Localize._localizeData[key_NewRecord][Localize.Get_Key_Lanage(Localize.langage)];
        str_KeepItUp  = Localize._localizeData[key_KeepItUp ][Localize.Get_Key_Lanage(Localize.langage)];

        // Needs an active object named BGM with an AudioSource, or the next line throws.
        BGM = GameObject.Find("BGM");
        BGM_Volume= BGM.GetComponent<AudioSource>();
        
        hit_count_txt  = Hit_Count_txt.GetComponent<Text>();
        time_count_txt = Time_Count_txt.GetComponent<Text>();
        miss_count_txt = Miss_Count_txt.GetComponent<Text>();

        best_score_count_txt = Best_Score_Count_txt.GetComponent<Text>();
        best_time_count_txt  = Best_Time_Count_txt .GetComponent<Text>();
        comment_txt          = Comment_txt         .GetComponent<Text>();

        // GameObject.Find skips inactive objects, so these lookups must run before the
        // SetActive(false) calls below hide them.
        title_btn = GameObject.Find("Canvas/Title_btn");
        rst_btn   = GameObject.Find("Canvas/Restart_btn");
        exit_btn  = GameObject.Find("Canvas/Exit_btn");

        hit_txt   = GameObject.Find("Canvas/Hit_txt"); 
        time_txt  = GameObject.Find("Canvas/Time_txt"); 
        miss_txt  = GameObject.Find("Canvas/Miss_txt");

        Best_Score_txt = GameObject.Find("Canvas/Best_Score_txt");
        Best_Time_txt  = GameObject.Find("Canvas/Best_Time_txt");

        hit_count_txt.text = rand.ToString() + "!";
        
        // Starting values for the rolling counters; Update redraws them each frame during the
        // reveal.
        rand          = Random.Range(0,100);
        time_rand     = Random.Range(0.0f,100.0f);
        miss_rand     = Random.Range(0,100);

        time = 0.0f;
        time_flag = false;

        title_btn.SetActive(false);
        rst_btn.SetActive(false);
        exit_btn.SetActive(false);

        cong_se_play = false;

        // Modes 0 and 1 hide the time, miss and best-time texts; mode 2 hides the hit and
        // best-score texts.
        if(Title_Manager.Mode != 2)
        {     
           time_txt.SetActive(false);
           miss_txt.SetActive(false);
           Best_Time_txt .SetActive(false);
        }else if(Title_Manager.Mode == 2)
        {
            hit_txt.SetActive(false);
            Best_Score_txt.SetActive(false);
        }
        
        for_mode2 = false;

        best_score_count_txt.text = Best_Score.ToString();
        // N1 keeps one decimal, e.g. 42.36 shows as "42.4s".
        best_time_count_txt.text  = best_time.ToString("N1") + "s";

        // A point total above the stored best is a record. Saving it, setting the comment and
        // returning skips the time check below. Mode 2 has no branch here.
        if(Best_Score < Score_Manager.Coll_Points)
        {
            if(Title_Manager.Mode == 0)
            {
                BayatGames.SaveGameFree.SaveGame.Save<int>(Best_Score_key_mode_0, Score_Manager.Coll_Points);

                comment_txt.text = str_NewRecord;

                // Static flag read by Text_Update, which turns its text red and clears the flag.
                // Update raises it again at the end of the reveal, after Text_Update.Start has
                // reset it to false.
                Text_Update.Color_Change_Record = true;
                
                // Hidden until the reveal ends; the record text waits in it.
                Comment_txt.SetActive(false);

                cong_se_play = true;
                return;
            }
            else if(Title_Manager.Mode == 1)
            {
                BayatGames.SaveGameFree.SaveGame.Save<int>(Best_Score_key_mode_1, Score_Manager.Coll_Points);

                comment_txt.text = str_NewRecord;

                Text_Update.Color_Change_Record = true;
                
                Comment_txt.SetActive(false);

                cong_se_play = true;
                return;
            }
        }

        // Time record, where lower is better: Game_Time 18 gives 42.0, which beats the default 60
        // and is saved.
        if(best_time > 60 - Image_Create.Game_Time)
        {
            BayatGames.SaveGameFree.SaveGame.Save<float>(Best_Time_key_mode_2, 60.0f - Image_Create.Game_Time);

            comment_txt.text = str_NewRecord;

            Text_Update.Color_Change_Record = true;
                
            Comment_txt.SetActive(false);

            cong_se_play = true;
        }

        // Covers the no-record case too, so the comment stays hidden until Update reveals it.
        Comment_txt.SetActive(false);

    }

    // Update is called once per frame
    void Update()
    {
        // time_flag marks the end of the reveal; once it is true, only the key handling below
        // runs.
        if (time_flag == false)
        {
            time += Time.deltaTime;

            if (Title_Manager.Mode == 0)
            {
                // For the first two seconds the counter shows a new random number from 0 to 99
                // each frame.
                if (time < 2.0f)
                {
                    BGM_Volume.volume = 0.3f;
                    rand = Random.Range(0, 100);
                    hit_count_txt.text = rand.ToString();
                }
                else if (time >= 2.0f)
                {
                    BGM_Volume.volume = 1.0f;
                    // The "!" marks the final value.
                    hit_count_txt.text = Score_Manager.Coll_Points.ToString() + "!";

                    title_btn.SetActive(true);
                    rst_btn.SetActive(true);
                    exit_btn.SetActive(true);

                    // Empty text is treated as no record, so the encouragement string is used;
                    // otherwise the red-text flag is raised again.
                    if(comment_txt.text == "")
                    {
                        comment_txt.text = str_KeepItUp;
                    }else{
                        Text_Update.Color_Change_Record = true;
                    }

                    if (cong_se_play == true)
                    {
                        GetComponent<AudioSource>().PlayOneShot(congratulation_SE);
                        cong_se_play = false;
                    }

                    Comment_txt.SetActive(true);
                    time_flag = true;

                    // The reveal sound plays on top of the fanfare when both are due.
                    GetComponent<AudioSource>().PlayOneShot(SE);
                }
                // Returning here keeps the quit and mute keys inactive until the reveal has
                // finished.
                return;
            }

            else if (Title_Manager.Mode == 1)
            {
                if (time < 2.0f)
                {
                    BGM_Volume.volume = 0.3f;
                    rand = Random.Range(0, 100);
                    hit_count_txt.text = rand.ToString();
                }
                else if (time >= 2.0f)
                {
                    BGM_Volume.volume = 1.0f;
                    hit_count_txt.text = Score_Manager.Coll_Points.ToString() + "!";
                
                    title_btn.SetActive(true);
                    rst_btn.SetActive(true);
                    exit_btn.SetActive(true);

                    if(comment_txt.text == "")
                    {
                        comment_txt.text = str_KeepItUp;
                    }else{
                        Text_Update.Color_Change_Record = true;
                    }

                    if (cong_se_play == true)
                    {
                        GetComponent<AudioSource>().PlayOneShot(congratulation_SE);
                        cong_se_play = false;
                    }

                    Comment_txt.SetActive(true);
                    time_flag = true;

                    GetComponent<AudioSource>().PlayOneShot(SE);
                }
                return;
            }

            else if (Title_Manager.Mode == 2)
            {
                // Mode 2 staging: from 0 to 1 s both counters roll; from 1 to 2 s the time settles
                // to 60 minus Game_Time while misses keep rolling; from 2 s misses settle to
                // InCorrect_num.
                if (time < 1.0f)
                {
                    BGM_Volume.volume = 0.3f;
                    time_txt.SetActive(true);
                    miss_txt.SetActive(true);
                
                    time_rand = Random.Range(0.0f, 100.0f);
                    miss_rand = Random.Range(0, 100);

                    time_count_txt.text = time_rand.ToString("N1");
                    miss_count_txt.text = miss_rand.ToString();
                }
                    
                if (2.0f > time && time >= 1.0f)
                {
                    miss_rand = Random.Range(0, 100);
                    time_count_txt.text = (60.0f - Image_Create.Game_Time).ToString("N1") + "s";
                    miss_count_txt.text = miss_rand.ToString();
                        
                    if(for_mode2 == false)
                    {
                        // This sound marks the time value settling; for_mode2 stops it repeating
                        // each frame in this window.
                        GetComponent<AudioSource>().PlayOneShot(SE);
                        for_mode2 = true;
                    }
                }
                else if(time >= 2.0f)
                {
                    BGM_Volume.volume = 1.0f;
                    // Mode 2 reports the incorrect count from Score_Manager, not a point total.
                    miss_count_txt.text = Score_Manager.InCorrect_num.ToString() + "!";
                    
                    title_btn.SetActive(true);
                    rst_btn.SetActive(true);
                    exit_btn.SetActive(true);

                    if(comment_txt.text == "")
                    {
                        comment_txt.text = str_KeepItUp;
                    }else{
                        Text_Update.Color_Change_Record = true;
                    }

                    if (cong_se_play == true)
                    {
                        GetComponent<AudioSource>().PlayOneShot(congratulation_SE);
                        cong_se_play = false;
                    }
                
                    Comment_txt.SetActive(true);
                    time_flag = true;

                    GetComponent<AudioSource>().PlayOneShot(SE);
                }
                return;
            }
        }

        if (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Escape))
        {
            GetComponent<AudioSource>().PlayOneShot(decition_SE);
            // Application.Quit has no effect inside the Editor.
            Application.Quit();//for Build
        }

        if (Input.GetKeyDown(KeyCode.B))
        {
            // The mute toggle runs as a coroutine from BGM_SE_MuteManagement.
            StartCoroutine(BGM_SE_MuteManagement.MuteStateChange());
            Debug.Log("AudioSetting_Canvas.MixerChange()");
        }
    }
}
