/*
 * Drives one panel's rise, hold and retreat, and judges hammer hits on it. Outside mode 2, a panel
 * starts when its name equals one of Game_Manager's four random numbers; in mode 2, every panel
 * moves while For_Order is set. Moving advances time and uses sin(2·time) to set the panel's
 * forward offset, holding at the peak through Delay_Object or The_Order, and resets once time
 * passes 2. OnCollisionEnter scores hits by tag in modes 0 and 1, or by the expected order in mode
 * 2, through the Score_Manager, Text_Manager and Damage_Manager on the Game_Manager object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy_Move : MonoBehaviour
{
    //自分の座標、角度を取得する
    private Transform this_transform;
    private Vector3 this_pos;
    private Quaternion this_rot;

    //ゲームオブジェクトの名前で判定するための変数
    private string this_name;

    //ゲームマネージャからランダムな値を取りたいから取得
    private GameObject gameManager;

    //選ばれたゲームオブジェクトが動いているかどうか
    private bool moving_bool;

    private float time;

    //ダメージが入ったところにエフェクト表示用
    private Vector3 hit_pos;
    public GameObject Hit_Effect;
    private Quaternion origin_Hit_effect_rot;

    private GameObject Origin_Effect;

    //サーフェスのマテリアル
    private Renderer this_material;
    public Material _Material;

    //ダメージが入ったかどうか
    private bool Hit;

    private bool delay_Flag;

    private bool finish_Flag_receive;

    //画像の幅と高さ
    private float image_size_width, image_size_height;


    //画像読み込み用
    private GameObject Image;
    private WWW www;
    private Texture2D texture;
    private Sprite sprite;

    //重複しない名前を参照するための変数
    private int name_num;
    private string _name;
    private string file_name;

    //順番モード用
    private bool order, correct;

    //間違った画像のヒットエフェクト
    public GameObject Fail_Effect;

    //サーフェスが表示される時間
    private float stay_time;

    //時間表示用のテキスト
    private GameObject time_txt;

    private float timer;

    private int random_num;

    private bool image_select;

    private Enemy_Manager enemy_Manager;

    public GameObject Text_Particle;


    // Start is called before the first frame update
    void Start()
    {
        this_transform = GetComponent<Transform>();
        this_pos = this_transform.position;
        this_rot = this_transform.rotation;
        gameManager = GameObject.Find("Game_Manager");
        moving_bool = false;

        Hit = false;
        time = 0f;

        // The effect object is found by name in the scene; only its rotation is reused for every
        // spawned hit effect.
        Origin_Effect = GameObject.Find("Hit_Effect");
        origin_Hit_effect_rot = Origin_Effect.GetComponent<Transform>().rotation;

        delay_Flag = false;
        finish_Flag_receive = false;

        order = false;
        correct = false;

        stay_time = Option_Manager.stay_time;

        time_txt = gameObject.transform.Find("Frame_Canvas/Text").gameObject;
        timer = 0f;
        time_txt.SetActive(false);

        random_num = 0;

        image_select = false;

        enemy_Manager = gameObject.GetComponent<Enemy_Manager>();
    }

    // Update is called once per frame
    void Update()
    {
       
        //通常モードと重複無しモード
        if (Title_Manager.Mode != 2)
        {
            //生成されたランダムな値と参照して動き出す
            if (this_name == Game_Manager.rand.ToString() || this_name == Game_Manager.rand_dos.ToString()
                || this_name == Game_Manager.rand_tres.ToString() || this_name == Game_Manager.rand_cuatro.ToString())
            {
                // moving_bool latches, so the panel finishes its cycle even after the random
                // numbers change; Moving clears it once time passes 2.
                if (!moving_bool)
                {
                    moving_bool = true;
                }
            }
            if (moving_bool)
            {
                Moving();
            }
        }
        //順番モード
        else if (Title_Manager.Mode == 2 && Game_Manager.For_Order)
        {
            Moving();
        }

    }
    private void OnCollisionEnter(Collision coll)
    {
        // Hit blocks further scoring from later contacts until Moving or the cycle reset clears
        // it.
        if (coll.gameObject.tag == "Hammer" && !Hit)
        {
            switch (Title_Manager.Mode)
            {
                case 0: //通常モード
                    // The last contact point wins; it places the score text and the effect.
                    foreach (ContactPoint contact in coll.contacts)
                    {
                        hit_pos = contact.point;
                    }
                    //サーフェスが的中した時の処理
                    if (gameObject.tag == "Enemy")
                    {
                        gameManager.GetComponent<Score_Manager>().Points_Update();
                        gameManager.GetComponent<Text_Manager>().Instantiate_point_txt(hit_pos, 0);
                        Instantiate(Hit_Effect, hit_pos, origin_Hit_effect_rot);


                        VibemanState.Write_Messeage("9");
                        Debug.Log("Vibe");

                        delay_Flag = false;
                    }
                    //不正解のサーフェスだった場合の処理
                    else if (gameObject.tag == "Bad_Enemy")
                    {
                        gameManager.GetComponent<Score_Manager>().Points_Downgrade();
                        gameManager.GetComponent<Text_Manager>().Instantiate_point_txt(hit_pos, 1);
                        gameManager.GetComponent<Damage_Manager>().Hit_others();
                        gameManager.GetComponent<Damage_Manager>().Shake();
                        Instantiate(Fail_Effect, hit_pos, origin_Hit_effect_rot);
                        delay_Flag = false;
                    }
                    //ヒットさせたサーフェスの状態を判定不能レイヤーに変更（判定不能レイヤー:10）
                    gameObject.layer = 10;

                    // Setting Hit makes Moving send the panel back on its next frame.
                    Hit = true;

                    break;
                case 1: //重複無しモード
                    foreach (ContactPoint contact in coll.contacts)
                    {
                        hit_pos = contact.point;
                    }
                    //サーフェスが的中した時の処理
                    if (gameObject.tag == "Enemy")
                    {
                        gameManager.GetComponent<Score_Manager>().Points_Update();
                        gameManager.GetComponent<Text_Manager>().Instantiate_point_txt(hit_pos, 0);
                        Instantiate(Hit_Effect, hit_pos, origin_Hit_effect_rot);

                        VibemanState.Write_Messeage("9");
                        Debug.Log("Vibe");


                        delay_Flag = false;
                    }
                    //不正解のサーフェスだった場合の処理
                    else if (gameObject.tag == "Bad_Enemy")
                    {
                        gameManager.GetComponent<Score_Manager>().Points_Downgrade();
                        gameManager.GetComponent<Text_Manager>().Instantiate_point_txt(hit_pos, 1);
                        gameManager.GetComponent<Damage_Manager>().Hit_others();
                        gameManager.GetComponent<Damage_Manager>().Shake();
                        Instantiate(Fail_Effect, hit_pos, origin_Hit_effect_rot);
                        delay_Flag = false;
                    }
                    //ヒットさせたサーフェスの状態を判定不能レイヤーに変更（判定不能レイヤー:10）
                    gameObject.layer = 10;

                    Hit = true;

                    break;
                case 2: //順番モード

                    // Correct_num counts correct hits so far; this check keeps the index into
                    // For_order_num at 15 or less.
                    if (Score_Manager.Correct_num <= 15)
                    {
                        foreach (ContactPoint contact in coll.contacts)
                        {
                            hit_pos = contact.point;
                        }
                        //サーフェスが的中した時の処理
                        if (gameObject.tag == "Enemy")
                        {


                            // The expected name is the For_order_num entry at Correct_num. A match
                            // sets correct, which skips the hold branch, clears order, and sets
                            // time to 1.11 so the panel retreats.
                            if (Game_Manager.For_order_num[Score_Manager.Correct_num].ToString() == _name)
                            {
                                gameManager.GetComponent<Score_Manager>().Correct_Sound();
                                Instantiate(Hit_Effect, hit_pos, origin_Hit_effect_rot);

                                //ヒットさせたサーフェスの状態を判定不能レイヤーに変更（判定不能レイヤー:10）
                                gameObject.layer = 10;

                                correct = true;

                                delay_Flag = false;
                                order = false;
                                time = 1.11f;
                                Hit = false;

                                VibemanState.Write_Messeage("9");
                                Debug.Log("Vibe");
                            }
                            else if (Game_Manager.For_order_num[Score_Manager.Correct_num].ToString() != _name)
                            {
                                gameManager.GetComponent<Score_Manager>().InCorrect_Sound();
                                Instantiate(Fail_Effect, hit_pos, origin_Hit_effect_rot);
                                gameManager.GetComponent<Damage_Manager>().Shake();
                                gameManager.GetComponent<Damage_Manager>().Hit_others();
                                Debug.Log("Hit.");
                            }
                            // The hammer's layer changes after any hit on an "Enemy"-tagged panel
                            // in this mode, right or wrong.
                            coll.gameObject.layer = 11;
                            // When Correct_num is already 15 at this hit, In_Order_Mode is set.
                            if (Score_Manager.Correct_num == 15)
                            {
                                Game_Manager.In_Order_Mode = true;

                                
                            }
                        }
                    }
                    break;
            }
        }
    }

    private void Moving()
    {

        //画像をランダムに変更する
        if(!image_select && Title_Manager.Mode == 1)
        {
            // In mode 1 one picture is chosen per cycle. Before Time_10, Random.Range(0, 7) yields
            // 0 to 6, so the picture is always correct. After it, 0 to 9 gives an incorrect
            // picture for 7, 8 or 9, which is three chances in ten.
            if (!Game_Manager.Time_10)
            {
                random_num = Random.Range(0, 7);
            }else if (Game_Manager.Time_10)
            {
                random_num = Random.Range(0, 10);
            }
            
            if(random_num >= 7)
            {
                enemy_Manager.Other_Image_Change();
            }else if(random_num < 7)
            {
                enemy_Manager.Image_Change();
            }
            image_select = true;
        }

        //前進(ここでサーフェスの高さを変更)
        if (!delay_Flag)
        {
            // Time freezes while a hold is active. In mode 2, order turns true once time reaches
            // 2.
            time += Time.deltaTime;
            if (Title_Manager.Mode == 2 && time >= 2)
            {
                order = true;
            }
        }

        //オブジェクトの挙動分け
        if (Mathf.Sin(time * 2) <= 0f)
        {
            // The panel rests when sin(2·time) ≤ 0, which is at time 0 and from about 1.57 (π/2)
            // until the reset at 2. The return also skips the reset and hit checks for that frame.
            this_transform.position = this_pos;
            this_transform.rotation = this_rot;
            //通常レイヤーに変更
            gameObject.layer = 8;
            return;
        }
        else if (Mathf.Sin(time * 2) > 0f && Mathf.Sin(time * 2) <= 0.8f && !order)
        {
            // The z offset is −2·sin(2·time): at time 0.25, sin(0.5) ≈ 0.48 gives about −0.96. It
            // reaches −1.6 where sin hits 0.8, near time 0.46.
            this_transform.position = new Vector3(this_pos.x, this_pos.y, this_pos.z + (-Mathf.Sin(time * 2) * 2));
        }
        else if (Mathf.Sin(time * 2) > 0.8f && !correct)
        {
            // Above 0.8 the panel holds at −1.6. Delay_Object or The_Order set delay_Flag, which
            // stops time from advancing.
            this_transform.position = new Vector3(this_pos.x, this_pos.y, this_pos.z + -1.6f);
            if(Title_Manager.Mode != 2)
            {
                Delay_Object();
            }else if(Title_Manager.Mode == 2 && !correct)
            {
                The_Order();
            }
        }

        //時間が経過したら後退
        if (time > 2f)
        {
            // Past 2 the cycle ends: flags clear, Back_count counts a finished cycle, and a new
            // random match can start the panel again.
            time = 0f;
            moving_bool = false;
            Game_Manager.Back_count++;
            Hit = false;
            delay_Flag = false;
            timer = 0f;
            image_select = false;
        }

        //ヒットした時は後退のモーションを開始する
        if (Hit)
        {
            // A hit before the hold ends jumps time past the peak so the panel retreats at once;
            // a hit during the hold has already been sent back to 1.11 by Delay_Object.
            if (time <= 1.11f)
            {
                time = 1.12f;
                //何度も処理しないためにここでフラグを戻す
                Hit = false;

                if (Game_Manager.game_timer <= 20)
                {
                    gameManager.GetComponent<Game_Manager>().Reset_Num();
                }
            }
        }

        //終了判定が出たら後退を行う
        if (Game_Manager.Finish_Flag && !finish_Flag_receive)
        {
            // Once per panel, Finish_Flag sets time to 1.11 so a raised panel starts to retreat.
            time = 1.11f;
            finish_Flag_receive = true;
        }

    }

    private void Delay_Object()
    {
        delay_Flag = true;

        // timer counts held time against stay_time. Setting time to 1.11 gives sin(2.22) ≈ 0.796,
        // just under 0.8, so the panel leaves the hold and descends at once.
        timer += Time.deltaTime;


        //表示時間が過ぎれば時間をリセットして後退させる
        if (timer >= stay_time || Hit || Game_Manager.Finish_Flag)
        {
            delay_Flag = false;
            time = 1.11f;
            timer = 0f;
        }

    }

    IEnumerator Delay()
    {
        //X秒間経つまでサーフェスは表示できる
        delay_Flag = true;
        if (!Hit)
        {
            timer += Time.deltaTime;
            yield return new WaitForSeconds(stay_time);
        //ヒットした時は直ぐに後退させる
        }else if (Hit)
        {
            timer = 0f;
            Debug.Log("End.");
            delay_Flag = false;
        }
        time = 1.15f;
        delay_Flag = false;

    }

    private void The_Order()
    {
        // In mode 2 the panel stays at the peak with time frozen until a correct hit clears order
        // and sets time to 1.11; wrong hits leave it in place.
        delay_Flag = true;
        order = true;

    }

    /// <summary>
    /// Called from Enemy_Manager.Start. this_name is matched against the random draws, and _name
    /// against the order list.
    /// </summary>
    public  void Get_Name(string origin_name,string change_name)
    {
        
        _name = change_name;
        this_name = origin_name;
    }
}
