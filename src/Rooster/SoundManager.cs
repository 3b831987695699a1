using UnityEngine;

namespace Rooster
{
    /// <summary>
    /// Plays sounds and one looping music, kept across scene loads. The sound and music choices are
    /// saved in PlayerPrefs (on when never saved), and nothing plays while its choice is off.
    /// </summary>
    public class SoundManager : Singleton<SoundManager>
    {
        private const string SOUND_KEY = "SoundOn";
        private const string MUSIC_KEY = "MusicOn";

        private AudioSource soundSource;
        private AudioSource musicSource;
        private string currentMusic;

        void Awake()
        {
            soundSource = gameObject.AddComponent<AudioSource>();
            musicSource = gameObject.AddComponent<AudioSource>();
            musicSource.loop = true;
        }

        public bool IsSoundOn
        {
            get { return PlayerPrefs.GetInt(SOUND_KEY, 1) == 1; }
        }

        public bool IsMusicOn
        {
            get { return PlayerPrefs.GetInt(MUSIC_KEY, 1) == 1; }
        }

        public void PlaySound(string name)
        {
            PlaySound(name, 1f);
        }

        public void PlaySound(string name, float volume)
        {
            if (!IsSoundOn)
            {
                return;
            }
            AudioClip clip = Resources.Load(name, typeof(AudioClip)) as AudioClip;
            soundSource.PlayOneShot(clip, volume);
        }

        /// <summary>
        /// The music already playing is not restarted.
        /// </summary>
        public void PlayMusic(string name)
        {
            if (!IsMusicOn || currentMusic == name)
            {
                return;
            }
            currentMusic = name;
            musicSource.clip = Resources.Load(name, typeof(AudioClip)) as AudioClip;
            musicSource.Play();
        }

        public void StopAllMusic()
        {
            currentMusic = null;
            musicSource.Stop();
        }

        public void SoundOn()
        {
            PlayerPrefs.SetInt(SOUND_KEY, 1);
        }

        public void SoundOff()
        {
            PlayerPrefs.SetInt(SOUND_KEY, 0);
        }

        /// <summary>
        /// Only saves the choice; the caller starts the music it wants.
        /// </summary>
        public void MusicOn()
        {
            PlayerPrefs.SetInt(MUSIC_KEY, 1);
        }

        public void MusicOff()
        {
            PlayerPrefs.SetInt(MUSIC_KEY, 0);
            StopAllMusic();
        }
    }
}
