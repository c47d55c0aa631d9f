/*
 * Plays menu music, in-game background music, a looping fly sound and one-shot effects through
 * this object's AudioSource and bgmAudio. The on/off setting lives in PlayerPrefs and is reread on
 * each call, and IsSoundOn also pushes it into NGUITools.soundVolume. Awake registers the instance
 * with RelationManager, and PlaySound stays silent until two seconds later.
 */
using System;
using UnityEngine;

public partial class SoundController : MonoBehaviour
{
    public AudioClip[] gameSounds;
    public AudioClip[] gameBGM;
    /// <summary>
    /// 游戏运行时的背景音乐播放器
    /// </summary>
    public AudioSource bgmAudio;

    private bool canPlaySound;

    /// <summary>
    /// Same key as SoundManager, so both read one setting.
    /// </summary>
    private string SOUND_EFFECT_TOGGLE = "sound_effect_toogle";

    private int lastPlaySoundIndex = -1;   // 上次播放的声音下标

    void Awake()
    {
        RelationManager<SoundController>.Register(this.GetType().ToString(), this);

        this.Invoke("ResetFlag", 2f);
    }

    void ResetFlag()
    {
        canPlaySound = true;
    }

    public bool IsSoundOn()
    {
        // Defaults to on when never saved.
        int onOff = PlayerPrefs.GetInt(SOUND_EFFECT_TOGGLE, 1);
        if (1 == onOff) {
            NGUITools.soundVolume = 1;
            return true;
        } else {
            NGUITools.soundVolume = 0;
            return false;
        }
    }

    public void ToggleSound()
    {
        if (IsSoundOn()) {
            NGUITools.soundVolume = 0;
            PlayerPrefs.SetInt(SOUND_EFFECT_TOGGLE, 0);

            if (bgmAudio) {
                bgmAudio.Stop();
            }
        } else {
            NGUITools.soundVolume = 1;
            PlayerPrefs.SetInt(SOUND_EFFECT_TOGGLE, 1);

            if (bgmAudio) {
                PlayGameBGM();
            }
        }
    }

    public void ToggleBGMusic()
    {
        // Assigning the clip first makes turning sound on start the menu loop.
        GetComponent<AudioSource>().clip = gameSounds[0];
        GetComponent<AudioSource>().loop = true;

        // The volume set by this IsSoundOn call reflects the old state; the next IsSoundOn call
        // updates it.
        if (IsSoundOn()) {
            PlayerPrefs.SetInt(SOUND_EFFECT_TOGGLE, 0);
            GetComponent<AudioSource>().Stop();

            if (bgmAudio) {
                bgmAudio.Stop();
            }
        } else {
            PlayerPrefs.SetInt(SOUND_EFFECT_TOGGLE, 1);
            GetComponent<AudioSource>().Play();

            if (bgmAudio) {
                bgmAudio.Play();
            }
        }
    }

    public void PlayBGMusic()
    {
        if (IsSoundOn()) {
            GetComponent<AudioSource>().clip = gameSounds[0];
            GetComponent<AudioSource>().loop = true;
            GetComponent<AudioSource>().Play();
        }
    }

    public void PlayGameBGM()
    {
        if (IsSoundOn() && gameBGM.Length > 0) {
            // Random.Range with ints excludes its maximum, so index runs from 0 to Length - 1.
            int index = UnityEngine.Random.Range(0, gameBGM.Length);
            if (index >= gameBGM.Length)
                index = 0;

            bgmAudio.clip = gameBGM[index];
            bgmAudio.volume = 0.16f;
            bgmAudio.loop = true;
            bgmAudio.Play();
        }
    }

    public void StopGameBGM()
    {
        if (bgmAudio) {
            bgmAudio.Stop();
        }
    }

    public void PlayFlySound()
    {
        if (IsSoundOn()) {
            GetComponent<AudioSource>().clip = gameSounds[21];
            GetComponent<AudioSource>().loop = true;
            GetComponent<AudioSource>().Play();
        }
    }

    public void StopFlySound()
    {
        GetComponent<AudioSource>().clip = gameSounds[21];
        GetComponent<AudioSource>().Stop();
    }

    public void PlaySound(int i)
    {
        // Effects are dropped during the first two seconds after Awake, while
        // GlobalManager.isPlaying is false, or with sound off.
        if (!canPlaySound || !GlobalManager.isPlaying || !IsSoundOn()) {
            return;
        }

        GetComponent<AudioSource>().PlayOneShot(gameSounds[i]);
    }

    public void PlayMenuSound(int i)
    {
        if (!IsSoundOn()) {
            return;
        }

        GetComponent<AudioSource>().PlayOneShot(gameSounds[i]);
    }
}
