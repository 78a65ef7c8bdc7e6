/*
 * A singleton that instantiates the Sound prefab and plays or stops the AudioSource on one of its
 * children, found by child name. Background music switches between a start track and a main track.
 * The requested track is remembered even while music is off, so turning music back on resumes it.
 * Sound effects play by the SoundType value's name and are skipped while CanPlaySound is false.
 */
using UnityEngine;
using Zero;
using SelroVan;

namespace IL
{
    public class Sound : ASingleton<Sound>
    {
        public bool CanPlayMusic
        {
            get => canPlayMusic;
            // Acts only on a real change: enabling plays the remembered track and disabling stops
            // both music tracks.
            set
            {
                if (canPlayMusic != value)
                {
                    canPlayMusic = value;
                    if (canPlayMusic)
                    {
                        PlayMusic();
                    }
                    else
                    {
                        StopMusic();
                    }
                }
            }
        }
        public bool CanPlaySound = true;

        private Transform transform;
        private bool canPlayMusic = true;
        private MusicType curMusicType = MusicType.Start;
        private bool isPlayingMusic = false;

        public Sound()
        {
            transform = Object.Instantiate(ResMgr.Ins.Load<GameObject>("root_assets", "Sound")).transform;
        }

        public void PlayMusic(MusicType musicType)
        {
            // Returns early so that requesting the track already playing does not restart it.
            if (isPlayingMusic && curMusicType == musicType)
            {
                return;
            }
            // Stored before the CanPlayMusic test so that a track requested while music is off
            // plays once music is enabled.
            curMusicType = musicType;
            if (!CanPlayMusic)
            {
                return;
            }
            isPlayingMusic = true;

            if (musicType == MusicType.Start)
            {
                // Starting one track and stopping the other keeps at most one music track audible.
                PlaySound("Music_Start");
                StopSound("Music_Main");
            }
            else if (musicType == MusicType.Main)
            {
                PlaySound("Music_Main");
                StopSound("Music_Start");
            }
        }

        public void PlayMusic()
        {
            PlayMusic(curMusicType);
        }

        public void StopMusic()
        {
            isPlayingMusic = false;
            StopSound("Music_Start");
            StopSound("Music_Main");
        }

        public void PlaySound(SoundType soundType)
        {
            if (!CanPlaySound)
            {
                return;
            }
            // The prefab needs a child named exactly as each SoundType value, with an AudioSource
            // on it.
            PlaySound(soundType.ToString());
        }

        private void PlaySound(string childName)
        {
            transform.Find(childName).GetComponent<AudioSource>().Play();
        }

        private void StopSound(string childName)
        {
            transform.Find(childName).GetComponent<AudioSource>().Stop();
        }
    }
}
