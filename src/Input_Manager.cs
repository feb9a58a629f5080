using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 入力の受け取り
/// </summary>
public class Input_Manager : MonoBehaviour
{

    InputField inputfield;

    Option_Manager Option_manager;

    private void Awake()
    {
        Option_manager = GameObject.Find("Title_Manager").GetComponent<Option_Manager>();
    }

    // Start is called before the first frame update
    void Start()
    {
        inputfield = GetComponent<InputField>();

        // The field opens showing the current Option_Manager.Target_text, and focus is placed on
        // it so typing starts at once.
        inputfield.text = Option_Manager.Target_text;

        //起動時にいきなり入力欄選択状態に
        inputfield.ActivateInputField();
    }

    /// <summary>
    /// 入力値取得
    /// </summary>
    public void Input_String()
    {
        //入力値取得
        string inputValue = inputfield.text;

        // The whole field text is passed on each call with no check, so an empty string is
        // forwarded too.
        Option_manager.Update_Target_text(inputValue);

    }


}
