/*
 * Turns hovering into a click. While the pointer stays over the object, each fixed step adds to a
 * timer shown on the slider. At two seconds the timer resets and the Button on the same object has
 * its onClick invoked. Leaving the object resets the timer at the next fixed step.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// ボタンがドウェル・ポインティングされ、指定された待機時間後にボタンのクリックを促す
/// ボタンに付加する .
/// </summary>
public class DwellButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    #region Variables

    // ボタンが押されたとみなすドウェル時間 .
    private const float enter = 2f;
    // ドウェル時間計測用の変数 .
    private float time;
    // ボタン状態の変数 .
    private bool on;
    // スライダー .
    [SerializeField]
    private Slider slider;

    #endregion Variables

    #region MonoBehaviour functions

    // 開始時に呼ばれます .
    void Start()
    {
        // スライダー値をクリアする .
        time = 0f;
        // Start is also called from FixedUpdate as a reset, so it must hold nothing that should
        // run only once.
        slider.value = 0f;
        // スライダーの最大値を指定する .
        slider.maxValue = enter;
        // OFF にする .
        this.on = false;
    }

    // ドウェル時間を積算してスライダー表示を更新し
    // ボタンのクリックを促す .
    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so at 0.02 s it takes 100
        // steps to reach 2 s. Because the timer resets when it fires, a pointer left in place
        // clicks again every 2 s.
        if (this.on)
        {
            // 積算用の変数 [ time ] に [ Time.deltaTime ] を足す .
            time += Time.deltaTime;
            // 積算した時間に応じてスライダーの値が上昇するようにする .
            slider.value = time;
            // 規定値になった時点で「クリック処理」を促す
            if (time >= enter)
            {
                // 準備したデータを初期に戻す .
                Start();
                // ボタンのクリックを実行して、ボタンの機能を発揮させる .
                this.GetComponent<Button>().onClick.Invoke();
            }
        }
        else
        {
            // ポイントが離れているかドウェルタイム経過前なら、データを初期に戻しておく .
            Start();
        }
    }
    #endregion MonoBehaviour functions

    #region Public functions
    // ポイントした場合の処理 .
    public void OnPointerEnter(PointerEventData eventData)
    {
        // フラグを ON に切り替える .
        this.on = true;
    }
    // ポイントから離れた場合の処理 .
    public void OnPointerExit(PointerEventData eventData)
    {
        // フラグを OFF に切り替える。
        this.on = false;
    }
    #endregion Public functions
}
