/*
 * Records the mouse pointer position on every physics step as a gaze trace. On the Space key, it
 * turns that trace into a CSV log, heatmap images and an overlay on a screenshot. Start resets the
 * shared lists and starts a coroutine that captures the screen one second in. FixedUpdate then
 * appends one time and position sample per step until CreateHeatMap_Async stops recording. That
 * method snapshots the counts, starts EyeLog to write the CSV, copies positions into an integer
 * array and runs the calculation on a worker thread. DelayMethod then shows the HM and Line images
 * and draws the heatmap onto the screenshot.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Collections;
using System.Collections.Generic;
using BayatGames.SaveGameFree;
using UnityEngine;
using UnityEngine.UI;

public class GazeView : MonoBehaviour
{
    /// <summary>
    /// Relative to Application.dataPath, so records go in a YOUR_RECORD folder beside the data
    /// folder. TakeScreenShot_Coroutine and the overlay instead use a path relative to the process
    /// working directory.
    /// </summary>
    private const string app_path = "/../YOUR_RECORD";
    public static List<string> PlayData = new List<string>();
    /// <summary>
    /// Indexed by the player number loaded from SaveGame, with 0 used when nothing was saved. A
    /// saved number outside 0–10 throws wherever a method looks up the name.
    /// </summary>
    List<string> playernamelist = new List<string>() { "Guest", "01_Mario", "02_Luigi", "03_Peach", "04_Donkey", "05_Yoshy", "06_Kirby", "07_Zelda", "08_Link", "09_Pikachu", "10_Mickey" };
    private string PLAYERNAME_NUMBER = "playername";

    //リセット関係
    public static bool Reset_Data = false;
    /*-----------静的変数------------*/
    public static int stagenum = 0; // 貯蔵庫用
    /// <summary>
    /// Public and static, and Start assigns new lists to both. A reference held from before Start
    /// keeps the previous run's samples.
    /// </summary>
    public static List<float> Eyepos_x = new List<float>();//eye
    public static List<float> Eyepos_y = new List<float>();//eye
    /// <summary>
    /// One entry per sample, parallel to Eyepos_x and Eyepos_y. Entry i is the elapsed time at
    /// sample i.
    /// </summary>
    List<float> GameTime = new List<float>();

    //視線取りようのやつ・・・
    private float timer = 0.0f;
    private string filename;
    private string fileDate;
    int time = 0;

    //カウンタ
    int count = 0;
    /// <summary>
    /// Snapshot of count taken when recording stops; the CSV loop writes countend rows.
    /// </summary>
    int countend = 0;
    /// <summary>
    /// 0 while recording. CreateHeatMap_Async sets it to 1 and nothing here sets it back, so a
    /// second Space press works on the same frozen samples.
    /// </summary>
    int countstop = 0;//記録停止用

    //キャンバス
    [SerializeField] private GameObject hm_canvas;
    [SerializeField] private GameObject line_canvas;
    [SerializeField] private GameObject ui_canvas;

    /// <summary>
    /// True after Start and after NextScene, false while HeatMapCrateing has the result UI shown.
    /// </summary>
    public bool close_flag
    {
        get; private set;
    }
    string playDate;
    string playTime;

    public 　bool createPrimitive;       // 球の表示（デバッグ用）
    string panelNum = "";
    public Camera camera;
    private Vector3[] positionArray;
    int Play_Number;
    int see = 0;
    bool debugBool;
    int heatmap_flag = 0;
    /// <summary>
    /// Integer copy of the samples, with row i holding (x, y). It is filled on the main thread
    /// before the worker thread reads it.
    /// </summary>
    int[,] pos_calc;
    int[] resolution;
    /// <summary>
    /// Sample count at the moment recording froze. It is passed to the calculation and written to
    /// the CSV.
    /// </summary>
    int datacount;

    /// <summary>
    /// playDate is fixed once per instance in yyyyMMdd_HHmmss form. It names every file this
    /// session writes (CSV, screenshot, heatmaps, overlay), so they share one prefix.
    /// </summary>
    private void Awake()
    {
        Reset_Data = false; // リセットフラグ 

        // Looks the camera up by object name, so a scene without an object named Main Camera
        // throws here.
        camera = GameObject.Find("Main Camera").GetComponent<Camera>();
        playDate = DateTime.Now.ToString("yyyyMMdd_HHmmss");        // 日付を格納
        playTime = DateTime.Now.ToString("");                 // 時間を格納

    }

    private void Start()
    {
        Play_Number = SaveGame.Load<int>(PLAYERNAME_NUMBER, 0);//プレイヤー番号
        debugBool = false;
        close_flag = true;

        // Both overlay canvases are sized to the full screen, so the images later assigned to them
        // cover the whole view.
        hm_canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        line_canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);

        heatmap_flag = 0;
        count = 0;

        timer = 0f;
        countstop = 0;

        // New lists each run, because the static lists would otherwise still hold samples from an
        // earlier scene.
        Eyepos_x = new List<float>();
        Eyepos_y = new List<float>();

        StartCoroutine(TakeScreenShot_Coroutine());
    }

    private void Update()
    {
        // GetKeyDown holds for one rendered frame, so it is read here and not in FixedUpdate,
        // which runs zero or several times in a frame.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            HeatMapCrateing();
        }
    }

    /// <summary>
    /// Sampling on the fixed step keeps the rate steady regardless of frame rate. Inside
    /// FixedUpdate, Time.deltaTime returns the fixed step, so with 0.02 s steps the first second
    /// gives 50 samples with timer values 0.020, 0.040 and so on.
    /// </summary>
    private void FixedUpdate()
    {
        if (countstop == 0)
        {/*--代入--*/
            timer = timer + Time.deltaTime;
            GameTime.Add(timer);
            // Screen pixels with the origin at the bottom-left.
            Eyepos_x.Add(Input.mousePosition.x);//ugui
            Eyepos_y.Add(Input.mousePosition.y);//ugui
            count++;
        }

    }
    /// <summary>
    /// Captures the screen into the player's folder, then yields each frame until the file exists,
    /// because CaptureScreenshot writes the file after returning.
    /// </summary>
    public IEnumerator TakeScreenShot()
    {
        Play_Number = SaveGame.Load<int>(PLAYERNAME_NUMBER, 0);
        string player_name = playernamelist[Play_Number];
        // ファイルパスを指定
        string path = Application.dataPath + "/../YOUR_RECORD/" + player_name + "/" + playDate + ".png";

        //フォルダ作成
        if (!Directory.Exists(Application.dataPath + app_path))
        {
            Directory.CreateDirectory(Application.dataPath + app_path);
        }
        //スクリーンショット撮る
        ScreenCapture.CaptureScreenshot(path);
        // Polls once per frame, and keeps waiting for as long as the file doesn't appear.
        while (true)
        {
            if (File.Exists(path))
            {
                break;
            }
            yield return null;
        }
    }

    public void NextScene()
    {
        close_flag = true;
        ui_canvas.SetActive(false);
    }

    /// <summary>
    /// CreateHeatMap_Async is async void and returns at its first await. The UI canvas is therefore
    /// enabled before the heatmap images exist, and DelayMethod assigns them later.
    /// </summary>
    public void HeatMapCrateing()
    {
        CreateHeatMap_Async();
        ui_canvas.SetActive(true);
        close_flag = false;
    }

    /// <summary>
    /// Writes one CSV per session in three tagged sections: date, total distance and score; game
    /// mode and three saved per-player settings (1.5 when unsaved); then screen size, sample count
    /// and one row per sample. Nothing before its only yield waits, so StartCoroutine returns with
    /// the file already written.
    /// </summary>
    IEnumerator EyeLog()
    {
        PlayData.Add(playDate);
        string directory_path = Application.dataPath + app_path;
        if (!Directory.Exists(directory_path))//フォルダがなければ生成
        {
            Directory.CreateDirectory(directory_path);
        }
        Play_Number = SaveGame.Load<int>(PLAYERNAME_NUMBER, 0);
        string player_name = playernamelist[Play_Number];
        directory_path = Application.dataPath + "/../YOUR_RECORD/" + player_name;
        if (!Directory.Exists(directory_path))//フォルダがなければ生成
        {
            Directory.CreateDirectory(directory_path);
        }
        // ファイルに書き出し
        var enc = System.Text.Encoding.GetEncoding("UTF-8");
        // Opened in append mode, so a second Space press in the same session adds another full set
        // of sections to the same file.
        StreamWriter sw = new StreamWriter(directory_path + "/" + playDate + ".csv", true, enc);

        //総移動距離算出


        int all_distance = 0;
        // Sums straight-line distances between consecutive samples, each truncated to an int
        // before adding. A move from (0,0) to (3,4) adds 5, but a 0.9-pixel move adds 0. With
        // fewer than two samples the total is 0.
        for (int i = 0; i < Eyepos_x.Count - 1; i++)
        {
            all_distance += (int)Mathf.Sqrt(Mathf.Pow(Eyepos_x[i + 1] - Eyepos_x[i], 2) + Mathf.Pow(Eyepos_y[i + 1] - Eyepos_y[i], 2));
        }
        //①プレイ日を書き出し
        sw.WriteLine("#Date,TotalDistance,Score");
        sw.WriteLine(playDate + "," + all_distance.ToString() + "," + Score_Manager.Coll_Points.ToString());

        //②プレイモードを書き出し
        sw.WriteLine("#GameMode,Stay_Time,Dwell_Time,Difficulty,GameTime");
        sw.Write(Title_Manager.Mode);
        sw.Write(",");

        //滞留時間を保存
        sw.Write(SaveGame.Load<float>("Stay_Time_" + player_name, 1.5f));
        sw.Write(",");

        //滞留時間を保存
        sw.Write(SaveGame.Load<float>("Dwell_Time_" + player_name, 1.5f));
        sw.Write(",");

        //当り判定距離を保存
        sw.Write(SaveGame.Load<float>("Collider_Difficult_" + player_name, 1.5f));
        sw.Write(",");

        //プレイ時間
        sw.Write("60s");
        sw.WriteLine("");

        //③プレイ中の視線データを書き出し
        sw.WriteLine("#Screen_X,Screen_Y,GazeDataCount");
        // resolution and datacount are set by CreateHeatMap_Async before it starts this coroutine.
        sw.WriteLine(resolution[0].ToString() + "," + resolution[1].ToString() + "," + datacount.ToString());
        sw.WriteLine("#GameTime,Gaze_X,Gaze_Y");
        // countend equals the list lengths here, because sampling stopped in the same call that
        // took the snapshot.
        for (int i = 0; i < countend; i++)
        {
            // Time is written with three decimals, so 1.23456 becomes 1.235. Positions use default
            // float formatting.
            sw.Write(GameTime[i].ToString("f3"));
            sw.Write(",");
            sw.Write(Eyepos_x[i]);
            sw.Write(",");
            sw.Write(Eyepos_y[i]);
            sw.WriteLine("");
        }
        sw.Flush();
        sw.Close();

        yield return null;
    }

    /// <summary>
    /// Order matters. The counters and screen size are fixed first, so EyeLog and the integer copy
    /// see the same sample set, and pos_calc is filled before the worker thread starts. After the
    /// await, execution resumes on Unity's main thread, where StartCoroutine and texture loading
    /// are allowed.
    /// </summary>
    async void CreateHeatMap_Async()
    {
        countend = count;
        countstop = 1;
        datacount = Eyepos_x.Count;
        pos_calc = new int[Eyepos_x.Count, 2];
        resolution = new int[2];
        resolution[0] = Screen.width;
        resolution[1] = Screen.height;
        StartCoroutine(EyeLog());
        for (int i = 0; i < Eyepos_x.Count; i++)
        {
            // Casting truncates toward zero, so 512.7 becomes 512.
            pos_calc[i, 0] = (int)Eyepos_x[i];
            pos_calc[i, 1] = (int)Eyepos_y[i];

        }

        // Runs the three calculations off the main thread so frames keep rendering while they
        // work.
        await Task.Run(() => { HeatMap_Calc_Method_Async(); });

        StartCoroutine(DelayMethod());
    }
    /// <summary>
    /// Calls the calculation three times on the same data and the value 30, setting a different one
    /// of the three flags each time.
    /// </summary>
    void HeatMap_Calc_Method_Async()
    {

        string player_name = playernamelist[Play_Number];
        //Calc_Classのオブジェクトを生成
        HeatMap_Calc.Calc_Class heatMapCalc = new HeatMap_Calc.Calc_Class();
        //３回コールして，３種類のヒートマップ画像を生成
        heatMapCalc.Calc(pos_calc, resolution, datacount, 30, true, false, false, playDate, player_name); //pos_Calc 1
        heatMapCalc.Calc(pos_calc, resolution, datacount, 30, false, true, false, playDate, player_name);//2
        heatMapCalc.Calc(pos_calc, resolution, datacount, 30, false, false, true, playDate, player_name);//3

        heatmap_flag = 1;
    }

    /// <summary>
    /// Loads this session's _HM and _Line images into the two canvases, then waits for the
    /// one-second screenshot before combining. Each sprite uses the full texture rectangle with a
    /// bottom-left pivot.
    /// </summary>
    IEnumerator DelayMethod()
    {
        string player_name = playernamelist[Play_Number];
        Texture2D tex_hm = ReadPng(Application.dataPath + "/../YOUR_RECORD/" + player_name + "/" + playDate + "_HM.png");
        Texture2D tex_line = ReadPng(Application.dataPath + "/../YOUR_RECORD/" + player_name + "/" + playDate + "_Line.png");
        Sprite spr_hm = Sprite.Create(tex_hm, new Rect(0, 0, tex_hm.width, tex_hm.height), Vector2.zero);
        Sprite spr_line = Sprite.Create(tex_line, new Rect(0, 0, tex_line.width, tex_line.height), Vector2.zero);
        hm_canvas.SetActive(true);
        line_canvas.SetActive(true);
        hm_canvas.gameObject.GetComponent<Image>().sprite = spr_hm;
        line_canvas.gameObject.GetComponent<Image>().sprite = spr_line;
        // The overlay needs the screenshot taken one second after start, so a request within
        // that second waits for it.
        while (!File.Exists(gazeViewSceenShot_1Second))
        {
            yield return null;
        }
        // gazeViewSceenShot_1Second stays null until the screenshot coroutine assigns it, and
        // File.Exists returns false for null, so the loop above also waits out that case.
        ConbineSSAndHM_Method();
        yield return null;
    }

    /// <summary>
    /// Reads width and height from bytes 16–23. In the PNG format these hold the IHDR width and
    /// height as big-endian 32-bit integers, so bytes 00 00 07 80 give 7*256+128 = 1920. LoadImage
    /// then decodes the full file into the texture.
    /// </summary>
    public static Texture2D ReadPng(string path)
    {
        byte[] bin = ReadPngFile(path);

        const int pngWidthOffset = 16;
        int pos = pngWidthOffset;

        int width = 0;
        for (int i = 0; i < 4; ++i)
        {
            width = width * 256 + bin[pos++];
        }

        int height = 0;
        for (int i = 0; i < 4; ++i)
        {
            height = height * 256 + bin[pos++];
        }
        Texture2D texture = new Texture2D(width, height);
        texture.LoadImage(bin);
        return texture;
    }

    static byte[] ReadPngFile(string path)
    {
        // Opens the file read-only and reads it whole; a missing file throws here.
        BinaryReader bin = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read));
        byte[] values = bin.ReadBytes((int)bin.BaseStream.Length);
        bin.Close();

        return values;
    }


    /// <summary>
    /// Captures one second after Start, to a path relative to the working directory. The path field
    /// is assigned only after that wait, which is what DelayMethod watches for.
    /// </summary>
    private IEnumerator TakeScreenShot_Coroutine()
    {
        Play_Number = SaveGame.Load<int>(PLAYERNAME_NUMBER, 0);
        string player_name = playernamelist[Play_Number];
        yield return new WaitForSeconds(1f);
        string directory_path = ".\\YOUR_RECORD\\" + player_name;
        if (!Directory.Exists(directory_path))//フォルダがなければ生成
        {
            Directory.CreateDirectory(directory_path);
        }
        // The overlay later opens the image at this path, once the file is written.
        gazeViewSceenShot_1Second = "./YOUR_RECORD/" + player_name + "/" + playDate + ".png";
        ScreenCapture.CaptureScreenshot(".\\YOUR_RECORD\\" + player_name + "\\" + playDate + ".png");
    }
    private const string gazeViewSceenShot_1SecondPath = ".\\YOUR_RECORD\\";
    private const string conbineSSAndHMPath = ".\\YOUR_RECORD\\";
    private string gazeViewSceenShot_1Second;
    /// <summary>
    /// Draws the heatmap at the screenshot's top-left at the heatmap's own pixel size, then saves
    /// the result as _SS_HM.png. Both sizes are logged, so a size mismatch shows up in the console.
    /// </summary>
    void ConbineSSAndHM_Method()
    {
        Play_Number = SaveGame.Load<int>(PLAYERNAME_NUMBER, 0);
        string player_name = playernamelist[Play_Number];
        System.Drawing.Bitmap gaze_View_Abobe_Color_Bmp = new System.Drawing.Bitmap(gazeViewSceenShot_1Second);
        System.Drawing.Bitmap heat_Map_Bitmap = new System.Drawing.Bitmap(Application.dataPath + "/../YOUR_RECORD/" + player_name + "/" + playDate + "_HM.png");
        System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(gaze_View_Abobe_Color_Bmp);
        Debug.Log("bmp1::" + gaze_View_Abobe_Color_Bmp.Width.ToString() + ",," + gaze_View_Abobe_Color_Bmp.Height.ToString());
        Debug.Log("bmp2::" + heat_Map_Bitmap.Width.ToString() + ",," + heat_Map_Bitmap.Height.ToString());
        g.DrawImage(heat_Map_Bitmap, 0, 0, heat_Map_Bitmap.Width, heat_Map_Bitmap.Height);
        g.Dispose();
        gaze_View_Abobe_Color_Bmp.Save("./YOUR_RECORD/" + player_name + "/" + playDate + "_SS_HM.png", System.Drawing.Imaging.ImageFormat.Png);
        gaze_View_Abobe_Color_Bmp.Dispose();
        heat_Map_Bitmap.Dispose();
    }
}
