// The TitleScene as Unity's loader would build it: just the objects that the title scripts find by
// name or path, hold in their fields, get components of or are wired to; blank placeholder art.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using static SceneKit;

/// <summary>
/// Builds the title scene for each load. Build calls MakeAssets first, because the kept clips,
/// sprites and prefabs in the fields below are handed to components as the objects are made. The
/// order of creation matters where the comments say so, since the scripts' Start order follows it.
/// Set throws MissingFieldException when a name does not match a field, so every field name string
/// below must match the script's spelling exactly, including forms like "defalt_Button".
/// </summary>
static class TitleScene
{
    // Assets and prefabs are made once and kept, as a project's assets are.
    static bool assetsMade;
    /// <summary>
    /// Clips, sprites, textures and prefabs filled once by MakeAssets. Every later load hands the
    /// same instances to its new components.
    /// </summary>
    static AudioClip seClip;
    static AudioClip selectClip;
    static AudioClip cameraClip;
    static AudioClip defaultBgmClip;
    /// <summary>
    /// Four clips, in the same order as the four sceneBGMEntry names that Build gives Selected_BGM:
    /// Title, Mode 0, Mode 1, Mode 2.
    /// </summary>
    static AudioClip[] sceneBgmClips;
    static Sprite[] muteSprites;
    static Sprite colorSprite;
    static Texture2D cursorTexture;
    static TMP_FontAsset fontAsset;
    static Material lineMaterial;
    /// <summary>
    /// Prefabs made through Host.MakePrefab, one per process, so each load's checkers point at the
    /// same prefab objects.
    /// </summary>
    static GameObject exeAwakePrefab;
    static GameObject dontDestroyPrefab;
    static GameObject bgmEntryPrefab;

