/*
 * Plays music from a CarRadio that persists across scenes. The first instance to wake becomes the
 * static instance and survives scene loads, while later copies destroy their game object. Each
 * instance makes sure it has an AudioSource. Start enables playback only when the MusicState
 * preference is 1, and in that case sets looping from LoopSong. PlaySong plays only while enabled.
 * SwitchMusicState toggles the enabled flag and mutes or unmutes the source through its volume,
 * without changing the stored preference.
 */
using UnityEngine;

namespace VELVADOR
{
    public class CarRadio : MonoBehaviour
    {

        #region PRIVATE

        private static CarRadio instance;

        private AudioSource audio;

        private bool isEnabled;
        #endregion


        #region PUBLIC

        public bool LoopSong = true;

        /// <summary>
        /// indicates if radio should be running
        /// </summary>
        public bool MusicState
        {
            get
            {
                // A missing MusicState key reads as 0, so music is off by default.
                return (PlayerPrefs.GetInt("MusicState", 0) == 1 ? true : false);
            }
        }

        #endregion


        #region MONOBEHAVIOR

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
                DontDestroyOnLoad(this);
            }
            else
            {
                // There is no return after Destroy, so a duplicate still runs the AudioSource
                // lookup below, because Unity destroys the object later in the frame.
                Destroy(this.gameObject);
            }

            if (audio == null)
            {
                audio = this.gameObject.GetComponent<AudioSource>();

                // An AudioSource is added when none is present, so audio is set after Awake.
                if (audio == null)
                {
                    audio = this.gameObject.AddComponent<AudioSource>();
                }
            }
        }

        private void Start()
        {
            // With MusicState off, isEnabled stays false and LoopSong is not applied, so PlaySong
            // does nothing until SwitchMusicState turns playback on.
            if (!MusicState)
            {
                this.isEnabled = false;
                return;
            }


            SetupAudioSource();


            isEnabled = true;
        }
        #endregion


        #region PUBLIC METHODS



        #endregion


        #region PRIVATE METHODS

        private void SetupAudioSource()
        {
            if (audio == null)
                return;

            this.audio.loop = LoopSong;
        }

        public void SwitchMusicState()
        {
            isEnabled = !isEnabled;
            // Muting through volume instead of stopping lets a song that is already playing keep
            // playing silently and become audible again on the next toggle.
            audio.volume = (isEnabled ? 1 : 0);
        }

        public void PlaySong()
        {


            if (isEnabled)
            {
                audio.Play();
            }
        }
        #endregion


        #region INTERFACE

        /// <summary>
        /// returns the instance of the radio
        /// </summary>
        /// <returns></returns>
        public static CarRadio GetInstance()
        {
            return instance;
        }

        #endregion
    }
}
