/*
 * Runs one timed round. A countdown comes first, then a 60-second clock that only advances while
 * GV.close_flag is set. During the round it picks distinct enemy indices into the static rand
 * fields, which other classes read. When time runs out it shows the finish text, plays a sound,
 * builds a heat map once and fades out. Static flags such as Animation_Flag, Finish_Flag and
 * For_Order are shared with other scripts, and Start resets them each round. Key shortcuts return
 * to the title, reload the scene, toggle mute or toggle the cursor.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class Game_Manager : MonoBehaviour {
	public static int rand;  //ゲームに出現させる敵の指定
	public static int rand_dos;  //ゲームに出現させる敵の指定
	public static int rand_tres;  //ゲームに出現させる敵の指定
	public static int rand_cuatro;  //ゲームに出現させる敵の指定
	public static int Multi_Move;  //同時に出現させる敵の数を変えるための変数
	public static bool Reset;  //ゲーム初期設定用変数
	public static float time;  //ゲーム終了までのカウント
	public static float game_timer;  //ゲーム終了までのカウント
	private float sub_time; //ゲーム終了までのカウント
	public static int Coll_Points;  //スコア計算の変数
	public GameObject Points_txt;  //敵を倒したスコアを表示（リザルト表示用に残してます）
	public GameObject Finish_txt;  //ゲーム終了時にのみ表示される
	public GameObject Fade_Canvas;
	public GameObject Count_Down_txt;  //ゲーム開始時に3,2,1とカウントダウン、3秒後にスタート
	public Slider TimeSlider;  //残り時間
	private Text finish_txt; //ゲーム終了時にのみ表示
	private Text count_down_txt;  //ゲーム開始時に3,2,1とカウントダウン、3秒後にスタート
	public static int rand_material_num;  //敵の出現場所の乱数
	public static int already_used_1;  //敵の出現場所に使用した乱数
	public static int already_used_2;  //敵の出現場所に使用した乱数
	public static bool Fade_Out;
	private int enemy_num;
	public static int Back_count;
	public AudioClip decition_SE;  //決定音
	public AudioClip Hit_SE;  //敵ヒット
	public AudioClip Finish_SE;
	private bool finish_bgm_flag;  //終了のbgm流してるかどうか
	private float count_down_timer;  //ゲーム開始時のカウント
	private bool count_down_flag;
	private bool count_down_set_flag;  //ゲーム開始時のテキスト消すやつ
	public static bool Finish_Flag;
	public static bool Animation_Flag;
	public static bool For_Order;
	public static bool In_Order_Mode;
	private float for_order_timer;
	private GameObject Hit_Text;
	private GameObject Animation_Manager;
	private Animation_Controller animation_controller;

	public AudioClip Count_down;  //カウントダウンSE
	private bool count_down_SE; //カウントダウンSE


	private int the_number_of_enemy; //モグラの種類数
	private GameObject hit_Background;
	public static bool Time_10;

	void Awake(){
		Animation_Manager  = GameObject.Find ("Animation_Manager");
		animation_controller = Animation_Manager.GetComponent<Animation_Controller> ();

        // initial_num is static, so it is emptied before 1..15 are appended on each scene load.
        initial_num.Clear();
        // Fills initial_num with 1 to 15 and For_order_num with the same values in order.
        for (int i = 1; i < 16; ++i)
        {
            initial_num.Add(i);
            For_order_num[i - 1] = i;
        }

        // Swaps each position with a random index from 0 to 14, since Range's int form excludes
        // its upper bound.
        for (int i = 0; i < 15; ++i)
        {
            int j = UnityEngine.Random.Range(0, 15);
            int tmp = initial_num[i];
            initial_num[i] = initial_num[j];
            initial_num[j] = tmp;
        }

        // the_number_of_enemy is the exclusive upper bound for the picks below, so mode 1 draws 1
        // to 14 and modes 0 and 2 draw 1 to 15.
        switch (Title_Manager.Mode) {

		case 0:
			the_number_of_enemy = 16;
			break;
		case 1:
			the_number_of_enemy = 15;
			break;
        case 2:
            the_number_of_enemy = 16;
			break;
		}
			
	}

	void Start(){
		//ゲーム初期化
		rand = 0;
		rand_dos = 0;
		rand_tres = 0;
		rand_cuatro = 0;
		Reset = false;

		time = 0;
		Coll_Points = 0;
		finish_txt = Finish_txt.GetComponent<Text> ();
		count_down_txt = Count_Down_txt.GetComponent<Text> ();
		Hit_Text = GameObject.Find("Text_Canvas/Hit_txt");
		hit_Background = GameObject.Find ("Text_Canvas/Hit_BackGround");
		game_timer = 60;
		sub_time = 0;
		Fade_Out = false;
		enemy_num = 1;
		Back_count = 1;

		finish_bgm_flag = false;
		// Mode 1 gets a 7-second countdown instead of 5, which adds 2 s before the fade window and
		// the digits start.
		if (Title_Manager.Mode != 1) {
			count_down_timer = 5;
			count_down_SE = false;
		} else if (Title_Manager.Mode == 1) {
			count_down_SE = false;
			count_down_timer = 7;
		}
		count_down_flag = false;
		count_down_set_flag = false;
		Finish_Flag = false;
		Animation_Flag = false;
		For_Order = false;
		In_Order_Mode = false;
		for_order_timer = 0;
		if (Title_Manager.Mode == 2) {
			Hit_Text.SetActive (false);
			hit_Background.SetActive (false);
		}
		Time_10 = false;
		gazeview_once = false;
		screenshot_flag = false;
    }
	
	void Update () {
		// T or Escape returns to the title and R reloads MainScene, each after a 0.5 s coroutine
		// delay.
		if (Input.GetKeyDown (KeyCode.T) || Input.GetKeyDown(KeyCode.Escape)) {
			GetComponent<AudioSource> ().PlayOneShot (decition_SE);
			StartCoroutine(Delay());
		} else if (Input.GetKeyDown (KeyCode.R)) {
			GetComponent<AudioSource> ().PlayOneShot (decition_SE);
			StartCoroutine(Delay2());
		}
		if (!(count_down_flag)) {
            // Looks up the localized start text for the current language on every countdown frame.
            string start_localize = Localize._localizeData [key_Start][Localize.Get_Key_Lanage (Localize.langage)];
			count_down_timer -= Time.deltaTime;
			// The fade animation is called on every frame while the countdown is between 5 and 3
			// seconds.
			if (count_down_timer <= 5f && count_down_timer > 3f) {
				animation_controller.Fade_Animation ();
			}
			// For example, a timer of 2.5 shows "3". At zero or below, the start text appears, the
			// countdown ends and For_Order is set.
			if (count_down_timer <= 3 && count_down_timer > 2) {
				if (!count_down_SE) {
					GetComponent<AudioSource> ().PlayOneShot (Count_down);
					count_down_SE = true;
				}
				count_down_txt.text = "3";
			} else if (count_down_timer <= 2 && count_down_timer > 1) {


				count_down_txt.text = "2";
			} else if (count_down_timer <= 1 && count_down_timer > 0) {
				count_down_txt.text = "1";
			} else if (count_down_timer <= 0) {
				count_down_txt.text = start_localize;
				count_down_flag = true;
				For_Order = true ;
			}
		} 
		else if (count_down_flag) {
			time += Time.deltaTime;
			// Clears the start text once the round has run for one second.
			if (time >= 1 && !count_down_set_flag) {
				count_down_txt.text = "";
				count_down_set_flag = true;
			}
			// On the first frame after the countdown, enemy_num and Back_count are both 1, so the
			// first wave is picked at once. Zeroing Back_count means another wave waits until
			// Back_count climbs to enemy_num again.
			if (enemy_num <= Back_count) {
				Reset_Num ();
				Back_count = 0;
			}

            // The round clock only runs while GV.close_flag is true, and otherwise pauses.
            if (GV.close_flag == true) {
                sub_time += Time.deltaTime;
            }
            // For example, 12.5 s of counted time leaves 47.5.
            game_timer = 60f - sub_time;
            if (game_timer >= 0 && !In_Order_Mode) {
				TimeSlider.value = game_timer;
			} else if (game_timer > -2f && game_timer < 0 || In_Order_Mode) {
                string finish_localize = Localize._localizeData[key_Finish][Localize.Get_Key_Lanage(Localize.langage)];
                finish_txt.text = finish_localize;
				enemy_num = 100;
				rand = 0;
				rand_dos = 0;
				rand_tres = 0;
				rand_cuatro = 0;
				Finish_Flag = true;
				// The flag makes the finish sound play and Game_Time get recorded only once.
				if (!finish_bgm_flag) {
					Image_Create.Game_Time = game_timer;
					GetComponent<AudioSource> ().PlayOneShot (Finish_SE);
					finish_bgm_flag = true;
				} 
				if (In_Order_Mode) {
                    if (GV.close_flag == true)
                    {
                        for_order_timer += Time.deltaTime;
                    }
					// In order mode, the fade starts after one second of counted time in the
					// finish state.
					if (for_order_timer >= 1) {
						Fade_Controller.isFadeout = true;
						Fade_Canvas.SetActive (true);
					}
				}
                CallHeatMap();
			}else if (game_timer <= -1) {
				Fade_Controller.isFadeout = true;
				Fade_Canvas.SetActive (true);
			}
            // Takes one screenshot after five seconds of counted time.
            if (game_timer < 55f && screenshot_flag == false)
            {
                screenshot_flag = true;
                StartCoroutine(GV.TakeScreenShot());
            }
		}
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {

            GV.NextScene();
        }
		if(Input.GetKeyDown(KeyCode.B)){
            StartCoroutine(BGM_SE_MuteManagement.MuteStateChange());
            Debug.Log ("AudioSetting_Canvas.MixerChange()");
		}
        if (Input.GetKeyDown(KeyCode.G))
        {
            GetComponent<AudioSource>().PlayOneShot(decition_SE);
            FindObjectOfType<GazeLinkLine_Create>().gazeLinkLineBoolReset();
        }
        if (Input.GetKeyDown(KeyCode.M))
        {
            GetComponent<AudioSource>().PlayOneShot(decition_SE);
            Cursor.visible = !Cursor.visible;
        }


    }
	/// <summary>
	/// Wave size grows as time runs low: one enemy above 50 s, two below, three at 40 s or less,
	/// four from 20 s down to 0.
	/// </summary>
	public void Reset_Num(){
		// The thresholds nest, so lower times start every smaller wave's coroutine as well. At 15
		// s, for example, enemy_num becomes 4 and three delayed picks start.
		rand = Random.Range(1, the_number_of_enemy);
		if (game_timer < 50) {
			enemy_num = 2;
			StartCoroutine ("Delay_dos");
			if (!Time_10) {
				Time_10 = true;
			}
			if (game_timer <= 40) {
				enemy_num = 3;
				StartCoroutine ("Delay_tres");
				if (game_timer <= 20 && game_timer > 0) {
					enemy_num = 4;
					StartCoroutine ("Delay_cuatro");
				}
			}
		}
	}
    /// <summary>
    /// After 0.5 s, this draws again until the second pick differs from rand.
    /// </summary>
    IEnumerator Delay_dos() {
		yield return new WaitForSeconds (0.5f);
		rand_dos = Random.Range(1, the_number_of_enemy);
		while (rand == rand_dos) {
			rand_dos = Random.Range (1, the_number_of_enemy);
		}
    }

    IEnumerator Delay_tres() {
		yield return new WaitForSeconds (0.5f);
		rand_tres = Random.Range(1, the_number_of_enemy);
		// Draws again until the value differs from both earlier picks. With at least 14 candidates
		// and at most four picks, the loop can always finish.
		if (rand_tres == rand || rand_tres == rand_dos) {
			do {
				rand_tres = Random.Range (1, the_number_of_enemy);
			} while (rand == rand_tres || rand_dos == rand_tres);
		}
    }

    IEnumerator Delay_cuatro() {
		yield return new WaitForSeconds (0.5f);
		rand_cuatro = Random.Range(1, the_number_of_enemy);
		if (rand_cuatro == rand || rand_cuatro == rand_dos || rand_cuatro == rand_tres) {
			do {
				rand_cuatro = Random.Range (1, the_number_of_enemy);
			} while (rand_cuatro == rand || rand_cuatro == rand_dos || rand_cuatro == rand_tres);
		}

    }

    /// <summary>
    /// Waits until the decision sound has stopped before quitting the application.
    /// </summary>
    IEnumerator Game_Quite(){
		AudioSource audio = GetComponent<AudioSource> ();
		audio.PlayOneShot (decition_SE);
		while (audio.isPlaying) {
			yield return null;
		}

		Application.Quit ();
	}
	/// <summary>
	/// Waits 0.5 s after the decision sound starts before loading TitleScene.
	/// </summary>
	IEnumerator Delay(){
		yield return new WaitForSeconds (0.5f);
		SceneManager.LoadScene ("TitleScene");
	}
	IEnumerator Delay2(){
		yield return new WaitForSeconds (0.5f);
		SceneManager.LoadScene ("MainScene");
	}

    private string key_Start = "START";
    private string key_Finish = "FINISH";
    /// <summary>
    /// Static, so it lives across scene loads; Awake empties and refills it.
    /// </summary>
    public static List<int> initial_num = new List<int>();
    public static int[] For_order_num = new int[15];

    [SerializeField]
    private GazeView GV;
    /// <summary>
    /// Start resets both flags, so each round takes one screenshot and builds one heat map.
    /// </summary>
    bool screenshot_flag=false;
    bool gazeview_once = false;

    /// <summary>
    /// Called on every finish-state frame, and the guard limits HeatMapCrateing to one call per
    /// round.
    /// </summary>
    private void CallHeatMap()
    {
        if (!gazeview_once)
        {
            gazeview_once = true;
            GV.HeatMapCrateing();
        }
    }
}
