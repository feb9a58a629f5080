/*
 * Keeps four image-folder choices in step with the subfolders on disk under YOUR_RESOURCES beside
 * the data folder, and stores both the base paths and the chosen names through SaveGame. Awake
 * stores the four base paths. Start launches DropDown_First, which lists the subfolders of
 * Sequential, All, Same/Correct and Same/Others into four dropdowns, restores each saved choice
 * and then calls the four change handlers once. Each handler saves the chosen folder name and its
 * base path, then runs Awake and Load_Image on the Image_Create found in the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using SaveGameFree = BayatGames.SaveGameFree;
using static UnityEngine.Debug;
using File = System.IO.File;

public class DirectoryManager : MonoBehaviour
{
    [SerializeField] private TMP_Dropdown sec_dropdown;

    /// <summary>
    /// SaveGame key for the chosen Sequential subfolder name; the other three *_select constants do
    /// the same for their own dropdowns.
    /// </summary>
    private const string sec_dropdown_select = "sec_dropdown_select";
    /// <summary>
    /// Option texts in dropdown order, so the index in sec_dropdown.value maps straight back to a
    /// folder name here.
    /// </summary>
    private List<string> op_data_sec = new List<string>();
    
    [SerializeField] private TMP_Dropdown all_dropdown;

    private const string all_dropdown_select = "all_dropdown_select";
    private List<string> op_data_all = new List<string>();
    
    [SerializeField] private TMP_Dropdown same_c_dropdown;
    
    private const string same_c_dropdown_select = "same_c_dropdown_select";
    private List<string> op_data_same_c = new List<string>();
    
    [SerializeField] private TMP_Dropdown same_ic_dropdown;

    private const string same_ic_dropdown_select = "same_ic_dropdown_select";
    private List<string> op_data_same_ic = new List<string>();
    
    /// <summary>
    /// Saves the four base paths each time this component wakes, ahead of Start; the change
    /// handlers save the same values again.
    /// </summary>
    private void Awake()
    {
        #region PathSetting

        SaveGameFree.SaveGame.Save("All_path", Application.dataPath + "/../YOUR_RESOURCES/All/");
        SaveGameFree.SaveGame.Save("Correct_path", Application.dataPath + "/../YOUR_RESOURCES/Same/Correct/");
        SaveGameFree.SaveGame.Save("Incorrect_path", Application.dataPath + "/../YOUR_RESOURCES/Same/Others/");
        SaveGameFree.SaveGame.Save("The_Order_path", Application.dataPath + "/../YOUR_RESOURCES/Sequential/");
        
        #endregion
    }
    
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(DropDown_First());
    }
    
    // Update is called once per frame
    void Update()
    {
    }
    
    private IEnumerator DropDown_First()
    {
        // Lists only direct subfolders, in the order the file system returns them; no sort is
        // applied before they become options.
        var directry = new System.IO.DirectoryInfo(Application.dataPath + "/../YOUR_RESOURCES/Sequential");
        System.IO.DirectoryInfo[] dinfo = directry.GetDirectories();

        op_data_sec = new List<string>();

        foreach (var den in dinfo)
        {
            op_data_sec.Add(den.Name);
            Debug.Log(den.Name);
        }

        // Yields a frame between reading a folder and filling its dropdown; all four sections do
        // this, so filling is spread over four frames.
        yield return null;

        sec_dropdown.ClearOptions();
        sec_dropdown.AddOptions(op_data_sec);

        // Restores the saved name while it still exists as a subfolder. For example, with
        // subfolders A and Sample and a saved Sample, IndexOf gives 1. If the saved folder is
        // gone, the first option is chosen instead.
        if (op_data_sec.Contains(SaveGameFree.SaveGame.Load<string>(sec_dropdown_select, "数字")))
        {
            sec_dropdown.value = op_data_sec.IndexOf(SaveGameFree.SaveGame.Load<string>(sec_dropdown_select, "数字"));
        }
        else
        {
            sec_dropdown.value = 0;
        }
        
        //  all

        var directry_all = new System.IO.DirectoryInfo(Application.dataPath + "/../YOUR_RESOURCES/All");
        System.IO.DirectoryInfo[] dinfo_all = directry_all.GetDirectories();

        op_data_all = new List<string>();

        foreach (var den in dinfo_all)
        {
            op_data_all.Add(den.Name);
        }

        yield return null;

        all_dropdown.ClearOptions();
        all_dropdown.AddOptions(op_data_all);

        // Same restore rule for the All folder: use the saved name's index if it is present,
        // otherwise index 0; "Sample" is the default when nothing has been saved.
        if (op_data_all.Contains(SaveGameFree.SaveGame.Load<string>(all_dropdown_select, "Sample")))
        {
            all_dropdown.value = op_data_all.IndexOf(SaveGameFree.SaveGame.Load<string>(all_dropdown_select, "Sample"));
        }
        else
        {
            all_dropdown.value = 0;
        }
        
        // same _ correct
        
        var directry_same_c = new System.IO.DirectoryInfo(Application.dataPath + "/../YOUR_RESOURCES/Same/Correct");
        System.IO.DirectoryInfo[] dinfo_same_c = directry_same_c.GetDirectories();

        op_data_same_c = new List<string>();

        foreach (var den in dinfo_same_c)
        {
            op_data_same_c.Add(den.Name);
        }

        yield return null;

        same_c_dropdown.ClearOptions();
        same_c_dropdown.AddOptions(op_data_same_c);
        
        // Same restore rule for Same/Correct, with the same fallback to the first option.
        if (op_data_same_c.Contains(SaveGameFree.SaveGame.Load<string>(same_c_dropdown_select, "Sample")))
        {
            same_c_dropdown.value = op_data_same_c.IndexOf(SaveGameFree.SaveGame.Load<string>(same_c_dropdown_select, "Sample"));
        }
        else
        {
            same_c_dropdown.value = 0;
        }
        
        // same _ incorrect
        
        var directry_same_ic = new System.IO.DirectoryInfo(Application.dataPath + "/../YOUR_RESOURCES/Same/Others");
        System.IO.DirectoryInfo[] dinfo_same_ic = directry_same_ic.GetDirectories();

        op_data_same_ic = new List<string>();

        foreach (var den in dinfo_same_ic)
        {
            op_data_same_ic.Add(den.Name);
        }

        yield return null;

        same_ic_dropdown.ClearOptions();
        same_ic_dropdown.AddOptions(op_data_same_ic);
        
        // Same restore rule for Same/Others, with the same fallback to the first option.
        if (op_data_same_ic.Contains(SaveGameFree.SaveGame.Load<string>(same_ic_dropdown_select, "Sample")))
        {
            same_ic_dropdown.value = op_data_same_ic.IndexOf(SaveGameFree.SaveGame.Load<string>(same_ic_dropdown_select, "Sample"));
        }
        else
        {
            same_ic_dropdown.value = 0;
        }
        
        // onvalueChanged

        ChangeDropDown();
        // Calling every handler after filling saves each dropdown's restored or fallback choice,
        // and reloads images once per handler.
        ChangeDropDown_All();
        ChangeDropDown_Same_Correct();
        ChangeDropDown_Same_Incorrect();
    }

    /// <summary>
    /// Reads the selected name by indexing op_data_sec with the dropdown value, so the list must be
    /// non-empty and match the dropdown's options.
    /// </summary>
    public void ChangeDropDown()
    {
        Debug.Log("DropDown_Change" + op_data_sec[sec_dropdown.value]);
        
        // Overwrites the stored choice; this is how a fallback to index 0 becomes the new saved
        // value.
        SaveGameFree.SaveGame.Save(sec_dropdown_select, op_data_sec[sec_dropdown.value]);

        SaveGameFree.SaveGame.Save("The_Order_path", Application.dataPath + "/../YOUR_RESOURCES/Sequential/");

        // Runs Awake and then Load_Image on the Image_Create in the scene, only after the name and
        // path have been saved.
        FindObjectOfType<Image_Create>().Awake();
        FindObjectOfType<Image_Create>().Load_Image();
    
        // The logged path is the base path followed by the folder name, for example
        // .../YOUR_RESOURCES/Sequential/ plus A.
        Debug.Log("path :" + SaveGameFree.SaveGame.Load<string>("The_Order_path", Application.dataPath + "/../YOUR_RESOURCES/Sequential/") + SaveGameFree.SaveGame.Load<string>(sec_dropdown_select, "数字"));
    }
    
    /// <summary>
    /// Works the same way as ChangeDropDown, but for the All folder and the All_path key.
    /// </summary>
    public void ChangeDropDown_All()
    {
        Debug.Log("DropDown_Change" + op_data_all[all_dropdown.value]);
        
        SaveGameFree.SaveGame.Save(all_dropdown_select, op_data_all[all_dropdown.value]);

        SaveGameFree.SaveGame.Save("All_path", Application.dataPath + "/../YOUR_RESOURCES/All/");
        
        FindObjectOfType<Image_Create>().Awake();
        FindObjectOfType<Image_Create>().Load_Image();
        
        Debug.Log("path :" + SaveGameFree.SaveGame.Load<string>("All_path", Application.dataPath + "/../YOUR_RESOURCES/All/") + SaveGameFree.SaveGame.Load<string>(all_dropdown_select, "Sample"));
    }
    
    /// <summary>
    /// Works the same way as ChangeDropDown, but for Same/Correct and the Correct_path key.
    /// </summary>
    public void ChangeDropDown_Same_Correct()
    {
        Debug.Log("DropDown_Change" + op_data_same_c[same_c_dropdown.value]);
        
        SaveGameFree.SaveGame.Save(same_c_dropdown_select, op_data_same_c[same_c_dropdown.value]);

        SaveGameFree.SaveGame.Save("Correct_path",  Application.dataPath + "/../YOUR_RESOURCES/Same/Correct/");
        
        FindObjectOfType<Image_Create>().Awake();
        FindObjectOfType<Image_Create>().Load_Image();
        
        Debug.Log("path :" + SaveGameFree.SaveGame.Load<string>("Correct_path", Application.dataPath + "/../YOUR_RESOURCES/Same/Correct/") + SaveGameFree.SaveGame.Load<string>(same_c_dropdown_select, "Sample"));
    }
    
    /// <summary>
    /// Works the same way as ChangeDropDown, but for Same/Others, whose base path is stored under
    /// Incorrect_path.
    /// </summary>
    public void ChangeDropDown_Same_Incorrect()
    {
        Debug.Log("DropDown_Change" + op_data_same_ic[same_ic_dropdown.value]);
        
        SaveGameFree.SaveGame.Save(same_ic_dropdown_select, op_data_same_ic[same_ic_dropdown.value]);

        SaveGameFree.SaveGame.Save("Incorrect_path", Application.dataPath + "/../YOUR_RESOURCES/Same/Others/");
        
        FindObjectOfType<Image_Create>().Awake();
        FindObjectOfType<Image_Create>().Load_Image();
    
        Debug.Log("path :" + SaveGameFree.SaveGame.Load<string>("Incorrect_path", Application.dataPath + "/../YOUR_RESOURCES/Same/Others/") + SaveGameFree.SaveGame.Load<string>(same_ic_dropdown_select, "Sample"));
    }
}
