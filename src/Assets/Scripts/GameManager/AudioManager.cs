/*
 * Plays background music and sound effects. Two background AudioSources take turns: each track
 * loads asynchronously, starts on whichever source is not current, fades in through a DOTween
 * tween and becomes currentSource, while the other source fades out or stops. Effects are
 * AudioSource components on a shared "Sound" object; PlaySound sources sit in soundList, and
 * Update destroys them once they stop, while LoadSound sources sit in loadSoundList only so volume
 * changes reach them. Update also starts a queued track after a non-looping one ends, and mutes
 * audio and UI input while the application is unfocused. Init turns the 0–100 settings in
 * Define.systemValue into 0–1 volumes.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class AudioManager : Singleton<AudioManager>
{
    public AudioManager()
    {
        // Registering Update with MonoManager is what gives this non-MonoBehaviour a per-frame
        // tick; without it finished effects are never destroyed and queued tracks never start.
        MonoManager.Instance().AddUpdateListener(Update);
    }

    /// <summary>
    /// Sources created by PlaySound; Update destroys each one the frame after it stops playing.
    /// </summary>
    private List<AudioSource> soundList = new List<AudioSource>();
    /// <summary>
    /// Sources from LoadSound; Update never touches these, and only ClearSound removes them.
    /// </summary>
    private List<AudioSource> loadSoundList = new List<AudioSource>();
    /// <summary>
    /// The active background source, or null before any music plays and after
    /// FadeCurrentBackgroundMusic.
    /// </summary>
    public AudioSource currentSource;
    /// <summary>
    /// Two sources let the old track fade out while the new one fades in.
    /// </summary>
    private AudioSource backgroundMusic;
    private AudioSource backgroundMusic_1;

    /// <summary>
    /// The first tween fades the incoming source in, the second fades the outgoing one out, and the
    /// third drives the temporary level from ChangeBackgroundMusicValueTemp.
    /// </summary>
    private Tween backgroundVolumeTween;
    private Tween backgroundSwitchTween;
    private Tween backgroundChangeTween;

    /// <summary>
    /// Default fade time in seconds, used when no fade value is passed.
    /// </summary>
    private float fadeScale = 3;
    private float backgroundMusicValue = 1;
    private float soundValue = 1;

    private GameObject soundObject;

    /// <summary>
    /// Track to start once the current non-looping track finishes.
    /// </summary>
    private string loopSourceName;

    /// <summary>
    /// Last seen focus state, so Update acts only when focus changes, not every frame.
    /// </summary>
    private bool focus = true;

    public void Init()
    {
        // Settings are percentages: mainAudioNum 80 gives a master volume of 0.8.
        AudioListener.volume = Define.systemValue.mainAudioNum / 100f;

        backgroundMusicValue = Define.systemValue.musicNum / 100f;
        ChangeBackgroundMusicValue(backgroundMusicValue);

        soundValue = Define.systemValue.soundNum / 100f;
        ChangeSoundValue(soundValue);
    }

    private void Update()
    {
        // Iterating backwards keeps RemoveAt from skipping the element that shifts into the
        // removed slot.
        for (int i = soundList.Count - 1; i >= 0; i--)
        {
            if (!soundList[i].isPlaying)
            {
                Object.Destroy(soundList[i]);
                soundList.RemoveAt(i);
            }
        }
        // A track started with a loopSourceName is non-looping; once it stops, the queued name is
        // played with no follow-up, so that track loops.
        if (currentSource != null)
        {
            if (!currentSource.isPlaying)
            {
                if (!currentSource.loop)
                {
                    if (loopSourceName != null)
                    {
                        PlayBackgroundMusic(loopSourceName);
                        loopSourceName = null;
                    }
                }
            }
        }
        // On losing focus the master volume drops to 0 and both UI input components are disabled;
        // when focus returns, volume is read again from settings.
        if (!Application.isFocused && focus)
        {
            AudioListener.volume = 0;
            Singleton<UIManager>.Instance().input.enabled = false;
            Singleton<UIManager>.Instance().uiInput.enabled = false;
            focus = false;
        }
        else if (Application.isFocused && !focus)
        {
            AudioListener.volume = Define.systemValue.mainAudioNum / 100f;
            Singleton<UIManager>.Instance().input.enabled = true;
            Singleton<UIManager>.Instance().uiInput.enabled = true;
            focus = true;
        }
    }

    /// <summary>
    /// interval delays only the fade-in; fade of -1 means use fadeScale; a non-null loopSourceName
    /// makes this track play once and then hands over to that track.
    /// </summary>
    public void PlayBackgroundMusic(string name, float interval = 0, string loopSourceName = null, float fade = -1)
    {

        // The sources are created on first use, and the fade source is parented under the main
        // one.
        if (backgroundMusic == null)
        {
            GameObject gm = new GameObject();
            gm.name = "BackgroundMusic";
            backgroundMusic = gm.AddComponent<AudioSource>();
        }
        if (backgroundMusic_1 == null)
        {
            GameObject gm = new GameObject();
            gm.name = "BackgroundMusicFade";
            backgroundMusic_1 = gm.AddComponent<AudioSource>();
            backgroundMusic_1.transform.SetParent(backgroundMusic.transform);
        }
        // Stored before loading finishes, so a later call made before this clip arrives replaces
        // it.
        this.loopSourceName = loopSourceName;
        Singleton<ResourcesManager>.Instance().LoadAsync<AudioClip>(name, (clip) =>
        {
            // Asking for the track that is already current does nothing; tracks are compared by
            // clip name.
            if (currentSource != null)
            {
                if (currentSource.clip.name == clip.name)
                {
                    return;
                }
            }
            // Cancelling a temporary volume change and resetting both sources keeps it from
            // overriding the fade that follows.
            if (backgroundChangeTween != null)
            {
                backgroundChangeTween.Kill();
            }
            ResetBackgroundMusicVolume();
            float tfade = fadeScale;
            if (fade != -1)
            {
                tfade = fade;
            }
            // The new clip goes on whichever source is not current; a null currentSource falls to
            // the else branch and uses backgroundMusic.
            if (currentSource == backgroundMusic)
            {
                backgroundMusic_1.clip = clip;
                // The clip loops only when no follow-up track is queued.
                if (loopSourceName == null)
                {
                    backgroundMusic_1.loop = true;
                }
                else
                {
                    backgroundMusic_1.loop = false;
                }
                float original_value = 0.0f;
                if (backgroundVolumeTween != null)
                {
                    backgroundVolumeTween.Kill();
                }
                // Killing an older fade-out keeps it from lowering or stopping the source that is
                // about to start.
                if (backgroundSwitchTween != null)
                {
                    backgroundSwitchTween.Kill();
                }

                backgroundMusic_1.volume = original_value;
                // A local float tweens from 0 to backgroundMusicValue and is copied into the
                // volume each update: with a value of 0.6 and a 3-second fade, volume rises about
                // 0.2 per second after the interval.
                backgroundVolumeTween = DOTween.To(() => original_value, (end) =>
                {
                    original_value = end;
                }, backgroundMusicValue, tfade).SetDelay(interval).OnUpdate(() =>
                {
                    backgroundMusic_1.volume = original_value;
                });
                backgroundMusic_1.Play();
                // The outgoing source fades to 0 over the same time and then stops; its volume
                // stays 0 until it is next reset.
                backgroundSwitchTween = backgroundMusic.DOFade(0, tfade).OnComplete(() =>
                {
                    backgroundMusic.Stop();
                });
                currentSource = backgroundMusic_1;
                // Returning here keeps the assignment at the end of the callback from switching
                // currentSource back to backgroundMusic.
                return;
            }
            else
            {
                backgroundMusic.clip = clip;
                if (loopSourceName == null)
                {
                    backgroundMusic.loop = true;
                }
                else
                {
                    backgroundMusic.loop = false;
                }
                float original_value = 0.0f;
                if (backgroundVolumeTween != null)
                {
                    backgroundVolumeTween.Kill();
                }
                if (backgroundSwitchTween != null)
                {
                    backgroundSwitchTween.Kill();
                }
                backgroundMusic.volume = original_value;
                backgroundVolumeTween = DOTween.To(() => original_value, (end) =>
                {
                    original_value = end;
                }, backgroundMusicValue, tfade).SetDelay(interval).OnUpdate(() =>
                {
                    backgroundMusic.volume = original_value;
                });
                backgroundMusic.Play();
                backgroundSwitchTween = backgroundMusic_1.DOFade(0, tfade).OnComplete(() =>
                {
                    backgroundMusic_1.Stop();
                });
            }
            currentSource = backgroundMusic;
        });
    }

    public void FadeCurrentBackgroundMusic()
    {
        if (currentSource == null)
        {
            return;
        }
        // A local copy keeps the OnComplete callback stopping this source after currentSource is
        // set to null.
        AudioSource tempCurrent = currentSource;
        if (backgroundSwitchTween != null)
        {
            // Kill(true) completes the previous fade-out at once, so its source stops now instead
            // of being left half faded.
            backgroundSwitchTween.Kill(true);
        }
        backgroundSwitchTween = tempCurrent.DOFade(0, fadeScale).OnComplete(() =>
        {
            tempCurrent.Stop();
        });
        // With no current source, the next track starts on backgroundMusic and Update's follow-up
        // check is skipped.
        currentSource = null;
    }

    public void PlayBackgroundMusics(params string[] name)
    {
        // Picks one name through UtilsClass.SystemRandom and plays it with default arguments.
        int index = UtilsClass.SystemRandom(0, name.Length);
        PlayBackgroundMusic(name[index]);
    }

    public void PlayBackgroundMusicsImmediately(params string[] name)
    {
        int index = UtilsClass.SystemRandom(0, name.Length);
        PlayBackgroundMusicImmediately(name[index]);
    }

    /// <summary>
    /// The new track still fades in over fadeScale, but the old track is silenced and stopped at
    /// once with no crossfade.
    /// </summary>
    public void PlayBackgroundMusicImmediately(string name, string loopSourceName = null)
    {
        if (backgroundMusic == null)
        {
            GameObject gm = new GameObject();
            gm.name = "BackgroundMusic";
            backgroundMusic = gm.AddComponent<AudioSource>();
        }
        if (backgroundMusic_1 == null)
        {
            GameObject gm = new GameObject();
            gm.name = "BackgroundMusicFade";
            backgroundMusic_1 = gm.AddComponent<AudioSource>();
            backgroundMusic_1.transform.SetParent(backgroundMusic.transform);
        }

        // The temporary level is cleared before the clip loads here, while PlayBackgroundMusic
        // clears it inside the load callback.
        this.ResetBackgroundMusicVolume();
        if (backgroundChangeTween != null)
        {
            backgroundChangeTween.Kill();
        }

        this.loopSourceName = loopSourceName;

        Singleton<ResourcesManager>.Instance().LoadAsync<AudioClip>(name, (clip) =>
        {
            if (currentSource != null)
            {
                if (currentSource.clip.name == clip.name)
                {
                    return;
                }
            }
            if (backgroundVolumeTween != null)
            {
                backgroundVolumeTween.Kill();
            }

            if (currentSource == backgroundMusic)
            {
                backgroundMusic_1.clip = clip;
                if (loopSourceName == null)
                {
                    backgroundMusic_1.loop = true;
                }
                else
                {
                    backgroundMusic_1.loop = false;
                }
                float original_value = 0.0f;
                backgroundMusic_1.volume = original_value;
                backgroundVolumeTween = DOTween.To(() => original_value, (end) =>
                {
                    original_value = end;
                }, backgroundMusicValue, fadeScale).OnUpdate(() =>
                {
                    backgroundMusic_1.volume = original_value;
                });
                backgroundMusic_1.Play();

                // A pending fade-out may target the source just started; killing it stops its
                // OnComplete from stopping the new track.
                if (backgroundSwitchTween != null)
                {
                    backgroundSwitchTween.Kill();
                }
                backgroundMusic.volume = 0;
                backgroundMusic.Stop();

                currentSource = backgroundMusic_1;
            }
            else
            {
                backgroundMusic.clip = clip;
                if (loopSourceName == null)
                {
                    backgroundMusic.loop = true;
                }
                else
                {
                    backgroundMusic.loop = false;
                }
                float original_value = 0.0f;
                backgroundMusic.volume = original_value;
                backgroundVolumeTween = DOTween.To(() => original_value, (end) =>
                {
                    original_value = end;
                }, backgroundMusicValue, fadeScale).OnUpdate(() =>
                {
                    backgroundMusic.volume = original_value;
                });
                backgroundMusic.Play();

                if (backgroundSwitchTween != null)
                {
                    backgroundSwitchTween.Kill();
                }
                backgroundMusic_1.volume = 0;
                backgroundMusic_1.Stop();

                currentSource = backgroundMusic;
            }

        });
    }

    /// <summary>
    /// Pauses both sources; it returns early if either has not been created yet.
    /// </summary>
    public void PauseBackgroundMusic()
    {
        if (backgroundMusic == null)
        {
            return;
        }
        backgroundMusic.Pause();
        if (backgroundMusic_1 == null)
        {
            return;
        }
        backgroundMusic_1.Pause();
    }

    public void StopBackgroundMusic()
    {
        if (backgroundMusic == null)
        {
            return;
        }
        backgroundMusic.Stop();
        if (backgroundMusic_1 == null)
        {
            return;
        }
        backgroundMusic_1.Stop();
    }

    /// <summary>
    /// Sets the level that fades aim for and applies it at once to both sources, including one that
    /// is fading out.
    /// </summary>
    public void ChangeBackgroundMusicValue(float v)
    {
        backgroundMusicValue = v;
        if (backgroundMusic == null)
        {
            return;
        }
        backgroundMusic.volume = backgroundMusicValue;
        backgroundMusic_1.volume = backgroundMusicValue;
    }

    /// <summary>
    /// Tweens both sources from the current level to v over time seconds without changing
    /// backgroundMusicValue: at 1.0 with v 0.3 and time 0.5 the music dips to 0.3 in half a second.
    /// The next track change or reset restores the stored level.
    /// </summary>
    public void ChangeBackgroundMusicValueTemp(float v, float time, float delay = 0)
    {
        if (backgroundMusic == null || currentSource == null)
        {
            return;
        }
        // The level is read before the reset, so a new change continues from where the previous
        // one had reached.
        float original_value = currentSource.volume;
        if (backgroundChangeTween != null)
        {
            backgroundChangeTween.Kill();
            ResetBackgroundMusicVolume();
        }
        backgroundMusic.volume = original_value;
        backgroundMusic_1.volume = original_value;
        backgroundChangeTween = DOTween.To(() => original_value, (end) =>
        {
            original_value = end;
        }, v, time).SetDelay(delay).OnUpdate(() =>
        {
            backgroundMusic.volume = original_value;
            backgroundMusic_1.volume = original_value;
        });
    }

    /// <summary>
    /// Assumes both sources exist, so callers must create them first.
    /// </summary>
    private void ResetBackgroundMusicVolume()
    {
        backgroundMusic.volume = backgroundMusicValue;
        backgroundMusic_1.volume = backgroundMusicValue;
    }

    private void CreateSoundObject()
    {
        if (soundObject == null)
        {
            soundObject = new GameObject();
            soundObject.name = "Sound";
        }
    }

    /// <summary>
    /// With mul false, a clip is skipped when the same clip is already playing and began less than
    /// 0.05 seconds ago, so bursts of identical triggers don't stack. callBack receives the new
    /// source, for example to stop a looping effect later.
    /// </summary>
    public void PlaySound(string path, bool isLoop = false, UnityEngine.Events.UnityAction<AudioSource> callBack = null, bool mul = true)
    {
        CreateSoundObject();
        ResourcesManager.Instance().LoadAsync<AudioClip>(path, (clip =>
        {
            if (clip == null)
            {
                Debug.Log("Clip is null : " + path);
                return;
            }
            AudioSource source;
            if (!mul)
            {
                foreach (var item in soundList)
                {
                    if (item.isPlaying)
                    {
                        if (item.clip.name == clip.name)
                        {
                            if (item.time < 0.05f)
                            {
                                return;
                            }
                        }
                    }
                }
            }
            source = soundObject.AddComponent<AudioSource>();
            source.clip = clip;
            source.loop = isLoop;
            source.volume = soundValue;
            source.Play();
            soundList.Add(source);
            if (callBack != null)
            {
                callBack.Invoke(source);
            }
        }));
    }

    /// <summary>
    /// Loads the clip synchronously and does not play it; the caller plays it and releases it with
    /// ClearSound.
    /// </summary>
    public AudioSource LoadSound(string path, GameObject fater, bool isLoop)
    {
        AudioSource source = fater.AddComponent<AudioSource>();
        AudioClip clip = ResourcesManager.Instance().Load<AudioClip>(path);
        source.clip = clip;
        source.loop = isLoop;
        source.volume = soundValue;
        loadSoundList.Add(source);
        return source;
    }

    public AudioSource LoadSound(string path, bool isLoop)
    {
        CreateSoundObject();
        AudioSource source = soundObject.AddComponent<AudioSource>();
        AudioClip clip = ResourcesManager.Instance().Load<AudioClip>(path);
        source.clip = clip;
        source.loop = isLoop;
        source.volume = soundValue;
        loadSoundList.Add(source);
        return source;
    }

    public void ClearSound(AudioSource audioSource)
    {
        if (audioSource != null)
        {
            loadSoundList.Remove(audioSource);
            Object.Destroy(audioSource);
        }
    }

    public void ChangeSoundValue(float value)
    {
        soundValue = value;
        // New volume applies right away to playing effects and, through soundValue, to effects
        // created later.
        for (int i = 0; i < soundList.Count; i++)
        {
            soundList[i].volume = value;
        }
        // An entry becomes null once its component is destroyed, such as with its GameObject, so
        // entries are checked again before their volume is set.
        UtilsClass.RemoveNull(loadSoundList);
        for (int i = 0; i < loadSoundList.Count; i++)
        {
            if (loadSoundList[i] != null)
            {
                loadSoundList[i].volume = value;
            }
        }
    }

    /// <summary>
    /// Acts only on PlaySound sources; LoadSound sources are ignored here.
    /// </summary>
    public void StopSound(AudioSource source)
    {
        if (soundList.Contains(source))
        {
            soundList.Remove(source);
            source.Stop();
            Object.Destroy(source);
        }
    }

    /// <summary>
    /// Fades linearly to 0 over time seconds, then stops the source and destroys it through
    /// StopSound.
    /// </summary>
    public void StopSoundFadeOut(AudioSource source, float time)
    {
        float original_value = source.volume;
        DOTween.To(() => original_value, (end) =>
        {
            original_value = end;
        }, 0, time).SetEase(Ease.Linear).OnUpdate(() =>
        {
            // The source may already be destroyed, for example by Update after it stops, so each
            // callback checks for null first.
            if (source == null)
            {
                return;
            }
            source.volume = original_value;
        }).OnComplete(() =>
        {
            if (source == null)
            {
                return;
            }
            source.Stop();
            source.volume = soundValue;
            StopSound(source);
        });
    }

    public float GetSoundVolume()
    {
        return soundValue;
    }

    public float GetMusicVolume()
    {
        return backgroundMusicValue;
    }
}
