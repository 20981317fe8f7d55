/*
 * Plays game sound through two AudioSource children it creates under its own transform: one loops
 * for background music and one does not, for effects. Init subscribes to EventSys. Settings
 * refreshes set the music and sound switches, and play-audio events load and fire an effect. Clips
 * are loaded from Resources by path. Init creates the sources and the path list that the other
 * members use.
 */
using System.Collections.Generic;
using UnityEngine;
namespace EvtaLio.Framework
{
    public class AudioSys : BaseSystem
    {
        /// <summary>
        /// Set by Init, so it stays null until the first Init call.
        /// </summary>
        public static AudioSys Instance;
        private bool _isInited = false;
        public AudioSource Bg;
        public AudioSource Effect;
        /// <summary>
        /// Candidate background paths, filled by AddRandomBgRes and read by PlayRandomBg.
        /// </summary>
        public List<string> _bgResPaths;
        /// <summary>
        /// Both switches stay false until the first settings refresh, so nothing plays before then.
        /// </summary>
        private bool _isMusic;
        private bool _isSound;
        /// <summary>
        /// Whether background music is wanted, kept apart from the music switch so music can resume
        /// when it is turned back on.
        /// </summary>
        private bool _isBgPlaying;
        public override void Init()
        {
            // Repeat calls return here, so no second pair of sources and no duplicate event
            // handlers are created.
            if (_isInited) { return; }
            _isInited = true;
            Instance = this;
            GameObject bgObj = new GameObject("AudioBg");
            bgObj.transform.SetParent(transform);
            Bg = bgObj.AddComponent<AudioSource>();
            Bg.playOnAwake = false;
            Bg.loop = true;

            GameObject effectObj = new GameObject("AudioEffect");
            effectObj.transform.SetParent(transform);
            Effect = effectObj.AddComponent<AudioSource>();
            Effect.playOnAwake = false;
            Effect.loop = false;

            _bgResPaths = new List<string>();
            EventSys.Instance.AddHandler(LogicEvent.RefreshSettingData, OnRefreshSettingData);
            EventSys.Instance.AddHandler(LogicEvent.PlayAudio, OnPlayAudio);
        }

        private void OnPlayAudio(System.Object p1, System.Object p2)
        {
            string audioPath = p1 as string;
            // When sound is off the clip is not even loaded; otherwise a path such as "Hit" loads
            // Resources/Audio/Hit.
            if (_isSound)
            {
                SetEffect("Audio/" + audioPath, null);
                PlayEffect();
            }
        }

        private void OnRefreshSettingData(System.Object p1, System.Object p2)
        {
            // If p1 is not a SettingData the cast yields null and the next line throws.
            EvtaLio.RageRoad.SettingData newData = p1 as EvtaLio.RageRoad.SettingData;
            _isMusic = newData.IsMusic;
            _isSound = newData.IsSound;
            TryPlayBg();
            TryPlaySound();

        }
        void TryPlayBg()
        {   
            // Stop then Play, so each settings refresh restarts the track from its beginning when
            // music is on.
            Bg.Stop();
            if (_isBgPlaying && _isMusic)
            {
                Bg.Play();
            }
        }
        void TryPlaySound()
        {   
            //当开关name声音时，Effect播放新的音效会自行停止，此处不需要做处理
        }

        public void AddRandomBgRes(string audioPath)
        {
            _bgResPaths.Add(audioPath);
        }
        public void SetEffect(string audioPath, string mixerGroupPath)
        {
            // A missing path or a non-clip asset leaves the clip null, and playing then produces
            // no sound.
            Object audio = Resources.Load(audioPath);
            Effect.clip = audio as AudioClip;
        }
        public void PlayEffect()
        {
            // Only one effect sounds at a time: a new one cuts off any that is still playing.
            Effect.Stop();
            Effect.Play();
        }

        public void SetBg(string audioPath, string mixerGroupPath)
        {  
            Object audio = Resources.Load(audioPath);
            Bg.clip = audio as AudioClip;
        }
        public void PlayBg(bool isPlay)
        {
            Bg.Stop();
            // Recorded even when music is off, so a later refresh with music on starts it.
            _isBgPlaying = isPlay;
            if (isPlay && _isMusic)
            {
                Bg.Play();
            }
        }
        public void PlayRandomBg(bool isPlay)
        {
            // The upper bound is exclusive, so with three paths the index is 0, 1 or 2; an empty
            // list gives 0 and the indexer throws.
            int randomIndex = Random.Range(0, _bgResPaths.Count);
            SetBg(_bgResPaths[randomIndex], "");
            PlayBg(isPlay);
        }
    }
}