    public static void Build()
    {
        // Only the first call creates anything, so Build can run on every load without making
        // duplicate assets or prefabs.
        MakeAssets();

        GameObject mainCamera = Obj("Main Camera", null, typeof(Camera));
        // The tag lets Camera.main find this camera; the credit camera below has no tag.
        mainCamera.tag = "MainCamera";
        mainCamera.GetComponent<Camera>().orthographic = true;
        // The credit camera's animator only keeps the "Zoom" bool that Credit_Btn sets.
        GameObject creditCamera = Obj("Credit_Camera", null, typeof(Camera), typeof(Animator));
        creditCamera.GetComponent<Camera>().orthographic = true;
        // The credit camera starts inactive. Credit_Btn and Title_Manager get it in their
        // CreditCamera fields further down.
        creditCamera.SetActive(false);

        // Both sources come from Sound with playOnAwake off. "SE" goes only to Input_T._SE;
        // Select_SE goes to the licence, option, mute and credit scripts.
        AudioSource se = Sound("SE", null, seClip);
        AudioSource selectSE = Sound("Select_SE", null, selectClip);

        Obj("SettingRepository", null, typeof(SettingRepository));

        // DontDestroy_Checker looks for "DontDestroy_Object(Clone)" whatever it instantiates, so the
        // Exe_Awake checker wakes first and both prefabs are made on the first load only.
        Set(Obj("Exe_Awake_Checker", null, typeof(DontDestroy_Checker)).GetComponent<DontDestroy_Checker>(), "DontDestroy_Object", exeAwakePrefab);
        Set(Obj("DontDestroy_Checker", null, typeof(DontDestroy_Checker)).GetComponent<DontDestroy_Checker>(), "DontDestroy_Object", dontDestroyPrefab);

        // Licence prompt.
        GameObject licence = Obj("Licence_Canvas", null, typeof(Canvas), typeof(LicenceAcseptManager));
        LicenceAcseptManager licenceManager = licence.GetComponent<LicenceAcseptManager>();
        Set(licenceManager, "LicenceCanvas", licence.GetComponent<Canvas>());
        // Called with a null key, so the Y and N buttons get no text child and no Translation
        // component.
        Set(licenceManager, "Y_Btn", Btn("Y_Btn", licence, null));
        Set(licenceManager, "N_Btn", Btn("N_Btn", licence, null));
        Set(licenceManager, "selectSE", selectSE);

        // The title screen.
        GameObject canvas = Obj("Canvas", null, typeof(Canvas));
        Tmp("Title_txt", canvas, "TITLE");
        // Through DwellScript, each mode button gets an AudioSource, a 0..1 dwell slider and
        // selectClip as Select_Se. A click calls that script's MainScene method.
        Game_Mode_0 mode0 = ModeButton<Game_Mode_0>("Game_Mode_0", canvas, "MODE0");
        mode0.GetComponent<Button>().onClick.AddListener(mode0.MainScene);
        Game_Mode_1 mode1 = ModeButton<Game_Mode_1>("Game_Mode_1", canvas, "MODE1");
        mode1.GetComponent<Button>().onClick.AddListener(mode1.MainScene);
        Game_Mode_2 mode2 = ModeButton<Game_Mode_2>("Game_Mode_2", canvas, "MODE2");
        mode2.GetComponent<Button>().onClick.AddListener(mode2.MainScene);

        // One Option_Btn serves every screen switch, the back buttons of the other canvases too.
        Button optionButton = Dwell(Btn("Option_btn", canvas, "OPTION"));
        // The Option_Btn lives on the option button's object. The image select, quit and back
        // buttons are wired to this same instance, not to their own copies.
        Option_Btn optionBtn = optionButton.gameObject.AddComponent<Option_Btn>();
        optionButton.onClick.AddListener(optionBtn.Option_Canvas_Active);
        Dwell(Btn("Image_Select_btn", canvas, "IMAGE SELECT")).onClick.AddListener(optionBtn.Image_Select_Canvas_Active);
        Button creditButton = Dwell(Btn("Credit_btn", canvas, "CREDIT"));
        Credit_Btn creditBtn = creditButton.gameObject.AddComponent<Credit_Btn>();
        creditButton.onClick.AddListener(creditBtn.Credit_Available);
        Dwell(Btn("Quit_btn", canvas, "QUIT")).onClick.AddListener(optionBtn.ClickedQuitBtn);

        // The gaze-mouse button: Exe_awake finds it by tag and wires its click.
        GameObject gazeButton = Obj("EyeMoT_btn", canvas, typeof(Image), typeof(Button));
        gazeButton.tag = "exe_awake";
        // A plain Text with a fixed string; unlike Label, it gets no Translation_Text component.
        Obj("Flashing_Text", canvas, typeof(Text), typeof(Flashing_Text)).GetComponent<Text>().text = "X: gaze mouse";
        Tmp("Language_txt", canvas, "LANGUAGE");
        TMP_Dropdown languageDropdown = Dropdown("Language_Dropdown", canvas);
        GameObject explainImage = Obj("Explain_Image", canvas, typeof(Image));
        // Hidden at start; Input_T receives it as Explain_Image.
        explainImage.SetActive(false);

        // Options: made before Title_Manager so that the sliders' Slider_Managers have started when
        // Option_Manager's Start sets the slider values (their change calls them).
        GameObject optionCanvas = Obj("Option_Canvas", null, typeof(Canvas), typeof(KeyBoard_Manager));
        // Only the Canvas component is disabled, not the object. KeyBoard_Manager and the sliders'
        // Slider_Managers stay active and still run Start while the screen is invisible.
        optionCanvas.GetComponent<Canvas>().enabled = false;
        Button playerTab = Btn("Player_Tab", optionCanvas, null);
        // The key makes Label add a Translation_Text, so the tab's caption is translated.
        Label("Text", playerTab.gameObject, "PLAYER");
        Button gazeTraceTab = Btn("GazeTrace_Tab", optionCanvas, null);
        Label("Text", gazeTraceTab.gameObject, "GAZE TRACE");
        Dwell(Btn("Back_Btn", optionCanvas, null)).onClick.AddListener(optionBtn.Canvas_Active);

        GameObject playerPanel = Obj("Player_Panel", optionCanvas, typeof(Image));
        Label("Player_Label", playerPanel, "PLAYER");
        TMP_Dropdown playerDropdown = Dropdown("Player_Dropdown", playerPanel);

        Label("Stay_Label", playerPanel, "STAY TIME");
        // Not whole numbers, so the stay time moves continuously between 0.5 and 5.0.
        Slider staySlider = MakeSlider("Stay_Slider", playerPanel, 0.5f, 5.0f, false);
        Slider_Manager stayManager = staySlider.gameObject.AddComponent<Slider_Manager>();
        // The parameterless delegate drops the slider's float argument and calls the manager's own
        // update method on every change.
        staySlider.onValueChanged.AddListener(delegate { stayManager.Update_Stay_Slider(); });
        // A null key leaves the text unset and untranslated. Option_Manager gets this Text as
        // Stay_txt and writes it.
        Text stayText = Label("Stay_txt", playerPanel, null);
        // The lambda picks the method from the Option_Arrow_Btn that ArrowButton adds to this
        // button, because that component does not exist until then.
        ArrowButton("Stay_Left", playerPanel, arrow => arrow.Stay_LeftArrowBtn);
        ArrowButton("Stay_Right", playerPanel, arrow => arrow.Stay_RightArrowBtn);

        Label("Dwell_Label", playerPanel, "DWELL TIME");
        Slider dwellSlider = MakeSlider("Dwell_Slider", playerPanel, 0.5f, 3.0f, false);
        Slider_Manager dwellManager = dwellSlider.gameObject.AddComponent<Slider_Manager>();
        dwellSlider.onValueChanged.AddListener(delegate { dwellManager.Update_Dwell_Time_Slider(); });
        Text dwellText = Label("Dwell_txt", playerPanel, null);
        ArrowButton("Dwell_Left", playerPanel, arrow => arrow.Dwell_Time_LeftArrowBtn);
        ArrowButton("Dwell_Right", playerPanel, arrow => arrow.Dwell_Time_RightArrowBtn);

        // Hit tolerance 1..5: Enemy_Manager's hit box shrinks to nothing at 6.
        Label("HitTolerance_Label", playerPanel, "HIT TOLERANCE");
        // Whole numbers keep the tolerance integral, so the arrow buttons below can step it by
        // exactly 1.
        Slider hitSlider = MakeSlider("HitTolerance_Slider", playerPanel, 1, 5, true);
        Text hitText = Label("HitTolerance_txt", playerPanel, null);
        // These arrows get no Option_Arrow_Btn. Their clicks are wired to Option_Manager once it
        // exists.
        Button hitLeft = Btn("HitTolerance_Left", playerPanel, null);
        Button hitRight = Btn("HitTolerance_Right", playerPanel, null);

        Label("Target_Label", playerPanel, "TARGET");
        Button defaultButton = Btn("Default_Btn", playerPanel, "DEFAULT");
        // Option_Manager's Start takes the dialog's active buttons in child order (cancel, then OK),
        // so the dialog starts shown.
        GameObject defaultDialog = Obj("Default_Dialog", playerPanel, typeof(Image));
        // Cancel_Btn must stay the first child and OK_Btn the second, or Option_Manager's Start
        // takes them the wrong way round.
        Btn("Cancel_Btn", defaultDialog, null);
        Btn("OK_Btn", defaultDialog, null);
        Button resetButton = Btn("Reset_Btn", playerPanel, null);
        // Reset_Btn is added to the button's own object, and the click calls that instance's
        // Reset.
        Reset_Btn reset = resetButton.gameObject.AddComponent<Reset_Btn>();
        resetButton.onClick.AddListener(reset.Reset);

        GameObject tracePanel = Obj("GazeTrace_Panel", optionCanvas, typeof(Image));
        Label("GazeTrace_Label", tracePanel, "GAZE TRACE");
        // Whole numbers from 0 to 1, so this slider has exactly two positions.
        Slider enableSlider = MakeSlider("GazeTraceEnable_Slider", tracePanel, 0, 1, true);
        EnableSlider_Management enable = enableSlider.gameObject.AddComponent<EnableSlider_Management>();
        Set(enable, "enable_Slider", enableSlider);
        // The text sits inside the slider object and has no key, so EnableSlider_Management writes
        // it.
        Set(enable, "enable_Txt", Tmp("Enable_txt", enableSlider.gameObject, null));
        // EnableSlider_Management is given this setting member to read and write.
        Set(enable, "this_Setting", SettingRepository.GeneralSetting.GazeTraceEnable);
        enableSlider.onValueChanged.AddListener(delegate { enable.Slider_ValueChange(); });
        Slider traceTimeSlider = MakeSlider("GazeTraceTime_Slider", tracePanel, 1, 10, true);
        // Index 0 is the minus button and index 1 the plus button; the width pair below follows
        // the same order.
        Button[] traceTimeButtons = { Btn("GazeTraceTime_Minus", tracePanel, null), Btn("GazeTraceTime_Plus", tracePanel, null) };
        TextMeshProUGUI traceTimeText = Tmp("GazeTraceTime_txt", tracePanel, null);
        Slider traceWidthSlider = MakeSlider("GazeTraceWidth_Slider", tracePanel, 1, 20, true);
        Button[] traceWidthButtons = { Btn("GazeTraceWidth_Minus", tracePanel, null), Btn("GazeTraceWidth_Plus", tracePanel, null) };
        TextMeshProUGUI traceWidthText = Tmp("GazeTraceWidth_txt", tracePanel, null);
        TMP_Dropdown colorDropdown = Dropdown("GazeTraceColor_Dropdown", tracePanel);
        // The eight keys are handed over in this order for Translation_Dropdown to translate.
        Set(colorDropdown.gameObject.AddComponent<Translation_Dropdown>(), "Keys", new[] { "BLACK", "RED", "YELLOW", "MAGENTA", "GREEN", "CYAN", "BLUE", "WHITE" });

        // The manager of the title keys and of the options.
        GameObject titleManager = Obj("Title_Manager", null, typeof(Title_Manager), typeof(Option_Manager), typeof(AudioSource));
        // The Title_Manager object's own source plays the select clip and does not play on load.
        titleManager.GetComponent<AudioSource>().clip = selectClip;
        titleManager.GetComponent<AudioSource>().playOnAwake = false;
        Option_Manager om = titleManager.GetComponent<Option_Manager>();
        Set(om, "selectSE", selectSE);
        // These four are public fields, so they are assigned directly; the rest are private and go
        // through Set.
        om.Stay_txt = stayText;
        om.dwell_time_txt = dwellText;
        om.Stay_slider = staySlider;
        om.Dwell_slider = dwellSlider;
        Set(om, "collider_difficult_slider", hitSlider);
        Set(om, "collider_difficult_txt", hitText);
        Set(om, "dropdown", playerDropdown);
        // Tabs and panels are paired by index: the player tab with the player panel, the gaze
        // trace tab with the trace panel.
        Set(om, "OptionTab_Button", new[] { playerTab, gazeTraceTab });
        Set(om, "OptionTab_Panel", new[] { playerPanel, tracePanel });
        Set(om, "defalt_Button", defaultButton);
        Set(om, "defalt_dialog_Panel", defaultDialog);
        Set(om, "gazeTraceColor_Dropdown", colorDropdown);
        Set(om, "gazeTraceTime_Slider", traceTimeSlider);
        Set(om, "gazeTraceTime_Btn", traceTimeButtons);
        Set(om, "gazeTraceTime_Text", traceTimeText);
        Set(om, "gazeTraceWidth_Slider", traceWidthSlider);
        Set(om, "gazeTraceWidth_Btn", traceWidthButtons);
        Set(om, "gazeTraceWidth_Text", traceWidthText);
        Set(om, "gazeTraceEnable_Slider", enableSlider);
        Set(om, "spriteImage", colorSprite);
        // These listeners are added here because they need the Option_Manager instance, which did
        // not exist when the controls were made.
        playerDropdown.onValueChanged.AddListener(delegate { om.ChangePlayerName(); });
        hitSlider.onValueChanged.AddListener(delegate { om.Update_ColliderLength_Slider(); });
        // The buttons pass -1 and +1 to the same method that the slider's change handler feeds.
        hitLeft.onClick.AddListener(() => om.Update_ColliderLength_Button(-1));
        hitRight.onClick.AddListener(() => om.Update_ColliderLength_Button(1));

        // The target field starts after Option_Manager, which loads the text it shows.
        GameObject target = Obj("Target_InputField", playerPanel, typeof(Image), typeof(InputField), typeof(Input_Manager));
        Input_Manager input = target.GetComponent<Input_Manager>();
        // Input_String runs when editing ends, not on each keystroke.
        target.GetComponent<InputField>().onEndEdit.AddListener(delegate { input.Input_String(); });

        // Sound: the mute button and the music choice per scene.
        GameObject audioCanvas = Obj("AudioSetting_Canvas_20210618", null, typeof(Canvas), typeof(AudioSetting_Canvas));
        // Built like MainScene.MuteButton, but named Mute_Btn and given the kept muteSprites, with
        // Sound_On at 0 and Sound_Off at 1.
        GameObject mute = Obj("Mute_Btn", audioCanvas, typeof(Image), typeof(Button), typeof(BGM_SE_MuteManagement));
        BGM_SE_MuteManagement muteManagement = mute.GetComponent<BGM_SE_MuteManagement>();
        Set(muteManagement, "selectSE", selectSE);
        Set(muteManagement, "muteState_Button", mute.GetComponent<Button>());
        Set(muteManagement, "muteState_Sprite", muteSprites);
        // The empty parent under which Selected_BGM places its BGM_Entry copies.
        GameObject bgmList = Obj("BGM_List", audioCanvas);

        GameObject selectedBgm = Obj("Selected_BGM", null, typeof(Selected_BGM));
        Selected_BGM bgm = selectedBgm.GetComponent<Selected_BGM>();
        Set(bgm, "sceneBGMEntry", new[] { "Title", "Mode 0", "Mode 1", "Mode 2" });
        Set(bgm, "bgmDefaltClip", sceneBgmClips);
        Set(bgm, "bgmDropdownObj", bgmEntryPrefab);
        Set(bgm, "bgmDropdownObj_Parent", bgmList.transform);
        // The default source gets the kept default clip and the Sound defaults, with no loop set.
        Set(bgm, "defaltbgm_audiosource", Sound("Defalt_BGM", selectedBgm, defaultBgmClip));
        // No clip at start but set to loop; Selected_BGM gets it as titlebgm_audiosource.
        AudioSource titleBgm = Sound("Title_BGM", selectedBgm, null);
        titleBgm.loop = true;
        Set(bgm, "titlebgm_audiosource", titleBgm);

        // Picture folders. DirectoryManager stays active (its coroutine fills the dropdowns) while
        // Title_Manager hides the canvas.
        GameObject directory = Obj("DirectoryManager", null, typeof(DirectoryManager));
        DirectoryManager directoryManager = directory.GetComponent<DirectoryManager>();
        GameObject imageCanvas = Obj("Image_Select_Canvas", null, typeof(Canvas));
        GameObject caution = Obj("Caution_Panel", imageCanvas, typeof(Image));
        Label("CautionContent_txt", caution, null);
        TextMeshProUGUI imagePath = Tmp("ImagePath_tmp", imageCanvas, null);
        TMP_Dropdown allDropdown = Dropdown("All_Dropdown", imageCanvas);
        // Each dropdown calls its own DirectoryManager handler; the sequential one calls the plain
        // ChangeDropDown.
        allDropdown.onValueChanged.AddListener(delegate { directoryManager.ChangeDropDown_All(); });
        TMP_Dropdown correctDropdown = Dropdown("Same_Correct_Dropdown", imageCanvas);
        correctDropdown.onValueChanged.AddListener(delegate { directoryManager.ChangeDropDown_Same_Correct(); });
        TMP_Dropdown otherDropdown = Dropdown("Same_Incorrect_Dropdown", imageCanvas);
        otherDropdown.onValueChanged.AddListener(delegate { directoryManager.ChangeDropDown_Same_Incorrect(); });
        TMP_Dropdown sequentialDropdown = Dropdown("Sequential_Dropdown", imageCanvas);
        sequentialDropdown.onValueChanged.AddListener(delegate { directoryManager.ChangeDropDown(); });
        Set(directoryManager, "all_dropdown", allDropdown);
        Set(directoryManager, "same_c_dropdown", correctDropdown);
        Set(directoryManager, "same_ic_dropdown", otherDropdown);
        Set(directoryManager, "sec_dropdown", sequentialDropdown);

        GameObject dialog = Obj("Open_File_Dialog", imageCanvas, typeof(Open_File_Dialog_Btn));
        Open_File_Dialog_Btn fileDialog = dialog.GetComponent<Open_File_Dialog_Btn>();
        // One handler per picture group: all, same correct, same other and sequential.
        Btn("All_Btn", dialog, null).onClick.AddListener(fileDialog.Open_File_Btn_All);
        Btn("Correct_Btn", dialog, null).onClick.AddListener(fileDialog.Open_file_Btn_Same_correct);
        Btn("Other_Btn", dialog, null).onClick.AddListener(fileDialog.Open_file_Btn_Same_other);
        Btn("Sequential_Btn", dialog, null).onClick.AddListener(fileDialog.Open_file_Btn_Same_sequential);
        // Public fields, so they are assigned directly. Each name text has a matching path text
        // below.
        fileDialog.File_Name_Text_All = Label("All_Name_txt", dialog, null);
        fileDialog.File_Name_Text_Correct = Label("Correct_Name_txt", dialog, null);
        fileDialog.File_Name_Text_InCorrect = Label("Other_Name_txt", dialog, null);
        fileDialog.File_Name_Text_Sequential = Label("Sequential_Name_txt", dialog, null);
        fileDialog.Save_All = Label("All_Path_txt", dialog, null);
        fileDialog.Save_Correct = Label("Correct_Path_txt", dialog, null);
        fileDialog.Save_Other = Label("Other_Path_txt", dialog, null);
        fileDialog.Save_Sequential = Label("Sequential_Path_txt", dialog, null);
        // The image canvas's back button goes through the same Option_Btn.Canvas_Active as the
        // option canvas's back button.
        Dwell(Btn("Back_Btn", imageCanvas, null)).onClick.AddListener(optionBtn.Canvas_Active);

        // Credits, shown through the credit camera.
        GameObject creditCanvas = Obj("Credit_Canvas", null, typeof(Canvas));
        GameObject creditImage = Obj("Credit_Image", creditCanvas, typeof(Image));
        Button creditBack = Dwell(Btn("Back_Btn", creditCanvas, null));
        creditBack.onClick.AddListener(creditBtn.Back_Btn_Clicked);
        // Unlike the option canvas, this whole object is deactivated, so nothing under it runs
        // until Credit_Btn shows it.
        creditCanvas.SetActive(false);
        // Credit_Btn gets both cameras and both canvases so it can switch between the title view
        // and the credit view.
        creditBtn.Credit_Image = creditImage;
        creditBtn.Back_Btn = creditBack.gameObject;
        creditBtn.CreditCamera = creditCamera;
        creditBtn.MainCamera = mainCamera;
        creditBtn.MainCanvas = canvas;
        creditBtn.CreditCanvas = creditCanvas;
        creditBtn.Select_SE = selectSE;

        Title_Manager tm = titleManager.GetComponent<Title_Manager>();
        tm.CreditCanvas = creditCanvas;
        tm.MainCamera = mainCamera;
        tm.CreditCamera = creditCamera;
        tm.Canvas = canvas;
        Set(tm, "imagepath_tmp", imagePath);
        // Title_Manager reads the options through this Option_Manager, which shares its object.
        Set(tm, "_OM", om);

        Input_T inputT = Obj("Input_T", null, typeof(Input_T)).GetComponent<Input_T>();
        inputT.Canvas = canvas;
        inputT.Option_Canvas = optionCanvas;
        inputT.Image_Select_Canvas = imageCanvas;
        inputT._SE = se;
        inputT.Credit_Image = creditImage;
        // Input_T gets the credit back button's object, not its Button component.
        inputT.Btn = creditBack.gameObject;
        inputT.Explain_Image = explainImage;

        // The same kept 1x1 cursor texture that Exe_awake receives in MakeAssets.
        Obj("Cursor_Image", null, typeof(Cursor_Image)).GetComponent<Cursor_Image>().Cursor_image = cursorTexture;

        // Capture keeps itself across scenes, so its shutter panel is its own child.
        GameObject capture = Obj("Capture", null, typeof(Canvas), typeof(AudioSource), typeof(Capture));
        // The shutter sound plays only when Capture plays it, not on load.
        capture.GetComponent<AudioSource>().playOnAwake = false;
        Set(capture.GetComponent<Capture>(), "Camera_Sound", cameraClip);
        Image shutter = Obj("Shutter_Image", capture, typeof(Image)).GetComponent<Image>();
        // The shutter image starts disabled; Capture gets it as shutter_Image.
        shutter.enabled = false;
        Set(capture.GetComponent<Capture>(), "shutter_Image", shutter);

        GameObject line = Obj("GazeLinkLine_Create", null, typeof(LineRenderer), typeof(GazeLinkLine_Create));
        // The kept GazeLine material, shared by every load's line.
        line.GetComponent<LineRenderer>().material = lineMaterial;

        // Localize starts last, after Option_Manager has filled the colour dropdown it translates.
        Localize localize = Obj("Localize", null, typeof(Localize)).GetComponent<Localize>();
        // Localize gets the kept font asset and the language dropdown made next to the title.
        Set(localize, "font_Asset", fontAsset);
        Set(localize, "dropdown", languageDropdown);
    }

