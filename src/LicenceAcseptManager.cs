/*
 * Shows a licence dialog until a text file in StreamingAssets starts with the line OK. Awake wires
 * the two buttons, then decides visibility. Yes overwrites the file with OK, a timestamp and
 * machine details. No overwrites it with No and quits, so the dialog shows again on the next
 * launch.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class LicenceAcseptManager : MonoBehaviour
{
    private const string LicenceAcceptName = "LicenceAccept";



    [SerializeField]
    private Canvas LicenceCanvas;
    [SerializeField]
    private Button Y_Btn;
    [SerializeField]
    private Button N_Btn;
    private static string LicencePath=Application.streamingAssetsPath+ "\\LicenceAccept.txt";

    [SerializeField]
    private AudioSource selectSE;

    private void Awake()
    {
        Y_Btn.onClick.AddListener(() =>
        {
            StreamWriter file = new StreamWriter(LicencePath, false);
            file.WriteLine("OK");
            file.WriteLine("Date:"+ System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss"));
            file.WriteLine("UserName:" + System.Environment.UserName);
            file.WriteLine("Host:"+ System.Environment.MachineName);
            file.WriteLine("OS:"+ SystemInfo.operatingSystem.ToString());
            file.WriteLine("CPU:"+ SystemInfo.processorType.ToString());
            file.WriteLine("GPU:" + SystemInfo.graphicsDeviceName.ToString());
            file.WriteLine("GPU_API:" + SystemInfo.graphicsDeviceType.ToString());
            file.WriteLine("Memory:"+ SystemInfo.systemMemorySize.ToString()+"MB");
            file.Close();
            LicenceCanvas.enabled = false;
            selectSE.Play();
        });
        N_Btn.onClick.AddListener(() =>
        {
            StreamWriter file = new StreamWriter(LicencePath, false);
            file.WriteLine("No");
            file.Close();
            // Application.Quit has no effect inside the editor, so there the sound still plays and
            // the scene stays open.
            Application.Quit();
            selectSE.Play();
        });

        // Only the first line is compared. A file starting with No, with anything else, or an
        // empty file (ReadLine gives null) shows the dialog.
        if (File.Exists(LicencePath)) {
            
            string firstLine;
            using (StreamReader reader = new StreamReader(LicencePath))
            {
                firstLine = reader.ReadLine();
            }
            if (firstLine != "OK")
            {
                LicenceCanvas.enabled = true;
            }
            else
            {
                LicenceCanvas.enabled = false;
            }
        }
        else
        {
            LicenceCanvas.enabled = true;
        }
    }
}
