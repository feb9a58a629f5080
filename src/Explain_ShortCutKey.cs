using UnityEngine;

public class Explain_ShortCutKey : MonoBehaviour
{

    [SerializeField]
    private Canvas Shortcut_Canvas;

    public AudioSource SE;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.F1))
        {
            //キャンバスが表示されているときにF1が押されたら
            if(Time.timeScale == 0f)
            {
                //キャンバスを非表示にする
                Shortcut_Canvas.enabled = false;
                //ゲームのタイムスケールを戻す
                SE.Play();
                Time.timeScale = 1;
            }
            //キャンバスが表示されていない時にF1が押されたら
            else if(Time.timeScale == 1f)
            {
                //キャンバスを表示する
                Shortcut_Canvas.enabled = true;
                SE.Play();
                //ゲームのタイムスケールを止める
                Time.timeScale = 0;
            }
        }

    }
}
