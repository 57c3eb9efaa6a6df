/*
 * Wraps one sound effect as a pausable track and tracks its state. The playback instance is
 * created only on the first Play or PlayFromBeginning and reused after that.
 */
namespace SuperTransformation {
    using SilverArcade.SilverSprite;
    using SilverArcade.SilverSprite.AI;
    using SilverArcade.SilverSprite.Audio;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;

    public class Music {
        public SoundEffect SoundEffect;
        public SoundEffectInstance SoundEffectInstance;
        public Music.State CurrentState;

        public Music(SoundEffect SoundEffect) {
	  this.SoundEffect = SoundEffect;
	  CurrentState = Music.State.NEVER_PLAYED;
        }
	
        /// <summary>
        /// Does nothing unless the track is playing. This also keeps it from touching the instance
        /// before the first play, while the field is still null.
        /// </summary>
        public void Pause() {
	  if (CurrentState == State.PLAYING) {
	    SoundEffectInstance.Pause();
	    CurrentState = State.PAUSED;
	  }
        }

        public void RestartIfNecessary() {
        }

        public void Play() {
	  if (CurrentState == State.NEVER_PLAYED)
            SoundEffectInstance = SoundEffect.Play(1, 0, 0, true);
	  else
            SoundEffectInstance.Play();

	  CurrentState = State.PLAYING;
        }
        
        /// <summary>
        /// Stops the existing instance before playing it, so a paused or playing track restarts
        /// from its start instead of resuming.
        /// </summary>
        public void PlayFromBeginning() {
	  if (CurrentState == State.NEVER_PLAYED)
            SoundEffectInstance = SoundEffect.Play(1, 0, 0, true);
	  else {
            SoundEffectInstance.Stop();
            SoundEffectInstance.Play();
	  }
        
	  CurrentState = State.PLAYING;
        }

        public enum State {
	  NEVER_PLAYED,
	  PLAYING,
	  PAUSED,
	  STOPPED,
        }
    }
}