    static void MakeAssets()
    {
        if (assetsMade)
        {
            return;
        }
        // Set before anything is built, so any later call returns at the check above.
        assetsMade = true;
        seClip = BlankClip("SE");
        selectClip = BlankClip("Select_SE");
        cameraClip = BlankClip("Camera_Sound");
        defaultBgmClip = BlankClip("Defalt_BGM");
        sceneBgmClips = new[] { BlankClip("Title_BGM"), BlankClip("Mode0_BGM"), BlankClip("Mode1_BGM"), BlankClip("Mode2_BGM") };
        muteSprites = new[] { BlankSprite("Sound_On"), BlankSprite("Sound_Off") };
        colorSprite = BlankSprite("Color");
        // A blank 1x1 texture, named so it can be told apart.
        cursorTexture = new Texture2D(1, 1);
        cursorTexture.name = "Cursor";
        // TMP_FontAsset is a ScriptableObject, so it is made with CreateInstance, not with new.
        fontAsset = ScriptableObject.CreateInstance<TMP_FontAsset>();
        fontAsset.name = "Font";
        lineMaterial = BlankMaterial("GazeLine");

        GameObject exeAwake = Obj("Exe_Awake", null, typeof(Exe_awake));
        Set(exeAwake.GetComponent<Exe_awake>(), "cursorImage", cursorTexture);
        // The scene object becomes a prefab through Host.MakePrefab; the checker made in Build
        // instantiates it.
        exeAwakePrefab = Prefab(exeAwake);

        // Instantiating this prefab gives an object named "DontDestroy_Object(Clone)", the name
        // that the checkers look for.
        dontDestroyPrefab = Prefab(Obj("DontDestroy_Object", null, typeof(DontDestroyObject), typeof(Image_Create)));

        // Selected_BGM names the entry by its first TMP text and fills its dropdown.
        GameObject entry = Obj("BGM_Entry");
        // The TMP label comes first, so it is the first TMP text that Selected_BGM finds in each
        // entry.
        Tmp("Label", entry, null);
        Dropdown("Dropdown", entry);
        bgmEntryPrefab = Prefab(entry);
    }

