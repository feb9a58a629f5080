/*
 * Lets the user choose image folders for the four categories on the title screen and hands each
 * choice to the persistent Image_Create instance. Awake decides the starting paths from a saved
 * version key and shows their folder names. Start copies the paths into the Save_* Text fields,
 * and Update watches those fields so that a text change rebuilds the matching category. The Open_*
 * buttons show a Windows Forms folder dialog and call Image_Create directly.
 */
using System.IO;
using System.Windows.Forms;
using UnityEngine;
using UnityEngine.UI;
using BayatGames.SaveGameFree;
using Application = UnityEngine.Application;

//System.Windows.Formsは手動でAssembryCSharpに含まれているDLL(System.Windows.Forms.dll,Facepunch.HighLight.dll)を適用
//1.System.Window.Forms.dllをAssets以下に保存
//2.ProjectSettingsのPlayerに下記設定を加える
//OtherSettings
//ScriptingDefineSymbols
//NET 3_5_EQUIVALENT:NET4_6
//ApiCopatibilityLevel
//NET 3_5_EQUIVALENT

public class Open_File_Dialog_Btn : MonoBehaviour
{

    //バージョンの指定
    const string VERSION = "20190912";
    //ファイル名格納用のテキスト配列
    public Text File_Name_Text_All;
    /// <summary>
    /// These Text fields show only the last segment of each path, taken with Path.GetFileName.
    /// </summary>
    public Text File_Name_Text_Correct;
    public Text File_Name_Text_InCorrect;
    public Text File_Name_Text_Sequential;
    GameObject Image_Create_Object;
    Image_Create image_create;

    //パス格納変数
    string all_path;
    string correct_path;
    string incorrect_path;
    string sequential_path;
    /// <summary>
    /// Holds the saved version value: "NewGame" when nothing is stored, or VERSION after the first
    /// run.
    /// </summary>
    string version_path;

    GameObject SE;
    AudioSource _SE;

    /// <summary>
    /// These are the last values seen in the Save_* fields. Update compares against them to detect
    /// a change.
    /// </summary>
    string all;
    string correct;
    string other;
    string sequential;


    /// <summary>
    /// Their text starts as the full paths. Any later change to them triggers a folder rebuild in
    /// Update.
    /// </summary>
    public Text Save_All;
    public Text Save_Correct;
    public Text Save_Other;
    public Text Save_Sequential;




    void Awake()
    {
        //現在のバージョンを取得、Newgameなら初期化されてないので新たにパスを追加
        version_path = SaveGame.Load<string>(VERSION, "NewGame");
        // On the first run, fixed default paths are used and VERSION is stored, so later runs take
        // the other branch. Any other stored value matches neither branch, and the paths stay
        // null.
        if (version_path == "NewGame")
        {
            all_path = (Application.dataPath + "/../YOUR_RESOURCES/All");
            correct_path = (Application.dataPath + "/../YOUR_RESOURCES/Correct");
            incorrect_path = (Application.dataPath + "/../YOUR_RESOURCES/Others");
            sequential_path = (Application.dataPath + "/../YOUR_RESOURCES/Sequential");

            
            // The key and value are the same string, which is why the else-if can compare against
            // VERSION.
            SaveGame.Save(VERSION, VERSION);
        }
        //初期化されていればゲームの進行状況に合わせてパスを入れる
        else if(version_path == VERSION)
        {
            // Reads the base paths that Image_Create.Save_Folder writes, falling back to the
            // defaults when a key is missing.
            all_path = SaveGame.Load<string>("All_path", Application.dataPath + "/../YOUR_RESOURCES/All");
            correct_path = SaveGame.Load<string>("Correct_path", Application.dataPath + "/../YOUR_RESOURCES/Correct");
            incorrect_path = SaveGame.Load<string>("Incorrect_path", Application.dataPath + "/../YOUR_RESOURCES/Others");
            sequential_path = SaveGame.Load<string>("The_Order_path", Application.dataPath + "/../YOUR_RESOURCES/Sequential");
        }
        

        File_Name_Text_All.text = System.IO.Path.GetFileName(all_path);

        File_Name_Text_Correct.text = System.IO.Path.GetFileName(correct_path);

        File_Name_Text_InCorrect.text = System.IO.Path.GetFileName(incorrect_path);

        File_Name_Text_Sequential.text = System.IO.Path.GetFileName(sequential_path);
    }

