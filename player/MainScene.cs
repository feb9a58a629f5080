// MainScene built in code as Unity's loader would build it from the scene file: the camera, the
// managers, the hammer, fifteen panels in a 5 x 3 grid and the UI that the scripts reach.
// Geometry (the camera looks along +z): panels rest at z 0 and rise to z -1.6 (Enemy_Move); a
// board at z -0.8 hides resting panels from the mouse ray; the hammer follows the mouse at z -4
// (Hammer_Move) and its swing carries the head 1.8 forward, into the deep EnhanceObject box of a
// raised panel only (not into the panel's own thin box, so one hit makes one OnCollisionEnter).
using UnityEngine;
using UnityEngine.UI;
using Facepunch;
using static SceneKit;

static class MainScene
{
    const float BoardZ = -0.8f;      // between resting (0) and raised (-1.6) panels
    const float Reach = 1.8f;        // the head's swing forward: -4 + 1.8 = -2.2
    const float SwingTime = 0.5f;

    public static void Build()
    {
        // Layer 10 (hit panel) and 11 (spent hammer) collide with nothing.
        for (int i = 0; i < 32; i++)
        {
            Physics.IgnoreLayerCollision(10, i, true);
            Physics.IgnoreLayerCollision(11, i, true);
        }

        GameObject cam = Obj("Main Camera", null, typeof(Camera), typeof(Camera_Control), typeof(Highlight));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0f, 0f, -10f);
        Camera camera = cam.GetComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 5f;

        AudioSource selectSE = Sound("Select_SE", null, BlankClip("Select_SE"));

        GameObject bgm = Obj("BGM", null, typeof(AudioSource), typeof(SetBGM));
        bgm.GetComponent<AudioSource>().loop = true;

        // Created before the target images so its Start hides them before theirs runs (mode 0, 2).
        GameObject animationManager = Obj("Animation_Manager", null, typeof(Animation_Controller));

        // Texts: hit count, countdown, finish.
        GameObject textCanvas = Obj("Text_Canvas", null, typeof(Canvas));
        GameObject hitTxt = Label("Hit_txt", textCanvas, "0");
        Obj("Hit_BackGround", textCanvas, typeof(Image));
        GameObject countDownTxt = Label("Count_Down_txt", textCanvas, "");
        GameObject finishTxt = Label("Finish_txt", textCanvas, "");

        GameObject canvas = Obj("Canvas", null, typeof(Canvas));
        Slider timeSlider = MakeSlider("Time_Slider", canvas, 0f, 60f, false);
        timeSlider.value = 60f;
        Image damageImage = Obj("Damage_Image", canvas, typeof(Image)).GetComponent<Image>();
        damageImage.color = new Color(1f, 1f, 1f, 0f);

        // The correct pictures of mode 1, faded in by the "Start" trigger.
        GameObject targetImage = Obj("Target_Image", canvas, typeof(Animator), typeof(Target_Image));
        for (int i = 0; i < 4; i++)
        {
            GameObject mask = Obj("Mask_" + i, targetImage, typeof(Image), typeof(Mask));
            Obj("Target_" + i, mask, typeof(RectTransform), typeof(Image)).GetComponent<RectTransform>().sizeDelta = new Vector2(100f, 100f);
        }
        Set(animationManager.GetComponent<Animation_Controller>(), "Target_Image", targetImage);

        // Gaze-mouse icon and mute button.
        GameObject eyeCon = Obj("EyeCon_btn", canvas, typeof(Image), typeof(Button), typeof(EyeCon_Controll));
        eyeCon.GetComponent<Button>().onClick.AddListener(eyeCon.GetComponent<EyeCon_Controll>().Clicked);
        MuteButton(canvas, selectSE);

        // The fade to the result; Fade_Controller hides it in Start, Game_Manager shows it.
        GameObject fade = Obj("Fade_Canvas", null, typeof(Canvas), typeof(Image), typeof(Fade_Controller));
        fade.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
        Set(fade.GetComponent<Fade_Controller>(), "BGM", bgm.GetComponent<AudioSource>());