    // A UI text; with a key it is translated.
    static Text Label(string name, GameObject parent, string key)
    {
        GameObject go = Obj(name, parent, typeof(Text));
        // Without a key, neither the text nor a Translation_Text is set, so the owning script
        // fills the text itself.
        if (key != null)
        {
            go.GetComponent<Text>().text = key;
            Set(go.AddComponent<Translation_Text>(), "key", key);
        }
        return go.GetComponent<Text>();
    }

    static TextMeshProUGUI Tmp(string name, GameObject parent, string key)
    {
        GameObject go = Obj(name, parent, typeof(TextMeshProUGUI));
        if (key != null)
        {
            go.GetComponent<TextMeshProUGUI>().text = key;
            // TMP texts use the Translation component; UI Text uses Translation_Text in Label.
            Set(go.AddComponent<Translation>(), "key", key);
        }
        return go.GetComponent<TextMeshProUGUI>();
    }

    // A button; with a key it has a translated label.
    static Button Btn(string name, GameObject parent, string key)
    {
        GameObject go = Obj(name, parent, typeof(Image), typeof(Button));
        if (key != null)
        {
            // The label child is always named "Text" and is a TMP text, even though the option
            // tabs use a UI Text of the same name.
            Tmp("Text", go, key);
        }
        return go.GetComponent<Button>();
    }

