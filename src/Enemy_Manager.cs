/*
 * Sets up one target panel. Awake sizes its two BoxColliders and a preview cube by difficulty.
 * Start parses the object's numeric name, picks the picture path by game mode, fits the picture's
 * aspect ratio, and passes the slot name and matching name to Enemy_Move. Each frame, while the
 * pointer is over the panel and the camera ray hits EnhanceObject, dwell time fills a gauge; a
 * full gauge triggers the Hammer animation and sets Game_Manager.Animation_Flag. Enemy_Move calls
 * Image_Change or Other_Image_Change to load a correct or incorrect picture before each rise.
 */
using UnityEngine;
using System.IO;
using Facepunch;
using UnityEngine.UI;

public class Enemy_Manager : MonoBehaviour
{

    //生成したオブジェクトの名前用変数
    private string this_name;

    //生成されたパネルの画像
    private GameObject Image;

    //到達目標サーフェスの画像
    private GameObject Target_Frame;

    //取得する画像データ
    private WWW www;

    //テクスチャ
    private Texture2D texture;

    //スプライト
    private Sprite sprite;

    //重複しない名前を参照するための変数
    private int name_num;

    //重複しないサーフェス名を保持する変数
    private string _name;

    private string file_name;

    //間違った画像表示時に使うマテリアル
    private Renderer this_material;

    public Material Evil_Material;

    public Material Default_Material;

   
    //パネルが到達範囲内に入ったかどうか
    private bool Frame_Flag;

    //サーフェスにエンハを乗せた時間のゲージ
    private GameObject Gage;

    //ゲージをfillamount変化で可視化する用
    private Image gage_image;

    //サーフェスの上にいる時間の計測
    private float time;

    //ハンマーの落下アニメーションが流れたかどうか
    private bool animation_Play;

    //ハンマーのゲームオブジェクト
    private GameObject Hammer;

    //テクスチャの幅と高さ
    private float texture_width, texture_height;
    //画像の幅と高さ
    private float image_width, image_height;

    //ゲージの増加量
    private float multiple;

    //サーフェスのRender
    private Renderer frameRenderer;

    //Highlighのクラス
    private Facepunch.Highlight highlight;

    //サーフェスのBox形コライダー取得用
    private BoxCollider this_collider;

    private BoxCollider enhance_collider;

    //コライダーの範囲を確認するための表示用オブジェクト
    private GameObject collider_d;

