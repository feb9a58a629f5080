/*
 * Survives scene loads and, on the G key, launches an external helper executable with a hidden
 * window. The Process reference doubles as the guard: while it is non-null, further G presses
 * start nothing, and the Exited handler clears it so a later press can launch again.
 */
using UnityEngine;
using System.Diagnostics;

public class DontDestroyObject : MonoBehaviour
{

    private Process cmdprocess;
    private System.Diagnostics.ProcessStartInfo samp;

    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
		if (Input.GetKeyDown (KeyCode.G)) {			
			// Only one helper runs at a time; see cmdprocess_Exited for the reset.
			if (cmdprocess == null) {

				//実行ファイルのパスとファイル名
				cmdprocess = new Process ();

                //Process実行するファイル名
				cmdprocess.StartInfo.FileName = ".\\gazemouse\\Control_gazemouse.exe";

				//イベントを起こす
				cmdprocess.EnableRaisingEvents = true;

				//終了時に自動的に呼ばれる関数、ただしメインスレッドとは違うところから呼ばれる為UI操作などできない
				cmdprocess.Exited += new System.EventHandler (cmdprocess_Exited);

                //CMD非表示にする
                cmdprocess.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;

                //ファイル開く
                cmdprocess.Start ();
			}
		}
    }
	
	private void cmdprocess_Exited(object sender, System.EventArgs e){
	
		UnityEngine.Debug.Log ("Event!");
		// Dispose, then null, so the next G press passes the null check.
		cmdprocess.Dispose ();
		cmdprocess = null;
	}
}
