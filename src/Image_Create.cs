/*
 * Keeps four categories of image paths (All, Same/Correct, Same/Others, Sequential) in static
 * lists that other scripts read. Load_Image fills the lists from each category's saved folder. It
 * also records each category's sample-folder listing for use as a fallback. When a new folder is
 * picked, the matching Folder_path_Change_* method is called: it rebuilds one list, falls back to
 * the sample folder if there are too few images, and saves the folder used through Save_Folder.
 * Awake must run before the other methods, and Load_Image must run before any Folder_path_Change_*
 * method, because the fallback arrays are only filled there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.IO;
using System;
using UnityEngine.UI;
using BayatGames.SaveGameFree;




/// <summary>
/// 画像リソースからカードを生成し、それぞれのパスを取得
/// </summary>
public class Image_Create : MonoBehaviour
{
    //キーのString型
    private const string sec_dropdown_select = "sec_dropdown_select";
    /// <summary>
    /// Each category has a save key for its selected subfolder name. It is paired with a
    /// base-folder key ("All_path", "Correct_path", "Incorrect_path", "The_Order_path"), and the
    /// two strings are joined to form the folder that is scanned.
    /// </summary>
    private const string all_dropdown_select = "all_dropdown_select";
    private const string same_c_dropdown_select = "same_c_dropdown_select";
    private const string same_ic_dropdown_select = "same_ic_dropdown_select";



    /// <summary>
    /// 画像ファイルのパスを格納
    /// </summary>
	private string[] path_array;
    /// <summary>
    /// These arrays hold the unfiltered Directory.GetFiles results for each category, before the
    /// extension filter is applied.
    /// </summary>
    private string[] path_array_for_same_correct;
    private string[] path_array_for_the_order;
    private string[] path_array_for_same_incorrect;
    //どの拡張子か(現状、png 、jpg、bmp )
    private string[] patterns = new string[]{
            ".jpg",
            ".png",
            ".bmp"
    };

    //画像データのパスを保存するリストの作成
    public static List<string> Hit_The_All_path;
    public static List<string> Same_Correct_path;
    public static List<string> The_Order_path;
    public static List<string> Same_Incorrect_path;

    /*/画像の探索数
     */
    private int file_num;
    /// <summary>
    /// These are the number of files that passed the extension filter in each category.
    /// file_num_for_the_order also bounds the shuffle loop.
    /// </summary>
    private int file_num_for_same_correct;
    private int file_num_for_the_order;
    private int file_num_for_same_incorrect;


    /// <summary>
    /// ゲーム時間
    /// </summary>
    public static float Game_Time;

    //誤答数
    public static int Incorrect_num;

    //呼び出される回数
    public static int max_image_num;
    /// <summary>
    /// Kept equal to Same_Incorrect_path.Count, just as max_image_num tracks
    /// Same_Correct_path.Count, after every load or folder change.
    /// </summary>
    public static int max_others_image_num;

    /// <summary>
    /// Reset to 0 in Awake and not advanced anywhere in this class.
    /// </summary>
    public static int image_counter;

    public static int others_image_counter;

    string debug_txt;

    //オリジナルディレクトリパス
    string[] origin_path_all;
    /// <summary>
    /// These are the listings of the bundled sample folders (All/Sample, Same/Correct/Sample,
    /// Same/Others/Sample, Sequential/数字). A category falls back to its listing when a chosen
    /// folder has too few images.
    /// </summary>
    string[] origin_path_correct;
    string[] origin_path_incorrect;
    string[] origin_path_sequential;

    //タイトル管理用オブジェクト
    GameObject title_manager;
    Title_Manager _Title_Manager;

    /// <summary>
    /// Runs before Load_Image is used. It creates fresh static lists, so any paths from an earlier
    /// instance are dropped.
    /// </summary>
    public void Awake()
    {
        //タイトル管理用オブジェクト取得
        title_manager = GameObject.Find("Title_Manager");
        // A GameObject named "Title_Manager" must be active in the scene when this runs, or
        // GetComponent is called on null.
        _Title_Manager = title_manager.GetComponent<Title_Manager>();

        //フレームレートを60に設定
        Application.targetFrameRate = 60;


        //パス格納用リストの初期化
        Hit_The_All_path = new List<string>();
        Same_Correct_path = new List<string>();
        The_Order_path = new List<string>();
        Same_Incorrect_path = new List<string>();


        //全体、少なく、多くの順にリストアクセスの回数を調整する
        max_image_num = Same_Correct_path.Count;
        // Both values are 0 here because the lists were just created. They only get real counts
        // after Load_Image or a folder change.
        max_others_image_num = Same_Incorrect_path.Count;

        image_counter = 0;

        others_image_counter = 0;

    }


    /// <summary>
    /// 予め画像データ用リストに追加してあるパスを読み込む
    /// </summary>
    public void Load_Image()
    {
        // The folder scanned for each category is the saved base path plus the saved subfolder
        // name. With nothing saved, "…/YOUR_RESOURCES/All/" + "Sample" gives
        // "…/YOUR_RESOURCES/All/Sample". GetFiles throws if the resulting folder does not exist.
        Debug.Log("Load_Image");
        

        //変更されたか変更前にもどったフォルダのパスを探索
        path_array = System.IO.Directory.GetFiles(SaveGame.Load<string>("All_path", Application.dataPath + "/../YOUR_RESOURCES/All/") + SaveGame.Load(all_dropdown_select, "Sample"), "*.*");
        // The sample folder is listed here regardless of the saved choice, so later fallbacks have
        // data to use.
        origin_path_all = System.IO.Directory.GetFiles(Application.dataPath + "/../YOUR_RESOURCES/All/Sample", "*.*");

        // The extension match ignores case and needs the leading dot. For example, "a.png" and
        // "a.PNG" are kept, while "a.jpeg" is dropped.
        IEnumerable<string> names = from p in path_array
        where patterns[0] == Path.GetExtension(p).ToLower() || patterns[1] == Path.GetExtension(p).ToLower() || patterns[2] == Path.GetExtension(p).ToLower()
        select p;

        path_array_for_same_correct = System.IO.Directory.GetFiles(SaveGame.Load<string>("Correct_path", Application.dataPath + "/../YOUR_RESOURCES/Same/Correct/") + SaveGame.Load(same_c_dropdown_select, "Sample"), "*.*");
        origin_path_correct = System.IO.Directory.GetFiles(Application.dataPath + "/../YOUR_RESOURCES/Same/Correct/Sample", "*.*");

        IEnumerable<string> match_correct = from p in path_array_for_same_correct
        where patterns[0] == Path.GetExtension(p).ToLower() || patterns[1] == Path.GetExtension(p).ToLower() || patterns[2] == Path.GetExtension(p).ToLower()
        select p;

        // Unlike the other categories, the Sequential category's default subfolder is "数字", not
        // "Sample".
        path_array_for_the_order = System.IO.Directory.GetFiles(SaveGame.Load<string>("The_Order_path", Application.dataPath + "/../YOUR_RESOURCES/Sequential/") + SaveGame.Load(sec_dropdown_select, "数字"), "*.*");
        origin_path_sequential = System.IO.Directory.GetFiles(Application.dataPath + "/../YOUR_RESOURCES/Sequential/数字", "*.*");

        IEnumerable<string> the_order = from p in path_array_for_the_order
                                        where patterns[0] == Path.GetExtension(p).ToLower() || patterns[1] == Path.GetExtension(p).ToLower() || patterns[2] == Path.GetExtension(p).ToLower()
                                        select p;


        path_array_for_same_incorrect = System.IO.Directory.GetFiles(SaveGame.Load<string>("Incorrect_path", Application.dataPath + "/../YOUR_RESOURCES/Same/Others/") + SaveGame.Load(same_ic_dropdown_select, "Sample"), "*.*");
        origin_path_incorrect = System.IO.Directory.GetFiles(Application.dataPath + "/../YOUR_RESOURCES/Same/Others/Sample", "*.*");

        IEnumerable<string> Dont_Match = from p in path_array_for_same_incorrect
                                  where patterns[0] == Path.GetExtension(p).ToLower() || patterns[1] == Path.GetExtension(p).ToLower() || patterns[2] == Path.GetExtension(p).ToLower()
                                  select p;





        //一致するjpg,png,bmpの数を求める
        file_num = names.Count();
        Debug.Log("file_num:" + file_num.ToString());

        file_num_for_same_correct = match_correct.Count();
        file_num_for_the_order = the_order.Count();
        Debug.Log("file_num_for_the_order:" + file_num_for_the_order.ToString());
        
        file_num_for_same_incorrect = Dont_Match.Count();

        // The LINQ queries are deferred, so Count() above and each foreach below run the filter
        // again over the same arrays. The results match because the arrays do not change between
        // the runs.
        foreach (string s in names)
        {

            Hit_The_All_path.Add("file://" + s);
            Debug.Log("Hit_The_All_path ::" + s);

        }

        foreach (var s in match_correct)
        {
            Same_Correct_path.Add("file://" + s);
            Debug.Log("Same_Correct_path::" + s);

        }

        foreach (var s in Dont_Match)
        {
            Same_Incorrect_path.Add("file://" + s);
            Debug.Log("Same_Incorrect_path::" + s);

        }

        foreach (var s in the_order)
        {
            The_Order_path.Add("file://" + s);
            Debug.Log("The_Order_path::" + s);

        }


        // The counts are refreshed after filling the lists, replacing the zeros set in Awake.
        max_image_num = Same_Correct_path.Count;
        max_others_image_num = Same_Incorrect_path.Count;

        Debug.Log("Here" + Same_Correct_path.Count.ToString());

        // This swaps each index i with a random index n in [0, file_num_for_the_order), since the
        // int overload of Random.Range excludes its maximum. For example, with 3 files, i=0 might
        // swap with n=2, and then i=1 with n=1 (no change).
        for (int i = 0; i < file_num_for_the_order; i++)
        {
            int n = UnityEngine.Random.Range(0, file_num_for_the_order);
            string tmp = The_Order_path[i];

            The_Order_path[i] = The_Order_path[n];
            The_Order_path[n] = tmp;
        }
    }

    /// <summary>
    /// 「全体」フォルダパスの探索
    /// </summary>
    /// <param name="s"></param>
    public void Folder_path_Change_All(string s)
    {
        //パスの保存・格納先クリア
        Hit_The_All_path.Clear();
        
        //画像数を求める
        path_array = System.IO.Directory.GetFiles(s, "*.*");

        // Only files ending in .jpg, .png or .bmp (in any case) from the chosen folder are
        // counted. Subfolders are not searched.
        IEnumerable<string> names = from p in path_array
        where patterns[0] == Path.GetExtension(p).ToLower() || patterns[1] == Path.GetExtension(p).ToLower() || patterns[2] == Path.GetExtension(p).ToLower()
        select p;

        //リストに格納された要素数(画像ファイル数)を取得
        file_num = names.Count();
        Debug.Log("画像数: " + file_num.ToString());

        //フォルダに画像ファイルが含まれていなかったら、初期設定に戻す
        if (file_num == 0)
        {
            // If the chosen folder holds no images, the All/Sample listing takes its place. The
            // sample path is saved instead of s, and the title screen shows its caution.
            names = from p in origin_path_all
                    where patterns[0] == Path.GetExtension(p).ToLower() || patterns[1] == Path.GetExtension(p).ToLower() || patterns[2] == Path.GetExtension(p).ToLower()
                    select p;

            file_num = names.Count();

            Save_Folder("All_path", all_dropdown_select, Application.dataPath + "/../YOUR_RESOURCES/All/Sample");

            _Title_Manager.Caution();


        }
        else if (file_num > 0)
        {
            // The chosen folder is saved only when it contains at least one image.
            Save_Folder("All_path", all_dropdown_select, s);
        }
        
        // names is either the chosen folder's images or the fallback's, depending on the branch
        // above.
        foreach (string p in names)
        {
            Hit_The_All_path.Add("file://" + p);
        }



    }


    /// <summary>
    /// 「同じカード(正解)」フォルダパスの探索
    /// </summary>
    /// <param name="s"></param>
    public void Folder_path_Change_Same_correct(string s)
    {
        // Works the same way as the All case. It also updates max_image_num from the rebuilt list.
        Same_Correct_path.Clear();

        path_array_for_same_correct = System.IO.Directory.GetFiles(s, "*.*");

        IEnumerable<string> names = from p in path_array_for_same_correct
        where patterns[0] == Path.GetExtension(p).ToLower() || patterns[1] == Path.GetExtension(p).ToLower() || patterns[2] == Path.GetExtension(p).ToLower()
        select p;

        //リストに格納された要素数(画像ファイル数)を取得
        file_num_for_same_correct = names.Count();

        
        if (file_num_for_same_correct == 0)
        {
            names = from p in origin_path_correct
                    where patterns[0] == Path.GetExtension(p).ToLower() || patterns[1] == Path.GetExtension(p).ToLower() || patterns[2] == Path.GetExtension(p).ToLower()
                    select p;

            file_num_for_same_correct = names.Count();

            Save_Folder("Correct_path", same_c_dropdown_select, Application.dataPath + "/../YOUR_RESOURCES/Same/Correct/Sample");

            _Title_Manager.Caution();


        }
        else if (file_num_for_same_correct > 0)
        {
            Save_Folder("Correct_path", same_c_dropdown_select, s);
        }
        foreach (string p in names)
        {
            Same_Correct_path.Add("file://" + p);
        }
        // After a fallback, this equals the image count of the sample folder.
        max_image_num = Same_Correct_path.Count;
    }


    /// <summary>
    /// 「同じカード(不正解)」フォルダパスの探索
    /// </summary>
    /// <param name="s"></param>
    public void Folder_path_Change_Same_other(string s)
    {

        // Works the same way as the All and Correct cases, for the "Others" images, and keeps
        // max_others_image_num in step.
        Same_Incorrect_path.Clear();

        path_array_for_same_incorrect = Directory.GetFiles(s, "*.*");

        IEnumerable<string> names = from p in path_array_for_same_incorrect
                                    where patterns[0] == Path.GetExtension(p).ToLower() || patterns[1] == Path.GetExtension(p).ToLower() || patterns[2] == Path.GetExtension(p).ToLower()
                                    select p;

        //リストに格納された要素数(画像ファイル数)を取得
        file_num_for_same_incorrect = names.Count();
        

        if (file_num_for_same_incorrect == 0)
        {
            names = from p in origin_path_incorrect
                    where patterns[0] == Path.GetExtension(p).ToLower() || patterns[1] == Path.GetExtension(p).ToLower() || patterns[2] == Path.GetExtension(p).ToLower()
                    select p;

            file_num_for_same_incorrect = names.Count();

            Save_Folder("Incorrect_path", same_ic_dropdown_select, Application.dataPath + "/../YOUR_RESOURCES/Same/Others/Sample");

            _Title_Manager.Caution();


        }
        else if (file_num_for_same_incorrect > 0)
        {
            Save_Folder("Incorrect_path", same_ic_dropdown_select, s);
        }
        foreach (string p in names)
        {
            Same_Incorrect_path.Add("file://" + p);
        }
        max_others_image_num = Same_Incorrect_path.Count;



    }


    /// <summary>
    /// 「順序」フォルダパスの探索
    /// </summary>
    /// <param name="s"></param>
    public void Folder_path_Change_sequential(string s)
    {

        //格納場所を空にする
        The_Order_path.Clear();

        path_array_for_the_order = System.IO.Directory.GetFiles(s, "*.*");

        IEnumerable<string> names = from p in path_array_for_the_order
                                    where patterns[0] == Path.GetExtension(p).ToLower() || patterns[1] == Path.GetExtension(p).ToLower() || patterns[2] == Path.GetExtension(p).ToLower()
                                    select p;

        //リストに格納された要素数(画像ファイル数)を取得
        file_num_for_the_order = names.Count();
        

        // Sequential needs at least 15 images, not just 1. For example, a folder with 14 images
        // falls back to the 数字 sample and triggers Caution_for_Sequential, while 15 or more are
        // kept.
        if (file_num_for_the_order < 15)
        {
            names = from p in origin_path_sequential
                    where patterns[0] == Path.GetExtension(p).ToLower() || patterns[1] == Path.GetExtension(p).ToLower() || patterns[2] == Path.GetExtension(p).ToLower()
                    select p;

            file_num_for_the_order = names.Count();

            //警告用テキストの表示
            _Title_Manager.Caution_for_Sequential();

            // The fallback folder is saved in place of s, so the next Load_Image reads the sample
            // folder.
            Save_Folder("The_Order_path", sec_dropdown_select, Application.dataPath + "/../YOUR_RESOURCES/Sequential/数字");

            Debug.Log("s" + s);

        }
        else if (file_num_for_the_order >= 15)
        {
            Save_Folder("The_Order_path", sec_dropdown_select, s);
        }
        foreach (string p in names)
        {
            The_Order_path.Add("file://" + p);
        }
        //シャッフルをする場所
        //リストの要素数文カードをシャッフルする
        for (int i = 0; i < file_num_for_the_order; i++)
        {
            // This is the same swap shuffle as in Load_Image. file_num_for_the_order equals the
            // list size here, since both come from the same query.
            int n = UnityEngine.Random.Range(0, file_num_for_the_order);
            string tmp = The_Order_path[i];

            The_Order_path[i] = The_Order_path[n];
            The_Order_path[n] = tmp;
        }

    }

    /// <summary>
    /// A chosen folder is saved whole as the base folder, with an empty subfolder name, the form
    /// Load_Image reads back. DirectoryManager writes the base folders again on the next title
    /// load, and the empty name, which no dropdown lists, then selects index 0.
    /// </summary>
    private void Save_Folder(string path_key, string select_key, string folder)
    {
        // The trailing slash lets Load_Image join the base folder with the empty subfolder name.
        // For example, "D:/Pics" is stored as "D:/Pics/", and "D:/Pics/" + "" is the folder that
        // gets scanned.
        SaveGame.Save(path_key, folder + "/");
        SaveGame.Save(select_key, "");
    }
}
