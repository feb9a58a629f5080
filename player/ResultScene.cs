// ResultScene built in code as Unity's loader would build it from the scene file: the score texts,
// the comment, the title/restart/exit dwell buttons, the music and the mute button.
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

static class ResultScene
{
    public static void Build()
    {
        AudioSource bgm = Sound("BGM", null, BlankClip("Result_BGM"));
        bgm.loop = true;
        bgm.playOnAwake = true;

        AudioSource selectSE = Sound("Select_SE", null, BlankClip("Select_SE"));

        // The labels (shown by mode) hold their counts. Created before Result_Manager, so the
        // comment's Text_Update starts before Result_Manager hides it.
        GameObject canvas = Obj("Canvas", null, typeof(Canvas));
        GameObject hitCount = Count("Hit_txt", "Hit_Count_txt", canvas);
        GameObject timeCount = Count("Time_txt", "Time_Count_txt", canvas);
        GameObject missCount = Count("Miss_txt", "Miss_Count_txt", canvas);
        GameObject bestScoreCount = Count("Best_Score_txt", "Best_Score_Count_txt", canvas);
        GameObject bestTimeCount = Count("Best_Time_txt", "Best_Time_Count_txt", canvas);
        GameObject comment = Obj("Comment_txt", canvas, typeof(Text), typeof(Text_Update));
        comment.GetComponent<Text>().text = "";

        AudioClip select = BlankClip("Select_Se");
        Title_btn title = DwellButton<Title_btn>("Title_btn", canvas, select);
        title.GetComponent<Button>().onClick.AddListener(title.TitleScene);
        Restart_btn restart = DwellButton<Restart_btn>("Restart_btn", canvas, select);
        restart.GetComponent<Button>().onClick.AddListener(restart.MainScene);
        Exit_btn exit = DwellButton<Exit_btn>("Exit_btn", canvas, select);
        exit.GetComponent<Button>().onClick.AddListener(exit.Exit);

        MainScene.MuteButton(canvas, selectSE);

        Result_Manager result = Obj("Result_Manager", null, typeof(AudioSource), typeof(Result_Manager)).GetComponent<Result_Manager>();
        Set(result, "Hit_Count_txt", hitCount);
        Set(result, "Time_Count_txt", timeCount);
        Set(result, "Miss_Count_txt", missCount);
        Set(result, "Best_Score_Count_txt", bestScoreCount);
        Set(result, "Best_Time_Count_txt", bestTimeCount);
        Set(result, "Comment_txt", comment);
        Set(result, "text_Update", comment.GetComponent<Text_Update>());
        Set(result, "SE", BlankClip("Result_SE"));
        Set(result, "congratulation_SE", BlankClip("Congratulation_SE"));
        Set(result, "decition_SE", BlankClip("Decision_SE"));
    }

    // A label object under the canvas with its count text as a child; returns the count.
    static GameObject Count(string label, string count, GameObject canvas)
    {
        return Obj(count, Obj(label, canvas), typeof(Text));
    }

    // A dwell button: a Button for clicks and its own dwell script (T).
    static T DwellButton<T>(string name, GameObject canvas, AudioClip select) where T : MonoBehaviour
    {
        return DwellScript<T>(Obj(name, canvas, typeof(Image), typeof(Button)), select);
    }
}