        // Gaze record: heat map and path images, and the canvas shown until the right arrow key.
        GameObject gazeView = Obj("GazeView", null, typeof(GazeView));
        GameObject hmCanvas = Obj("HeatMap_Canvas", gazeView, typeof(RectTransform), typeof(Canvas), typeof(Image));
        GameObject lineCanvas = Obj("Line_Canvas", gazeView, typeof(RectTransform), typeof(Canvas), typeof(Image));
        GameObject uiCanvas = Obj("UI_Canvas", gazeView, typeof(Canvas));
        hmCanvas.SetActive(false);
        lineCanvas.SetActive(false);
        uiCanvas.SetActive(false);
        Set(gazeView.GetComponent<GazeView>(), "hm_canvas", hmCanvas);
        Set(gazeView.GetComponent<GazeView>(), "line_canvas", lineCanvas);
        Set(gazeView.GetComponent<GazeView>(), "ui_canvas", uiCanvas);

        Obj("GazeLinkLine", null, typeof(LineRenderer), typeof(GazeLinkLine_Create));

        // F1: the shortcut help, hidden at start.
        GameObject shortcut = Obj("Shortcut_Canvas", null, typeof(Canvas), typeof(Explain_ShortCutKey));
        shortcut.GetComponent<Canvas>().enabled = false;
        Set(shortcut.GetComponent<Explain_ShortCutKey>(), "Shortcut_Canvas", shortcut.GetComponent<Canvas>());
        Set(shortcut.GetComponent<Explain_ShortCutKey>(), "SE", selectSE);

        GameObject manager = Obj("Game_Manager", null, typeof(AudioSource), typeof(Game_Manager), typeof(Score_Manager), typeof(Text_Manager), typeof(Damage_Manager));
        Game_Manager game = manager.GetComponent<Game_Manager>();
        Set(game, "Points_txt", hitTxt);
        Set(game, "Finish_txt", finishTxt);
        Set(game, "Fade_Canvas", fade);
        Set(game, "Count_Down_txt", countDownTxt);
        Set(game, "TimeSlider", timeSlider);
        Set(game, "decition_SE", BlankClip("Decision_SE"));
        AudioClip hitSE = BlankClip("Hit_SE");
        Set(game, "Hit_SE", hitSE);
        Set(game, "Finish_SE", BlankClip("Finish_SE"));
        Set(game, "Count_down", BlankClip("Count_down"));
        Set(game, "GV", gazeView.GetComponent<GazeView>());
        Score_Manager score = manager.GetComponent<Score_Manager>();
        Set(score, "Points_txt", hitTxt);
        Set(score, "Correct_SE", BlankClip("Correct_SE"));
        Set(score, "InCorrect_SE", BlankClip("InCorrect_SE"));
        Set(score, "Hit_SE", hitSE);
        Text_Manager texts = manager.GetComponent<Text_Manager>();
        Set(texts, "Point_txt", Prefab(Obj("Point_txt", null, typeof(Text), typeof(Point_txt_Update))));
        Set(texts, "Effect_txt", Prefab(Obj("Effect_txt", null, typeof(Text))));
        Set(manager.GetComponent<Damage_Manager>(), "Damage_Image", damageImage);

