using UnityEngine;
using BayatGames.SaveGameFree;

/// <summary>
/// Mute state of all sound: num_static 0 = sound on, 1 = muted. MixerChange flips it, saves it and
/// applies it through AudioListener.volume; Start loads and applies the saved state.
/// </summary>
public class AudioSetting_Canvas : MonoBehaviour
{
    private const string MUTE_KEY = "AudioMute";

    //0:音あり 1:ミュート (BGM_SE_MuteManagementのスプライト番号にもなる)
    public static int num_static = 0;

    void Start()
    {
        // Anything other than 1 counts as sound on, so the sprite index stays 0 or 1.
        num_static = SaveGame.Load<int>(MUTE_KEY, 0) == 1 ? 1 : 0;
        Apply();
    }

    //ミュートの切り替え
    public static void MixerChange()
    {
        num_static = num_static == 0 ? 1 : 0;
        SaveGame.Save<int>(MUTE_KEY, num_static);
        Apply();
    }

    private static void Apply()
    {
        AudioListener.volume = num_static == 1 ? 0f : 1f;
    }
}
