using UnityEngine;
using UnityEngine.SceneManagement;

public class BtnManager : MonoBehaviour
{

    /// <summary>
    /// Quit and back buttons both play the select sound after their action.
    /// </summary>
    [SerializeField]
    private AudioSource selectSE;
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //ゲームを終了するボタンを押したときの処理
    public void ClickedQuitBtn()
    {
        // Application.Quit has no effect in the editor, so the sound still plays there.
        Application.Quit();
        selectSE.Play();
    }

    //最初のシーンに戻る
    public void ClickedBackBtn()
    {
        // Scene 0 is the first scene in the build list.
        SceneManager.LoadScene(0);
        selectSE.Play();
    }

}
