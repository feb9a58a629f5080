/*
 * Fades a full-screen black image in as the game ends, then loads ResultScene. After another
 * script sets the static isFadeout, alpha grows by deltaTime each frame while the BGM volume falls
 * to 1 − alpha, so a fade from clear takes about one second. The object disables itself in Start
 * unless Game_Manager.Fade_Out is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Fade_Controller : MonoBehaviour
{
    //経過時間をカウントするための変数
    private float Timer;
    //暗転させるための変数
    private float alfa;
    //取得した黒いイメージ
    private Image Image_Color;


    public static bool isFadeout;

    public AudioSource BGM;
    // Start is called before the first frame update
    void Start()
    {
        Timer = 0f;
        //アルファ値の初期化
        Image_Color = GetComponent<Image>();
        alfa = Image_Color.color.a;
        Image_Color.enabled = true;

        //フェードアウトしない時はオブジェクトを非アクティブにしておく
        if (!Game_Manager.Fade_Out)
        {
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        //経過時間
        Timer += Time.deltaTime;


        if (isFadeout)
        {
            StartFadeOut();
        }
    }

    //ゲームが終了した時のフェードアウト
    void StartFadeOut()
    {
        // The volume is set from the alpha before it grows, so the music goes silent on the frame
        // the scene loads.
        BGM.volume = 1f - alfa;
        alfa += Time.deltaTime;
        SetAlpha();
        if (alfa >= 1f)
        {
            //フェードアウトが完了した時に結果表示用のシーンを読み込む
            isFadeout = false;
            SceneManager.LoadScene("ResultScene");
        }
    }

    //アルファ値をセットする関数
    void SetAlpha()
    {
        Image_Color.color = new Color(0.0f, 0.0f, 0.0f, alfa);
    }
}