        // The hammer: created before the panels, so it reads the swing state before they do.
        GameObject hammer = Obj("Hammer", null, typeof(Rigidbody), typeof(Hammer_Move));
        hammer.transform.position = new Vector3(0f, 0f, -4f);
        Kinematic(hammer);
        GameObject swing = Obj("For_Animation", hammer, typeof(Animator));
        // The head has its own kinematic body, so a panel's Collision.gameObject is the head: the
        // tag it checks and the layer 11 it sets (spent hammer) are the head's.
        GameObject iron = Obj("Iron", swing, typeof(Rigidbody), typeof(BoxCollider));
        iron.tag = "Hammer";
        iron.layer = 2;
        Kinematic(iron);
        iron.GetComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.5f);
        Set(hammer.GetComponent<Hammer_Move>(), "Iron", iron);
        Animator animator = swing.GetComponent<Animator>();
        animator.AddState("Wait", t => swing.transform.localPosition = Vector3.zero);
        animator.AddState("Swing", t => swing.transform.localPosition = new Vector3(0f, 0f, Reach * Mathf.Sin(Mathf.PI * Mathf.Clamp01(t / SwingTime))));
        animator.SetDefaultState("Wait");
        animator.AddTrigger("Wait", "Swing", "Swing");
        animator.AddExit("Swing", SwingTime, "Wait");

        // Effects: the scene's Hit_Effect gives the rotation, the prefabs are spawned on hits.
        Obj("Hit_Effect");
        GameObject hitEffect = Prefab(Obj("Hit_Effect", null, typeof(Particle)));
        GameObject failEffect = Prefab(Obj("Fail_Effect", null, typeof(Particle)));
        GameObject textParticle = Prefab(Obj("Text_Particle", null, typeof(Particle)));

        GameObject board = Obj("Board", null, typeof(BoxCollider));
        board.transform.position = new Vector3(0f, 0f, BoardZ);
        board.GetComponent<BoxCollider>().size = new Vector3(20f, 12f, 0.1f);

        Material panelMaterial = BlankMaterial("Panel");
        Material defaultMaterial = BlankMaterial("Default");
        Material evilMaterial = BlankMaterial("Evil");
        for (int i = 0; i < 15; i++)
        {
            GameObject panel = Panel((i + 1).ToString(), new Vector3(-6f + 3f * (i % 5), 2.5f - 2.5f * (i / 5), 0f), panelMaterial);
            Enemy_Manager enemyManager = panel.GetComponent<Enemy_Manager>();
            Set(enemyManager, "Default_Material", defaultMaterial);
            Set(enemyManager, "Evil_Material", evilMaterial);
            Enemy_Move enemyMove = panel.GetComponent<Enemy_Move>();
            Set(enemyMove, "Hit_Effect", hitEffect);
            Set(enemyMove, "Fail_Effect", failEffect);
            Set(enemyMove, "Text_Particle", textParticle);
            Set(enemyMove, "_Material", panelMaterial);
        }
    }

    // A panel: its own collider first, then the larger one on EnhanceObject (Enemy_Manager takes
    // them in that order and sizes them by the hit tolerance); gauge, frame, timer text, the
    // collider debug box and the masked picture.
    static GameObject Panel(string name, Vector3 position, Material material)
    {
        GameObject panel = Obj(name, null, typeof(MeshRenderer), typeof(Rigidbody), typeof(BoxCollider), typeof(Enemy_Manager), typeof(Enemy_Move));
        panel.transform.position = position;
        panel.tag = "Enemy";
        panel.layer = 8;
        panel.GetComponent<Renderer>().material = material;
        Kinematic(panel);
        panel.GetComponent<BoxCollider>().size = new Vector3(2.1f, 1.75f, 0.2f);
        Obj("EnhanceObject", panel, typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(2.4f, 2.05f, 1f);

        GameObject frame = Obj("Frame_Canvas", panel, typeof(Canvas));
        Obj("Gage", frame, typeof(Image)).GetComponent<Image>().fillAmount = 0f;
        Obj("Target_Frame", frame, typeof(MeshRenderer));
        Label("Text", frame, "");
        Obj("Cube_", panel);
        GameObject mask = Obj("Mask", Obj("Image_Canvas", panel, typeof(Canvas)), typeof(Image), typeof(Mask));
        Obj("Image", mask, typeof(RectTransform), typeof(Image)).GetComponent<RectTransform>().sizeDelta = new Vector2(100f, 100f);
        return panel;
    }

    static void Kinematic(GameObject go)
    {
        Rigidbody body = go.GetComponent<Rigidbody>();
        body.isKinematic = true;
        body.useGravity = false;
    }

    static GameObject Label(string name, GameObject parent, string text)
    {
        GameObject go = Obj(name, parent, typeof(Text));
        go.GetComponent<Text>().text = text;
        return go;
    }

    // The mute button (B or click), with its on/off sprites; the result scene has one too.
    public static void MuteButton(GameObject canvas, AudioSource selectSE)
    {
        GameObject mute = Obj("Mute_btn", canvas, typeof(Image), typeof(Button), typeof(BGM_SE_MuteManagement));
        BGM_SE_MuteManagement management = mute.GetComponent<BGM_SE_MuteManagement>();
        Set(management, "selectSE", selectSE);
        Set(management, "muteState_Button", mute.GetComponent<Button>());
        Set(management, "muteState_Sprite", new Sprite[] { BlankSprite("Sound_On"), BlankSprite("Sound_Off") });
    }
}