    void Awake()
    {
        Gage = gameObject.transform.Find("Frame_Canvas/Gage").gameObject;
        gage_image = Gage.GetComponent<Image>();

        highlight = GameObject.Find("Main Camera").GetComponent<Highlight>();

        //コライダーの大きさを難易度によって変更
        this_collider = GetComponentsInChildren<BoxCollider>()[0];
        // At least two BoxColliders are needed under this object: the first found is the panel
        // collider, the second the enhance collider.
        enhance_collider = GetComponentsInChildren<BoxCollider>()[1];
       
        // d_size is 1 at difficulty 1 and drops by 0.2 per level, so level 2 gives 2.0 / 2.5 = 0.8
        // and level 3 gives 0.6.
        float d_size = (2.5f - 0.5f * (Option_Manager.collider_difficult - 1)) / 2.5f;

        // Only x and y scale; with d_size 0.8 the panel collider becomes 1.68 by 1.4, and z keeps
        // its authored depth plus a fixed margin.
        this_collider.size = new Vector3(2.1f * d_size, 1.75f * d_size, this_collider.size.z + 0.02f);
        enhance_collider.size = new Vector3(2.4f * d_size, 2.05f * d_size, enhance_collider.size.z + 0.075f);

        collider_d = gameObject.transform.Find("Cube_").gameObject;
        // The cube copies the panel collider's x/y size so the D key can show the hit area; it
        // starts hidden.
        collider_d.transform.localScale = new Vector3(2.1f * d_size, 1.75f * d_size, 0.01f);
        collider_d.SetActive(false);
    }
    // Start is called before the first frame update
    void Start()
    {
        // this_name stays the slot number that Enemy_Move matches against the random draws, while
        // _name may change below for order mode; the object name must parse as an integer.
        this_name = gameObject.name;
        _name = gameObject.name;
        Debug.Log("_name : " + _name);
        //パスのリストから配置された位置の名前(番号)を参照する
        name_num = int.Parse(_name);

        this_material = GetComponent<Renderer>();

        Image = gameObject.transform.Find("Image_Canvas/Mask/Image").gameObject;

        image_width = Image.GetComponent<RectTransform>().sizeDelta.x;
        image_height = Image.GetComponent<RectTransform>().sizeDelta.y;

        Target_Frame = gameObject.transform.Find("Frame_Canvas/Target_Frame").gameObject;

        frameRenderer = Target_Frame.GetComponent<Renderer>();


        //全ての画像を使うモード
        if (Title_Manager.Mode == 0)
        {
            int list_count = Image_Create.Hit_The_All_path.Count;
            // Slots are 1-based, so slot 1 reads index 0. A slot beyond the list makes no request,
            // leaving www null so the panel keeps its default picture.
            if (name_num <= list_count)
            {
                //画像のパスを取得
                www = new WWW(Image_Create.Hit_The_All_path[name_num - 1]);
            }
        }
        //重複無しの中から正解のみ生成
        else if (Title_Manager.Mode == 1)
        {
            // Every panel starts with the first correct picture; Moving picks a new one before
            // each rise.
            www = new WWW(Image_Create.Same_Correct_path[0]);

            // Slot 8 is renamed "20" and each slot from 9 up moves down by one, so slot 12 becomes
            // "11"; the new name is also what Enemy_Move matches.
            if(name_num == 8)
            {
                this_name = "20";
                _name = "20";
                gameObject.name = this_name;
            }
            else if(name_num >= 9)
            {
                this_name = (name_num - 1).ToString();
                _name = (name_num - 1).ToString();
                gameObject.name = this_name;
            }
        }
        //順番に合わなければいけない
        else if (Title_Manager.Mode == 2)
        {
            int list_count = Image_Create.The_Order_path.Count;
            Debug.Log(name_num.ToString() + "::" + list_count.ToString());
            // In order mode _name becomes the picture file's base name, which Enemy_Move compares
            // with the expected number to judge a hit.
            if (name_num <= list_count)
            {
                www = new WWW(Image_Create.The_Order_path[name_num - 1]);
                //ファイル名を取得
                file_name = Path.GetFileNameWithoutExtension(Image_Create.The_Order_path[name_num - 1]);
                _name = file_name;
                Debug.Log("_name" + _name);
                //サーフェスの名前が10以上のものはサーフェス名を変更する
                if (_name.Contains("0"))
                {
                    // Order file names containing a zero: a leading zero such as "05" becomes "5";
                    // any other, such as "10" or "20", keeps its name.
                    string[] words = _name.Split('0');
                    if (words[0] == "")
                    {
                        _name = words[1];
                    }
                }
                Debug.Log("_name2 : " + _name);
            }
        }

        //取得した画像をパネルの画像と切り替える
        if (www != null)
        {
            texture = www.texture;

            texture_width = texture.width;
            texture_height = texture.height;


            //取得した画像を幅と高さで画面のアスペクト比に合わせる
            if (texture_width > texture_height)
            {
                // A wide picture keeps the panel height and widens: a 1600x900 texture on a
                // 100x100 image gives 177.8 by 100. A tall one keeps the width and grows in
                // height; a square one keeps the authored size.
                Image.GetComponent<RectTransform>().sizeDelta = new Vector2(image_width * (texture_width / texture_height), image_height);
            }
            else if (texture_width < texture_height)
            {
                Image.GetComponent<RectTransform>().sizeDelta = new Vector2(image_width, image_height * (texture_height / texture_width));
            }
            // A pivot of Vector2.zero puts the sprite's origin at its bottom-left corner.
            sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), Vector2.zero);

