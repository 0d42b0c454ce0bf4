/*
 * Names the sound modes and the clips. SoundAndMusic has Sound's value, so the two compare equal.
 */
namespace MelvoVel.Foundation
{
  public enum SoundMode
  {
    Sound,
    Mute,
    SoundAndMusic = Sound
  }

  // Indexes SoundConfig.clips.
  public enum SoundName
  {
    Button,
    NotEnoughCurrency,
    Celebration
  }
}
