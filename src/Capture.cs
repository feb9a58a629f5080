/*
 * Keeps one capture object alive across scene loads and saves a PNG of the screen when C is
 * pressed or ScreenShot is called. Start keeps the first instance with DontDestroyOnLoad and
 * destroys any later copy, so only one object listens for the key. Each shot runs as a coroutine:
 * it creates the folder if needed, requests the capture, plays the shutter clip, then shows the
 * shutter panel for 0.2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class Capture : MonoBehaviour
{
    //シャッター音を取得
    [SerializeField]
    AudioClip Camera_Sound;
    //オーディオソース
    AudioSource SE_Audio;
    //自分自身のインスタンスを保存しておく用
    private static GameObject CaptureObject = null;
    //シャッターの演出用のパネル
    [SerializeField]
    Image shutter_Image;

    // Start is called before the first frame update
    void Start()
    {
        // CaptureObject is static, so it outlives scene loads; a copy placed in a reloaded scene
        // finds it already set and removes itself.
        if (CaptureObject == null)
        {
            CaptureObject = gameObject;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Destroy takes effect at the end of the frame, so the rest of Start still runs on the
            // copy.
            Destroy(gameObject);
        }
        //オーディオソースを取得
        SE_Audio = GetComponent<AudioSource>();

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            ScreenShot();
        }
    }
    public void ScreenShot()
    {
        //コルーチンを使用する。
        StartCoroutine(Shutter_Coroutine());
    }
    //コルーチン
    private IEnumerator Shutter_Coroutine()
    {
        //保存するパスを指定する。

        string filePath = Application.dataPath + "/../YOUR_RECORD/ScreenShot/";
        

        //ファイル名を指定する。
        string fileName = DateTime.Now.ToString("yyyyMMddHHmmss");

        //ファイルパスがなければ、指定のファイルパスを作成する。
        if (!Directory.Exists(filePath))
        {
            Directory.CreateDirectory(filePath);
        }

        //スクリーンショットを撮る関数。
        //保存先のパスを指定する
        UnityEngine.ScreenCapture.CaptureScreenshot(filePath + fileName + ".png");

        //シャッター音を鳴らす
        SE_Audio.PlayOneShot(Camera_Sound);

        //１フレーム停止
        yield return null;

        //シャッターの演出用のパネルを表示
        shutter_Image.enabled = true;

        //0.2秒間そのままで
        yield return new WaitForSeconds(0.2f);
        //シャッターの演出用のパネル非表示
        shutter_Image.enabled = false;

    }
}
