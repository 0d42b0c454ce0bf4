/*
 * Serializable settings that pair names with audio clips and group them per configuration, with a
 * default mode, an inspector fold-out flag, a list of sources and one source to recycle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MelvoVel.Foundation
{
  [Serializable]
  public class SoundClip
  {
    public string name;
    public AudioClip clip;
  }

  [Serializable]
  public class SoundConfig
  {
    public SoundMode defaultMode;
    public List<SoundClip> clips;

    [HideInInspector]
    public bool clipExpanded;

    public AudioSource sourceToRecycle;
    public List<AudioSource> sources = new List<AudioSource>();
  }
}
