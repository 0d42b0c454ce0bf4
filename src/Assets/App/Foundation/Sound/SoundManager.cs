/*
 * Plays sound effects from a shared pool of AudioSource components and keeps a sound/mute mode
 * that is saved in PlayerPrefs. Initialize must run first. It stores the host MonoBehaviour and
 * the config, seeds the pool with one recyclable source and loads the saved mode. Each Play
 * overload checks the mode, and when the mode is not Sound it calls the callback at once instead
 * of playing. Mode changes go through SetMode, which saves the value and notifies OnChangeMode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MelvoVel.Foundation
{
  public sealed class SoundManager
  {

    const string SOUND_MODE_KEY = "sound_mode";
    static SoundConfig config;

    static bool isInit = false;
    static MonoBehaviour _mono;
    static SoundMode _soundMode;

    /// <summary>
    /// Starts as an empty delegate, so SetMode can invoke it without a null check.
    /// </summary>
    public static Action<SoundMode> OnChangeMode = (SoundMode a) => { };

    public static SoundMode soundMode
    {
      get
      {
        return _soundMode;
      }
    }

    public static bool CheckMode(SoundMode mode)
    {
      return _soundMode == mode;
    }

    public static bool IsInitialized()
    {
      return isInit;
    }

    public static void Initialize(MonoBehaviour mono, SoundConfig _config)
    {
      // Repeated calls are ignored, so the first host and config stay in place.
      if (isInit)
        return;

      _mono = mono;
      isInit = true;
      config = _config;
      // Resets the pool to the single recycled source. Any extra sources are added later as
      // components on the host object.
      config.sources.Clear();
      config.sources.Add(config.sourceToRecycle);

      InitSoundMode();

    }

    public SoundManager()
    {

    }

    // Find AudioSource which is not playing
    static AudioSource getFreeAudioSource()
    {
      // Returns the first idle source. When all of them are playing, a new AudioSource is added to
      // the host object and kept in the pool, so the pool grows and is not shrunk here.
      for (int i = 0; i < config.sources.Count; i++)
      {
        if (!config.sources[i].isPlaying)
        {
          return config.sources[i];
        }
      }
      AudioSource newSource = _mono.gameObject.AddComponent<AudioSource>();
      newSource.playOnAwake = false;
      config.sources.Add(newSource);
      return newSource;
    }

    public static void Play(SoundName soundType, Action callback = null)
    {
      if (_soundMode == SoundMode.Sound)
      {
        AudioSource sourceToPlay = getFreeAudioSource();
        // Clips are looked up by the enum's integer value, so config.clips must list its entries
        // in the same order as SoundName.
        AudioClip clipToPlay = config.clips[(int)soundType].clip;
        sourceToPlay.clip = clipToPlay;

        Play(sourceToPlay, callback);
      }
      else
      {
        if (callback != null) callback();
      }
    }

    public static void Play(AudioSource audioSource, Action callback = null)
    {
      if (_soundMode == SoundMode.Sound)
      {
        audioSource.Play();

        // Wait audio is finished if we need to wait
        if (callback != null)
        {
          // The callback is passed to AppController.WaitAction with the clip length plus 0.1
          // seconds. For example, a 1.5 s clip gives 1.6 s.
          float clipLength = audioSource.clip.length;
          AppController.WaitAction(callback, clipLength + 0.1f);
        }
      }
      else
      {
        if (callback != null) callback();
      }
    }

    public static void Play(AudioClip audioClip, Action callback = null)
    {
      if (_soundMode == SoundMode.Sound)
      {
        AudioSource source = getFreeAudioSource();
        source.clip = audioClip;
        Play(source, callback);
      }
      else
      {
        if (callback != null) callback();
      }

    }

    public static AudioClip audioClip(SoundName soundType)
    {
      return config.clips[(int)soundType].clip;
    }

    public static void Toggle()
    {
      // Only switches between Sound and Mute. Any other mode value is left unchanged.
      if (_soundMode == SoundMode.Sound)
      {
        SetMode(SoundMode.Mute);
      }
      else if (_soundMode == SoundMode.Mute)
      {
        SetMode(SoundMode.Sound);
      }
    }

    static void InitSoundMode()
    {
      if (PlayerPrefs.HasKey(SOUND_MODE_KEY))
      {
        // The stored int is cast straight back to SoundMode, so the enum values must keep their
        // numbers.
        _soundMode = (SoundMode)(PlayerPrefs.GetInt(SOUND_MODE_KEY));
      }
      else
      {
        _soundMode = config.defaultMode;
        // Saves the default without raising OnChangeMode.
        SetMode(_soundMode, false);
      }
    }

    static void SetMode(SoundMode mode, bool raiseEvents = true)
    {
      _soundMode = mode;
      PlayerPrefs.SetInt(SOUND_MODE_KEY, (int)mode);

      if (raiseEvents)
        OnChangeMode(mode);
    }

    public static void PlayWithFade(AudioSource _audioSource, float duration, float startVol, float endVol, Action callback = null)
    {
      // Runs as a coroutine on the host MonoBehaviour, so Initialize must have been called and the
      // host must stay active until the fade finishes.
      _mono.StartCoroutine(IFadeSound(_audioSource, duration, startVol, endVol, callback));
    }

    static IEnumerator IFadeSound(AudioSource _audioSource, float duration, float startVol, float endVol, Action callback = null)
    {
      if (!_audioSource.isPlaying)
        _audioSource.Play();

      float i = 0;
      // i rises from 0 to 1 at a rate of deltaTime/duration. For example, a 2 s fade at 60 fps
      // takes about 120 frames. The last step can overshoot 1, so the volume is then set to endVol
      // exactly.
      while (i < 1.0f)
      {
        _audioSource.volume = Mathf.Lerp(startVol, endVol, i);
        yield return null;
        i += Time.deltaTime / duration;
      }

      _audioSource.volume = endVol;

      if (callback != null)
        callback();
    }

  }
}