    // Start is called before the first frame update
    void Start()
    {
        //SE用
        SE = GameObject.Find("SE");
        _SE = SE.GetComponent<AudioSource>();



        // Finds the Image_Create instance by its clone name. It must already exist when Start
        // runs.
        Image_Create_Object = GameObject.Find("DontDestroy_Object(Clone)");
        image_create = Image_Create_Object.GetComponent<Image_Create>();

        Save_All.text = all_path;
        Save_Correct.text = correct_path;
        Save_Other.text = incorrect_path;
        Save_Sequential.text = sequential_path;

        // Starting from the same values means Update sees no change on the first frame.
        all = Save_All.text;
        correct = Save_Correct.text;
        other = Save_Other.text;
        sequential = Save_Sequential.text;
    }

    // Update is called once per frame
    void Update()
    {
        
        // Because of the else-if chain, at most one changed field is handled per frame. A second
        // change is picked up on a later frame.
        if (Save_All.text != all)
        {
            all = Save_All.text;
            image_create.Folder_path_Change_All(all);

        }
        else if(Save_Correct.text != correct)
        {
            correct = Save_Correct.text;
            image_create.Folder_path_Change_Same_correct(correct);

        }
        else if (Save_Other.text != other)
        {
            other = Save_Other.text;
            image_create.Folder_path_Change_Same_other(other);
        }
        else if(Save_Sequential.text != sequential)
        {
            sequential = Save_Sequential.text;
            image_create.Folder_path_Change_sequential(sequential);
        }

    }

    /// <summary>
    /// 「全体」フォルダの選択ダイアログ
    /// </summary>
    public void Open_File_Btn_All()
    {

        _SE.Play();

        // フォルダ選択ダイアログを作成
        FolderBrowserDialog dialog = new FolderBrowserDialog();

        dialog.Description = "フォルダを選択してください";
        // The dialog opens at this path. Cancelling leaves everything unchanged.
        dialog.SelectedPath = @"C:/Windows";
        dialog.ShowNewFolderButton = true;

        // ダイアログを表示
        var result = dialog.ShowDialog();

        // ダイアログのボタンでOKが押された場合
        if (result == DialogResult.OK)
        {
            // テキストにフォルダ名を代入
            File_Name_Text_All.text = System.IO.Path.GetFileName(dialog.SelectedPath);
            // The label is set before Image_Create checks the folder, so after a fallback to the
            // sample folder it still shows the chosen folder's name.
            image_create.Folder_path_Change_All(dialog.SelectedPath);

        }
    }

    /// <summary>
    /// 「正解」フォルダの選択ダイアログ
    /// </summary>
    public void Open_file_Btn_Same_correct()
    {
        _SE.Play();


        // フォルダ選択ダイアログを作成
        FolderBrowserDialog dialog = new FolderBrowserDialog();

        dialog.Description = "フォルダを選択してください";
        dialog.SelectedPath = @"C:/Windows";
        dialog.ShowNewFolderButton = true;

        // ダイアログを表示
        var result = dialog.ShowDialog();

        // ダイアログのボタンでOKが押された場合
        if (result == DialogResult.OK)
        {
            // テキストにフォルダ名を代入
            File_Name_Text_Correct.text = System.IO.Path.GetFileName(dialog.SelectedPath);

            image_create.Folder_path_Change_Same_correct(dialog.SelectedPath);
        }
    }


    /// <summary>
    /// 「ほかカード」フォルダの選択ダイアログ
    /// </summary>
    public void Open_file_Btn_Same_other()
    {
        _SE.Play();


        // フォルダ選択ダイアログを作成
        FolderBrowserDialog dialog = new FolderBrowserDialog();

        dialog.Description = "フォルダを選択してください";
        dialog.SelectedPath = @"C:/Windows";
        dialog.ShowNewFolderButton = true;

        // ダイアログを表示
        var result = dialog.ShowDialog();

        // ダイアログのボタンでOKが押された場合
        if (result == DialogResult.OK)
        {

            File_Name_Text_InCorrect.text = System.IO.Path.GetFileName(dialog.SelectedPath);

            image_create.Folder_path_Change_Same_other(dialog.SelectedPath);
        }
    }


    /// <summary>
    /// 「順番」のフォルダの選択ダイアログ
    /// </summary>
    public void Open_file_Btn_Same_sequential()
    {
        _SE.Play();


        // フォルダ選択ダイアログを作成
        FolderBrowserDialog dialog = new FolderBrowserDialog();

        dialog.Description = "フォルダを選択してください";
        dialog.SelectedPath = @"C:/Windows";
        dialog.ShowNewFolderButton = true;

        // ダイアログを表示
        var result = dialog.ShowDialog();

        // ダイアログのボタンでOKが押された場合
        if (result == DialogResult.OK)
        {

            
            File_Name_Text_Sequential.text = System.IO.Path.GetFileName(dialog.SelectedPath);

            image_create.Folder_path_Change_sequential(dialog.SelectedPath);
        }
    }
}
