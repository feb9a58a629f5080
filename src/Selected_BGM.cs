/*
 * Lets the player pick background music for each scene entry, from the default clip plus MP3 files
 * placed in YOUR_RESOURCES/BGM. The first Awake ever run converts those MP3s to WAV, deletes the
 * MP3s, loads every WAV as a clip into static lists, then builds one dropdown row per
 * sceneBGMEntry name. Later Awakes reuse the static lists and only build rows. Each row restores
 * its saved choice, and each change saves and previews it. SetAudioClip is the shared lookup from
 * an entry index to its clip.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System;
using NAudio.Wave;
using UnityEngine.Events;
using TMPro;
using BayatGames.SaveGameFree;
using static UnityEngine.Object;
using static BGM_SE_MuteManagement;
using static UnityEngine.UI.Image;
using Random = UnityEngine.Random;

public class Selected_BGM : MonoBehaviour
{
    private const string bgm_name_data = "bgm_name_data";
    
    [SerializeField] private string[] sceneBGMEntry;
    [SerializeField] private AudioClip[] bgmDefaltClip;
    
    [SerializeField] private GameObject bgmDropdownObj;
    [SerializeField] private Transform bgmDropdownObj_Parent;
    
    [SerializeField] private AudioSource defaltbgm_audiosource;

    private const string BGM_PATH = @"\..\YOUR_RESOURCES\BGM\";

    /// <summary>
    /// Parallel lists: index 0 is "Defalt_BGM" with the default source's clip, and index n is the
    /// n-th loaded WAV, so a dropdown value indexes both lists.
    /// </summary>
    private static List<string> bgmname_list;
    private static List<AudioClip> bgm_clip_list;

    private List<GameObject> bgmDropdownObj_List;
    
    /// <summary>
    /// One selected dropdown value per scene entry, in the order rows are created; SetAudioClip
    /// reads it by entry index.
    /// </summary>
    private static List<int> bgmDropdownValue_List;
    private static List<AudioClip> bgmDefaltClip_List;
    /// <summary>
    /// Static, so it stays true across scene loads and the files are converted and loaded only
    /// once.
    /// </summary>
    private static bool OnlyAwakeLoadBGM;

    [SerializeField] private AudioSource titlebgm_audiosource;

    [SerializeField] private Image audio_image;
    [SerializeField] private Sprite[] audio_sprite;
    
    private void Awake()
    {
        bgmDropdownObj_List = new List<GameObject>();

        if (OnlyAwakeLoadBGM == false)
        {
            bgmname_list = new List<string>();
            bgm_clip_list = new List<AudioClip>();
            bgmDropdownValue_List = new List<int>();
            bgmDefaltClip_List = new List<AudioClip>(bgmDefaltClip);
            
            bgmname_list.Add("Defalt_BGM");
            bgm_clip_list.Add(defaltbgm_audiosource.clip);
            
            StartCoroutine(GetBGM());
            OnlyAwakeLoadBGM = true;
        }
        else
        {
            StartCoroutine(CreateBGMEntry());
        }
    }

    private IEnumerator Convert_mp3_to_wav(string name)
    {
        // Resamples to 44100 Hz, 16-bit, mono and writes a WAV with the same base name next to the
        // MP3.
        var outFormat = new WaveFormat(44100, 16, 1);
        var mp3 = new Mp3FileReader(Application.dataPath + BGM_PATH + name + ".mp3");
        using (var resampler = new WaveFormatConversionStream(outFormat, mp3))
        {
            WaveFileWriter.CreateWaveFile(Application.dataPath + BGM_PATH + name + ".wav", resampler);
        }

        yield return null;
    }

    private IEnumerator GetBGM()
    {
        DirectoryInfo di = new DirectoryInfo(Application.dataPath + BGM_PATH);

        List<FileInfo> fileinfo = new List<FileInfo>();
        fileinfo.AddRange(di.GetFiles("*.mp3"));

        foreach (FileInfo info in fileinfo)
        {
            yield return StartCoroutine(Convert_mp3_to_wav(Path.GetFileNameWithoutExtension(info.Name)));
        }

        // The MP3s are deleted only after every conversion has finished; the read-only flag is
        // cleared first because Delete fails on read-only files.
        foreach (FileInfo info in fileinfo)
        {
            if ((info.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                info.Attributes = FileAttributes.Normal;
            }
            info.Delete();
        }

        List<FileInfo> fileinfo_wav = new List<FileInfo>();
        // Sorting by name sets the dropdown order from file names, so a.wav comes before b.wav.
        fileinfo_wav.AddRange(di.GetFiles("*.wav"));
        //// ファイルを名前順にする、.Length だと容量順になる
        fileinfo_wav.Sort((x, y) => x.Name.CompareTo(y.Name));

        foreach (FileInfo info in fileinfo_wav)
        {
            string path = "File://" + info;
            WWW wwwFile = new WWW(path);

            yield return wwwFile;

            bgm_clip_list.Add(wwwFile.GetAudioClip(true, true));
            
            // The option name is the file name without extension and with commas removed, so
            // "Song, Live.wav" becomes "Song Live".
            bgmname_list.Add(System.IO.Path.GetFileNameWithoutExtension(path).Replace(",", ""));
        }

        StartCoroutine(CreateBGMEntry());
    }

    private IEnumerator CreateBGMEntry()
    {
        // Copy used inside each listener to turn the entry name back into its index.
        List<string> num_list = sceneBGMEntry.ToList();
        
        foreach (var name in sceneBGMEntry)
        {
            var bgmObject = Instantiate(bgmDropdownObj);
            bgmObject.transform.SetParent(bgmDropdownObj_Parent, false);
            bgmObject.GetComponentInChildren<TextMeshProUGUI>().text = " " + name;

            var drp = bgmObject.GetComponentInChildren<TMP_Dropdown>();
            drp.ClearOptions();
            drp.AddOptions(bgmname_list);
            
            yield return null;
            
            // The saved choice is matched by name, not index, so it survives when WAV files are
            // added or removed. A name that is no longer present falls back to Defalt_BGM, and
            // that fallback is saved.
            var name_bgm = SaveGame.Load<string>(bgm_name_data + name,"Defalt_BGM");

            if (bgmname_list.Contains(name_bgm))
            {
                drp.value = bgmname_list.IndexOf(name_bgm);
            }
            else
            {
                drp.value = 0;
                SaveGame.Save<string>(bgm_name_data + name, "Defalt_BGM");
            }

            drp.onValueChanged.AddListener(delegate(int a)
            {
                // Saves the caption text, which is the selected option's name from bgmname_list;
                // this matches how the choice is restored.
                SaveGame.Save<string>(bgm_name_data + name, drp.captionText.text);
                
                Debug.Log("bgm_name_data-> " + drp.captionText.text + ":" + num_list.IndexOf(name));

                StartCoroutine(TestBGM_Play(num_list.IndexOf(name), drp.value));
            });

            bgmDropdownValue_List.Add(drp.value);
            
            yield return null;
        }
        
        yield return null;
        
        // Once all rows are built, the preview stops and the title source restarts with entry 0's
        // clip.
        TestBGM_Stop();
    }

    private IEnumerator TestBGM_Play(int i, int drp_value)
    {
        // Stores the new selection first, so that SetAudioClip and later lookups see it.
        bgmDropdownValue_List[i] = drp_value;

        if (titlebgm_audiosource != null)
        {
            titlebgm_audiosource.Stop();
        }
        
        if (defaltbgm_audiosource.isPlaying == true)
        {
            defaltbgm_audiosource.Stop();
        }
        
        yield return null;

        // Value 0 means the entry's own default from bgmDefaltClip, not bgm_clip_list[0], which
        // holds the default source's clip.
        if (drp_value == 0)
        {
            defaltbgm_audiosource.clip = SetAudioClip(i);
        }
        else
        {
            defaltbgm_audiosource.clip = bgm_clip_list[drp_value];
        }
        
        defaltbgm_audiosource.Play();
    }

    public void TestBGM_Stop()
    {
        defaltbgm_audiosource.Stop();
        
        var clip = SetAudioClip(0);
        
        if (titlebgm_audiosource != null)
        {
            titlebgm_audiosource.Stop();
            titlebgm_audiosource.clip = clip;
            titlebgm_audiosource.Play();
        }
    }

    /// <summary>
    /// For example, if entry 2 has dropdown value 3, this returns bgm_clip_list[3], the third WAV
    /// in name order; with value 0 it returns bgmDefaltClip[2].
    /// </summary>
    public static AudioClip SetAudioClip(int scene_num)
    {
        Debug.Log("scene_num:" + scene_num);
        
        if (bgmDropdownValue_List[scene_num] == 0)
        {
            return bgmDefaltClip_List[scene_num];
        }
        else
        {
            return bgm_clip_list[bgmDropdownValue_List[scene_num]];
        }
        
    }
}
