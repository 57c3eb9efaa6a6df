// Stand-in for SilverSprite's sound effects. There is no sound device: each play, pause and stop
// is kept in Log, for the host to print.
using System.Collections.Generic;
using System.IO;

namespace SilverArcade.SilverSprite.Audio
{
    public class SoundEffect
    {
        public static List<string> Log { get; } = new List<string>();

        private SoundEffect(string Name)
        {
            this.Name = Name;
        }

        public string Name { get; private set; }

        /// <summary>
        /// Reads the WAV file; with no sound device its samples are never played.
        /// </summary>
        public static SoundEffect FromFile(string Name, string Path)
        {
            File.ReadAllBytes(Path);
            return new SoundEffect(Name);
        }

        public SoundEffectInstance Play()
        {
            return Play(1, 0, 0, false);
        }

        public SoundEffectInstance Play(float volume, float pitch, float pan, bool loop)
        {
            SoundEffectInstance Instance = new SoundEffectInstance(Name + (loop ? " (loop)" : ""));
            Instance.Play();
            return Instance;
        }
    }

    public class SoundEffectInstance
    {
        private readonly string Name;

        internal SoundEffectInstance(string Name)
        {
            this.Name = Name;
        }

        public void Play()
        {
            SoundEffect.Log.Add("play " + Name);
        }

        public void Pause()
        {
            SoundEffect.Log.Add("pause " + Name);
        }

        public void Stop()
        {
            SoundEffect.Log.Add("stop " + Name);
        }
    }
}
