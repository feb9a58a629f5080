/*
 * Keeps one persistent object that starts an external gaze-mouse helper process, talks to it
 * through redirected standard input and output, and mirrors its on/off state in X_Push,
 * EyeCon_Controll.Gazemouse_is_running and the tint of buttons tagged "exe_awake". Awake records
 * the game window handle. On the first instance it also starts the process and subscribes to scene
 * changes; any later instance destroys itself. Each scene change collects the tagged images and
 * buttons again and routes their clicks, and the X key, to ClickedGazeBtn, which sends "mouse_on"
 * or "mouse_off". Output lines report the state, announce startup, or carry gaze blocks that set
 * Eyes_X and Eyes_Y. On quit the process gets "exit" and is killed if still running after 1500 ms.
 */
using UnityEngine;
using System.Collections.Generic;

using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Diagnostics;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Exe_awake : MonoBehaviour {
    /// <summary>
    /// TobiiDataSepManage splits a message into blocks on this character and parses each non-empty
    /// block on its own.
    /// </summary>
    private const char blockSepChar = '#';//eyemotmouseのデータを送るとき区切り文字
    /// <summary>
    /// TobiiDataManage splits a block into words on this character: word 1 names the kind of data
    /// and the words after it hold its values.
    /// </summary>
    private const char wordSepChar = '@';//eyemotmouseのデータを送るときスペース文字

    /// <summary>
    /// Static so the one helper process outlives scene loads and later instances; null until
    /// Process_Start runs and again after OnApplicationQuit disposes it.
    /// </summary>
    static Process cmdprocess;//eyemotmouse実行ファイル
    /// <summary>
    /// Set by the first instance; while it is non-null, Awake destroys every later instance.
    /// </summary>
    static GameObject exe_Awake;
    static bool process_flag;//eyemotmouseが多重起動するのを防ぐフラグ

    private ProcessStartInfo samp;//eyemotmouseプロセス       
    private GameObject awaker;

    /// <summary>
    /// True while the gaze mouse is on. It is flipped by ClickedGazeBtn and by the "0"/"1" output
    /// lines, and it picks the button tint.
    /// </summary>
    private bool X_Push;//eyemotmouse=魔眼マウス

    private const string MOUSE_ON = "0";
    private const string MOUSE_OFF = "1";

    /// <summary>
    /// Written from the output thread, holding the last trimmed non-empty line.
    /// </summary>
    private string outputLine;

    [SerializeField]
    private Texture2D cursorImage;

    /// <summary>
    /// Set only from an EyeToScreen block, with the Y origin flipped to the bottom of the screen;
    /// both values are whole numbers stored as floats.
    /// </summary>
    public static float Eyes_X;
    public static float Eyes_Y;

    /// <summary>
    /// Rebuilt by SerchEyeMoTButtonImage on each scene change; Update and ClickedGazeBtn loop over
    /// them.
    /// </summary>
    private List<Image> eye_image;
    private List<Button> eye_button;

    // WindowsAPIを呼ぶ
    private static IntPtr unityWindowHandle;
    /// <summary>
    /// Returning true from this callback lets EnumThreadWindows go on to the next window.
    /// </summary>
    protected delegate bool EnumThreadDelegate(IntPtr hWnd, IntPtr lParam);

    //ウィンドウプロシージャを使ってウィンドウをアクティブに
    [DllImport("user32.dll")]
    static extern bool EnumThreadWindows(int dwThreadId, EnumThreadDelegate lpfn, IntPtr lParam);

    /// <summary>
    /// Gives the id of the calling thread, so the enumeration lists only windows owned by the
    /// thread that runs Awake.
    /// </summary>
    [DllImport("Kernel32.dll")]
    static extern int GetCurrentThreadId();

    /// <summary>
    /// Used with the handle saved in Awake to bring the game window back to the front.
    /// </summary>
    [DllImport("user32.dll")]
    private static extern bool SetForegroundWindow(IntPtr hWnd);

    //ウィンドウの位置を変更
    [DllImport("user32.dll")]
    public static extern IntPtr SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int Y, int cx, int cy, int wFlags);

    //ウィンドウ名を変更
    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    public static extern bool SetWindowText(IntPtr hwnd, String lpString);

    /// <summary>
    /// Sceneが切り替わったらこのメソッドが暗黙的に渡される時の引数を使ってSceneが切り替わった時に行う処理を表現する
    /// 切り替え元と切り替わるスコープのSceneを引数にとる
    /// </summary>
    /// <param name="current">Previous Scene</param>
    /// <param name="next">Next Scene</param>
    void ChangedActiveScene(Scene current, Scene next)
    {
        // currentSceneには初回起動時にはnullが入るので、その時は"Replaced"という名前を代入する
        string currentName = current.name;
        if (currentName == null)
        {
            currentName = "Replaced";
        }

        UnityEngine.Debug.Log("Scenes: " + currentName + ", " + next.name);

        // The previous scene's tagged objects are gone, so the new scene's buttons need to be
        // found, wired and tinted.
        SerchEyeMoTButtonImage();
    }

    private void SerchEyeMoTButtonImage()
    {
        //生成したらタブとりして次に生成されたときにまた遡って親のキャンバスのImageとる
        GameObject[] awak = GameObject.FindGameObjectsWithTag("exe_awake");

        // New lists drop the previous scene's components instead of adding to them.
        eye_image = new List<Image>();
        eye_button = new List<Button>();

        foreach (GameObject obj in awak)
        {
            eye_image.Add(obj.GetComponent<Image>()); // まるぼたん 
            eye_button.Add(obj.GetComponent<Button>());
        }

        foreach (Button obj in eye_button)
        {
            // The enabled check runs at click time, so clicks on a disabled Button component are
            // ignored, including the ones Update sends through Invoke.
            obj.onClick.AddListener(() => { if(obj.enabled) ClickedGazeBtn(); });
        }

        foreach (Image obj in eye_image)
        {
            // The tint follows the current state so a new scene matches it: white when on, dark
            // grey when off.
            if (X_Push)
            {
                obj.color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                obj.color = new Color(0.3f, 0.3f, 0.3f, 1f);
            }
        }
    }

    private void Awake()
    {
        //このゲームを開始したwindowのハンドルを取得
        GetUnityWindowHandle();

        // The hotspot is pixel (64, 64) of cursorImage; ForceSoftware makes Unity draw the cursor
        // itself instead of the OS cursor.
        Vector2 cursorHot = new Vector2(64, 64);
        UnityEngine.Cursor.SetCursor(cursorImage, cursorHot, CursorMode.ForceSoftware);

        // The window handle and cursor are set before this check, so they run even for instances
        // that are destroyed here.
        if (exe_Awake == null)
        {
            if (process_flag == false)
            {
                Process_Start();
                process_flag = true;
                exe_Awake = this.gameObject;
                DontDestroyOnLoad(this.gameObject);
                // Only the first instance reaches this line, so the handler is added once and
                // stays for the life of the application.
                SceneManager.activeSceneChanged += ChangedActiveScene;
            }
            else
            {
                Destroy(this.gameObject);
            }

        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    private void Process_Start()
    {
        DontDestroyOnLoad(this.gameObject);

        // Reuses an existing process instead of starting a second one.
        if (cmdprocess == null)
        {
            cmdprocess = new Process();
            // The path is resolved from the parent folder of the game's data folder.
            cmdprocess.StartInfo.FileName = UnityEngine.Application.dataPath + "/../EyeMoTMouse\\EyeMoTMouse.exe";

            cmdprocess.StartInfo.Arguments = "30";

            cmdprocess.Exited += cmdprocess_Exited;
            // Exited is raised only when EnableRaisingEvents is true.
            cmdprocess.EnableRaisingEvents = true;

            // Redirecting standard input and output requires UseShellExecute to be false.
            cmdprocess.StartInfo.UseShellExecute = false;
            cmdprocess.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;

            cmdprocess.StartInfo.RedirectStandardOutput = true;
            cmdprocess.StartInfo.RedirectStandardInput = true;

            cmdprocess.OutputDataReceived += OutputHandler;

            cmdprocess.Start();
            // Starts asynchronous reading; from here on, OutputHandler is called once for each
            // line the process writes.
            cmdprocess.BeginOutputReadLine();
        }

        // Begins in the off state on both sides, so the first click sends "mouse_on".
        EyeCon_Controll.Gazemouse_is_running = false;
        cmdprocess.StandardInput.WriteLine("mouse_off");

        X_Push = false;
    }

    void Update()
    {
        // X toggles the gaze mouse once, through the listener of the first enabled button, as a
        // gaze click does.
        if (Input.GetKeyDown(KeyCode.X))
        {
            foreach (Button obj in eye_button)
            {
                if(obj.enabled)
                {
                    obj.onClick.Invoke();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Runs on a background thread; only plain fields and Win32 calls are touched here, no Unity
    /// objects except Debug.Log.
    /// </summary>
    private void OutputHandler(object sender, DataReceivedEventArgs args)
    {
        // Data is null when the output stream closes, and such lines are skipped.
        if (!String.IsNullOrEmpty(args.Data))
        {
            // Trimming strips line-end whitespace so a bare "0" or "1" matches the constants.
            outputLine = args.Data.Trim();

            switch (outputLine)
            {
                case MOUSE_ON:
                    EyeCon_Controll.Gazemouse_is_running = true;
                    X_Push = true;
                    UnityEngine.Debug.Log("Yes!");
                    break;
                case MOUSE_OFF:
                    EyeCon_Controll.Gazemouse_is_running = false;
                    X_Push = false;
                    UnityEngine.Debug.Log("No!");

                    //ゲームウィンドウを前面に
                    SetUnityWindowHandle();

                    break;
                // When the helper reports startup, the off state is sent again and focus returns
                // to the game window.
                case "StartUp":
                    cmdprocess.StandardInput.WriteLine("mouse_off");
                    //ゲームウィンドウを前面に
                    SetUnityWindowHandle();
                    break;

                default:
                    //eyemot
                    if (outputLine.Contains("EyeMoTMouse"))
                    {
                        TobiiDataSepManage(outputLine);
                    }

                    break;
            }
        }
    }

    private void cmdprocess_Exited(object sender, System.EventArgs e)
    {
     
    }

    void OnApplicationQuit()
    {
        if (cmdprocess != null)
        {
            cmdprocess.StandardInput.WriteLine("exit");
            // Bounds the wait at 1500 ms; a process still running after that is killed.
            cmdprocess.WaitForExit(1500);//モニターIDやモニターの解像度の数によって終了時間を調整しましょう・・・
            if (!cmdprocess.HasExited)
                cmdprocess.Kill();
            cmdprocess.Dispose();
            // Nulled so a second call skips the shutdown.
            cmdprocess = null;
        }
    }

    public void ClickedGazeBtn()
    {
        // Toggles the mode. Only enabled images are recolored, and the command sent matches the
        // new value of X_Push.
        if (X_Push == false)//MOUSE_OFF
        {
            foreach (Image btn in eye_image)
            {
                if (btn.enabled)
                    btn.color = new Color(1f, 1f, 1f, 1f); // まるぼたん 
            }

            cmdprocess.StandardInput.WriteLine("mouse_on");
            X_Push = true;
            EyeCon_Controll.Gazemouse_is_running = true;
        }
        else if (X_Push == true)//MOUSE_ON
        {
            foreach (Image btn in eye_image)
            {
                if (btn.enabled)
                    btn.color = new Color(0.3f, 0.3f, 0.3f, 1f); // まるボタン
            }

            cmdprocess.StandardInput.WriteLine("mouse_off");
            X_Push = false;
            EyeCon_Controll.Gazemouse_is_running = false;
        }
    }

    //--------------------------------------------------------------------------------
    //--------------------------------------------------------------------------------
    //TobiiTools
    private class EyePosData {
        public string timeStamp { get; private set; }//時間
        public string eyeValidityLeft { get; private set; }//左目判定、0:信頼性無、1:ゲイズポイントにアタッチしていないので、一応信頼性あり
        public string eyeValidityRight { get; private set; }//右目判定、0:信頼性無、1:ゲイズポイントにアタッチしていないので、一応信頼性あり

        public float leftEyePosX { get; private set; }//左目位置
        public float leftEyePosY { get; private set; }//左目位置
        public float leftEyePosZ { get; private set; }//左目位置
        public float rightEyePosX { get; private set; }//右目位置
        public float rightEyePosY { get; private set; }//右目位置
        public float rightEyePosZ { get; private set; }//右目位置

        /// <summary>
        /// float.Parse uses the current culture and throws FormatException on text it can't read;
        /// the validity words are kept as raw strings.
        /// </summary>
        public EyePosData(string timeStamp, string lv, string rv, string lx, string ly, string lz, string rx, string ry, string rz) {
            this.timeStamp = timeStamp;
            this.eyeValidityLeft = lv;
            this.eyeValidityRight = rv;
            this.leftEyePosX = float.Parse(lx);
            this.leftEyePosY = float.Parse(ly);
            this.leftEyePosZ = float.Parse(lz);
            this.rightEyePosX = float.Parse(rx);
            this.rightEyePosY = float.Parse(ry);
            this.rightEyePosZ = float.Parse(rz);
        }
    }

    private class HeadPosData {
        public string timeStamp { get; private set; }//時間
        public string headValidity { get; private set; }//頭判定、0:信頼性無、1:ゲイズポイントにアタッチしていないので、一応信頼性あり

        public float headPosX { get; private set; }//頭位置
        public float headPosY { get; private set; }//頭位置
        public float headPosZ { get; private set; }//頭位置

        public HeadPosData(string timeStamp, string hv, string x, string y, string z) {
            this.timeStamp = timeStamp;
            this.headValidity = hv;
            this.headPosX = float.Parse(x);
            this.headPosY = float.Parse(y);
            this.headPosZ = float.Parse(z);
        }
    }

    private class HeadRotData {
        public string timeStamp { get; private set; }//時間
        public string headValidityX { get; private set; }//頭回転、0:信頼性無、1:ゲイズポイントにアタッチしていないので、一応信頼性あり
        public string headValidityY { get; private set; }//頭回転、0:信頼性無、1:ゲイズポイントにアタッチしていないので、一応信頼性あり
        public string headValidityZ { get; private set; }//頭回転、0:信頼性無、1:ゲイズポイントにアタッチしていないので、一応信頼性あり

        public float headRotX { get; private set; }//頭回転
        public float headRotY { get; private set; }//頭回転
        public float headRotZ { get; private set; }//頭回転

        public HeadRotData(string timeStamp, string hvx, string hvy, string hvz, string x, string y, string z) {
            this.timeStamp = timeStamp;
            this.headValidityX = hvx;
            this.headValidityY = hvy;
            this.headValidityZ = hvz;
            this.headRotX = float.Parse(x);
            this.headRotY = float.Parse(y);
            this.headRotZ = float.Parse(z);
        }
    }

    private class EyeToScreen {
        public string smoothingTimeStamp { get; private set; }//時間
        public float eyeX { get; private set; }//ゲームビューでの左目、EyeMoTWindowのサイズを変えるとこれもバグる可能性あり、window起動時は1280*720
        public float eyeY { get; private set; }//ゲームビューでの左目、EyeMoTWindowのサイズを変えるとこれもバグる可能性あり、window起動時は1280*720

        public EyeToScreen(string smoothingTimeStamp, string x, string y) {
            this.smoothingTimeStamp = smoothingTimeStamp;
            //UnityEngine.Screen.height-xのyを引くことによってEyemotmouseと原点の違いを吸収
            this.eyeX = (int)float.Parse(x);
            // Example: with Screen.height 720, x "640.9" gives 640 and y "100.7" gives 720 − 100 =
            // 620.
            this.eyeY = (Screen.height - ((int)float.Parse(y)));
        }

        public Vector2 EyeToV2() {
            return (new Vector2(eyeX, eyeY));
        }

    }

    public void TobiiDataSepManage(string msg) {
        // Example: "a@EyeToScreen@640@100#" splits into "a@EyeToScreen@640@100" and "", and the
        // empty block is skipped.
        string[] tobiiDataBlock = msg.Split(blockSepChar);

        for (int i = 0; i < tobiiDataBlock.Length; i++) {
            if (tobiiDataBlock[i].Length != 0) {
                TobiiDataManage(tobiiDataBlock[i]);
            }
        }
    }

    private void TobiiDataManage(string msg) {
        string[] tobiiDataWord = msg.Split(wordSepChar);

        // Every block needs at least two words, and EyeToScreen needs four; a block with no '@'
        // has only word 0, so index 1 throws.
        switch (tobiiDataWord[1]) {
            // EyePos, HeadPos and HeadRot blocks are recognised but their values are not used.
            case "EyePos":
                break;
            case "HeadPos":
                break;
            case "HeadRot":
                break;

            case "EyeToScreen":
                // No timestamp is passed; only the screen coordinates are kept.
                EyeToScreen eto = new EyeToScreen("", tobiiDataWord[2], tobiiDataWord[3]);
                Eyes_X = eto.eyeX;
                Eyes_Y = eto.eyeY;
                break;
            default:
                break;
        }
    }

    // This returns the HWND of the first window of the current thread
    static IntPtr GetWindowHandle() {
        // The callback keeps the first handle it sees and keeps returning true; IntPtr.Zero comes
        // back when the thread has no windows.
        IntPtr returnHwnd = IntPtr.Zero;
        EnumThreadWindows(GetCurrentThreadId(), (hWnd, lParam) => {
            if (returnHwnd == IntPtr.Zero) {
                returnHwnd = hWnd;
            }
            return true;
        }, IntPtr.Zero);

        return returnHwnd;
    }

    private void GetUnityWindowHandle() {
        unityWindowHandle = GetWindowHandle();
    }

    private void SetUnityWindowHandle() {
        // Brings the window saved in Awake to the foreground; it does not change the saved handle.
        SetForegroundWindow(unityWindowHandle);
    }
}