    // A dropdown with its caption text and image and its item text, as TextMesh Pro makes one.
    static TMP_Dropdown Dropdown(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent, typeof(Image), typeof(TMP_Dropdown));
        TMP_Dropdown dropdown = go.GetComponent<TMP_Dropdown>();
        // Caption text and image, plus the item text inside the template, are the parts
        // TMP_Dropdown uses to show the current choice and to build its list.
        dropdown.captionText = Obj("Label", go, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        dropdown.captionImage = Obj("Image", go, typeof(Image)).GetComponent<Image>();
        GameObject template = Obj("Template", go);
        dropdown.itemText = Obj("Item Label", template, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        // The template stays inactive; only the list that the dropdown builds from it is shown.
        template.SetActive(false);
        return dropdown;
    }

    // A button pressed by a 2-second dwell: DwellButton fills its slider and sets the maximum.
    static Button Dwell(Button button)
    {
        // Only the slider is set here; DwellButton fills it and sets its maximum itself.
        Set(button.gameObject.AddComponent<DwellButton>(), "slider", MakeSlider("Slider", button.gameObject, 0, 1, false));
        return button;
    }

    // A mode button: dwell gauge, sound and a click that starts the mode.
    static T ModeButton<T>(string name, GameObject parent, string key) where T : MonoBehaviour
    {
        // Mode buttons always use the kept selectClip, so every load plays the same clip.
        return DwellScript<T>(Btn(name, parent, key).gameObject, selectClip);
    }

    // An arrow button with its own Option_Arrow_Btn, clicked to the given method.
    static void ArrowButton(string name, GameObject parent, Func<Option_Arrow_Btn, UnityAction> method)
    {
        Button button = Btn(name, parent, null);
        Option_Arrow_Btn arrow = button.gameObject.AddComponent<Option_Arrow_Btn>();
        // The method picked from the new component is the click's only listener.
        button.onClick.AddListener(method(arrow));
    }
}
