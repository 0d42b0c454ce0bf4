namespace MelvoVel.Foundation
{
  public enum SoundMode
  {
    Sound,
    Mute,
    SoundAndMusic
  }

  // Indexes SoundConfig.clips.
  public enum SoundName
  {
    Button,
    NotEnoughCurrency,
    Celebration
  }
}
