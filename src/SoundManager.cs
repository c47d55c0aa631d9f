/*
 * Keeps a static on/off sound flag in PlayerPrefs under the same key SoundController reads,
 * defaulting to on; ToggleSound flips it without touching playing audio.
 */
using UnityEngine;

public partial class SoundManager : MonoBehaviour
{
    public static string SOUND_EFFECT_TOGGLE = "sound_effect_toogle";

    public static bool IsSoundOn()
    {
        int onOff = PlayerPrefs.GetInt(SOUND_EFFECT_TOGGLE, 1);
        return (1 == onOff);
    }

    public static void ToggleSound()
    {
        if (IsSoundOn()) {
            PlayerPrefs.SetInt(SOUND_EFFECT_TOGGLE, 0);
        } else {
            PlayerPrefs.SetInt(SOUND_EFFECT_TOGGLE, 1);
        }
    }
}