            Image.GetComponent<Image>().sprite = sprite;

        }


        // Enemy_Move reads both names in its Update, so any renaming above must happen before this
        // call.
        gameObject.GetComponent<Enemy_Move>().Get_Name(this_name,_name);
        Target_Frame.SetActive(false);
        Frame_Flag = false;
        animation_Play = false;
        time = 0f;


        //ハンマーのゲームオブジェクト取得
        Hammer = GameObject.Find("Hammer");

        //ゲージの最大数を設定
        multiple = 1f / Option_Manager.dwell_time;
        Debug.Log("multiple: " + multiple.ToString());
    }
    // Update is called once per frame
    void Update()
    {
        //到達サーフェスが見えるタイミングを制御
        if (Frame_Flag)
        {
            // The target frame shows only while the pointer is over this panel, as set by
            // OnMouseEnter and OnMouseExit.
            Target_Frame.SetActive(true);
        }
        else if (!Frame_Flag)
        {
            Target_Frame.SetActive(false);
        }


        //サーフェスにエンハを乗せて、かつサーフェスが認識されているとき
        if (Camera_Control.Hit_Enemy && !Game_Manager.Animation_Flag && Frame_Flag)
        {
            // The gauge grows only when all three conditions hold. If the ray still hits but
            // Frame_Flag is false, neither branch runs and the gauge keeps its value.
            time += Time.deltaTime;
            Gagefill();
        }
        else if(!Camera_Control.Hit_Enemy || Game_Manager.Animation_Flag)
        {
            time = 0f;
            gage_image.fillAmount = 0f;
            animation_Play = false;
        }

        // Every panel checks the key, so D toggles all preview cubes at once.
        if (Input.GetKeyDown(KeyCode.D))
        {
            collider_d.SetActive(!collider_d.activeSelf);
        }

    }

    //正解のサーフェス用に描画処理
    public void Image_Change()
    {
        // The tag decides how Enemy_Move scores a hammer hit: "Enemy" adds points and "Bad_Enemy"
        // takes them away.
        gameObject.tag = "Enemy";
        this_material.material = Default_Material;

        // The last picture's request, texture and sprite are freed before the next is loaded.
        www.Dispose();
        Destroy(texture);
        Destroy(sprite);

        //正解のサーフェスの画像ファイルをWWWで取得する
        www = new WWW(Image_Create.Same_Correct_path[Image_Create.image_counter]);
        // image_counter is static and shared, so successive panels take consecutive pictures,
        // wrapping to 0 at max_image_num.
        Image_Create.image_counter++;

        if(Image_Create.image_counter >= Image_Create.max_image_num)
        {
            Image_Create.image_counter = 0;
        }

        texture = www.texture;

        texture_width = texture.width;
        texture_height = texture.height;


        //取得した画像を幅と高さで画面のアスペクト比に合わせる
        if (texture_width > texture_height)
        {
            Image.GetComponent<RectTransform>().sizeDelta = new Vector2(image_width * (texture_width / texture_height), image_height);
        }
        else if (texture_width < texture_height)
        {
            Image.GetComponent<RectTransform>().sizeDelta = new Vector2(image_width, image_height * (texture_height / texture_width));
        }
        else if (texture_width == texture_height)
        {
            // The square case also resets the size, undoing a stretch left by an earlier wide or
            // tall picture.
            Image.GetComponent<RectTransform>().sizeDelta = new Vector2(image_width, image_height);
        }
        sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), Vector2.zero);

        Image.GetComponent<Image>().sprite = sprite;
    }

    //不正解のサーフェス用に描画処理
    public void Other_Image_Change()
    {
        // Mirrors Image_Change, but uses the incorrect list and its own shared counter, which
        // wraps at max_others_image_num.
        gameObject.tag = "Bad_Enemy";
        this_material.material = Evil_Material;

        // The last picture's request, texture and sprite are freed before the next is loaded.
        www.Dispose();
        Destroy(texture);
        Destroy(sprite);

        //不正解のサーフェスの画像ファイルをWWWで取得する
        www = new WWW(Image_Create.Same_Incorrect_path[Image_Create.others_image_counter]);
        Image_Create.others_image_counter++;

        if(Image_Create.others_image_counter >= Image_Create.max_others_image_num)
        {
            Image_Create.others_image_counter = 0;
        }

        texture = www.texture;

        texture_width = texture.width;
        texture_height = texture.height;


        //取得した画像を幅と高さで画面のアスペクト比に合わせる
        if (texture_width > texture_height)
        {
            Image.GetComponent<RectTransform>().sizeDelta = new Vector2(image_width * (texture_width / texture_height), image_height);
        }
        else if (texture_width < texture_height)
        {
            Image.GetComponent<RectTransform>().sizeDelta = new Vector2(image_width, image_height * (texture_height / texture_width));
        }
        else if (texture_width == texture_height)
        {
            Image.GetComponent<RectTransform>().sizeDelta = new Vector2(image_width, image_height);

        }

        sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), Vector2.zero);

        Image.GetComponent<Image>().sprite = sprite;
    }

    /// <summary>
    /// Unity calls these as the mouse pointer enters and leaves this object's collider.
    /// </summary>
    public void OnMouseEnter()
    {
        Frame_Flag = true;
    }


    public void OnMouseExit()
    {
        Frame_Flag = false;
    }

    void Gagefill()
    {
        // multiple is 1 / dwell_time, so with dwell_time 2 the fill is 0.5 after 1 s and 1 at 2 s.
        // The Image clamps fillAmount to 1, so any overshoot reads as exactly 1.
        gage_image.fillAmount = multiple * time;


        //ディーウェルに入っている時間が一定を超えたらゲージをリセットして、ハンマーを所定の位置に降り下げる
        if(gage_image.fillAmount == 1 && !animation_Play)
        {
            // animation_Play stops a second hammer trigger for the same full gauge.
            Hammer.GetComponent<Hammer_Move>().Animation_Play();
            Game_Manager.Animation_Flag = true;

            animation_Play = true;
        }
        if(gage_image.fillAmount == 1)
        {
            Game_Manager.Animation_Flag = true;
            // With time zeroed, the repeated Gagefill call sets the fill back to 0; while
            // Animation_Flag stays set, Update keeps the gauge at zero.
            time = 0f;
            animation_Play = false;
            Gagefill();
        }
    }
}
