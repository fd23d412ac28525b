/*
 * Plays named clips through one AudioSource per sound name, kept in either a music or an effects
 * dictionary. Each source's volume is its own volume, set by the play call, times the common music
 * or effects volume. Clips are loaded from Resources on first use and cached. Fades run as
 * coroutines tracked in _fades, and every path that sets a source's volume skips or stops a
 * running fade, so only one thing writes that volume at a time. Initialize must run before any
 * play call, since it creates the one-shot source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Plays and stops the game's music and sounds by name (names resolved through the Paths reference)
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        /// <summary>
        /// Set by Initialize; the last manager initialized is the one kept.
        /// </summary>
        public static SoundManager Instance { get; private set; }

        private readonly Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();
        private readonly Dictionary<string, AudioSource> _musicSources = new Dictionary<string, AudioSource>();
        private readonly Dictionary<string, AudioSource> _fxSources = new Dictionary<string, AudioSource>();
        /// <summary>
        /// The volume passed to the last Play or SetAtmoshereVolume for each source, before the
        /// common music or effects factor is applied.
        /// </summary>
        private readonly Dictionary<AudioSource, float> _ownVolumes = new Dictionary<AudioSource, float>();
        /// <summary>
        /// A source is listed here only while its fade coroutine runs; Fade removes it at the end,
        /// and StopFade removes it when the fade is cut short.
        /// </summary>
        private readonly Dictionary<AudioSource, Coroutine> _fades = new Dictionary<AudioSource, Coroutine>();

        private AudioSource _oneShotSource;
        private float _musicVolume = 1f;
        private float _fxVolume = 1f;

        public void Initialize(GameManager gameManager)
        {
            Instance = this;
            _oneShotSource = CreateSource("OneShotSounds");
            // Reads the saved settings preset, so the settings must be initialized first; later
            // changes come in through SetCommonMusicVolume and SetCommonFxVolume.
            _musicVolume = gameManager.DataManager.SettingsManager.CurrentPreset.MusicVolume;
            _fxVolume = gameManager.DataManager.SettingsManager.CurrentPreset.SoundVolume;
        }

        public void PlayMusic(string soundName, float fadeTime, float volume, bool loop)
        {
            Play(_musicSources, soundName, fadeTime, volume, loop);
        }

        public void StopMusic(string soundName, float fadeTime)
        {
            Stop(_musicSources, soundName, fadeTime);
        }

        public void PlayAtmoshere(string soundName, float fadeTime, float volume, bool loop)
        {
            Play(_fxSources, soundName, fadeTime, volume, loop);
        }

        public void StopAtmoshere(string soundName, float fadeTime)
        {
            Stop(_fxSources, soundName, fadeTime);
        }

        public void SetAtmoshereVolume(string soundName, float volume)
        {
            AudioSource source;
            if (_fxSources.TryGetValue(soundName, out source))
            {
                _ownVolumes[source] = volume;
                // A fading source is left alone because Fade reads the target volume every frame
                // and reaches the new value by itself.
                if (!_fades.ContainsKey(source))
                {
                    source.volume = GetTargetVolume(source);
                }
            }
        }

        public void PlayAtmosphereFx(string soundName, float fadeTime, float volume, bool loop)
        {
            Play(_fxSources, soundName, fadeTime, volume, loop);
        }

        public void PlayGameFx(string soundName, float fadeTime = 0f, float volume = 1f, bool loop = false)
        {
            Play(_fxSources, soundName, fadeTime, volume, loop);
        }

        /// <summary>
        /// Plays the sound over the ones already playing (even the same one)
        /// </summary>
        public void PlayGameFxForced(string soundName)
        {
            var clip = GetClip(soundName);
            if (clip != null)
            {
                // This source is kept in no dictionary, so Stop, fades and later volume changes
                // never reach it; it plays at the effects volume of the moment, with no per-sound
                // factor.
                _oneShotSource.PlayOneShot(clip, _fxVolume);
            }
        }

        public void StopGameFx(string soundName)
        {
            Stop(_fxSources, soundName, 0f);
        }

        public void PlayUiSound(string soundName)
        {
            PlayGameFxForced(soundName);
        }

        public void SetCommonMusicVolume(float volume)
        {
            _musicVolume = volume;
            RefreshVolumes(_musicSources);
        }

        public void SetCommonFxVolume(float volume)
        {
            _fxVolume = volume;
            RefreshVolumes(_fxSources);
        }

        private void Play(Dictionary<string, AudioSource> sources, string soundName, float fadeTime, float volume, bool loop)
        {
            var clip = GetClip(soundName);
            if (clip == null)
            {
                return;
            }

            AudioSource source;
            // There is one source per sound name in each dictionary, so replaying a name reuses
            // and restarts its source and the sound never overlaps itself here.
            if (!sources.TryGetValue(soundName, out source))
            {
                source = CreateSource(soundName);
                sources[soundName] = source;
            }

            // Cuts a running fade, even a fade-out, so it can neither keep changing the volume nor
            // stop the sound that is being restarted.
            StopFade(source);
            _ownVolumes[source] = volume;
            source.clip = clip;
            source.loop = loop;
            // With a fade the sound starts silent and Fade raises it; own volume 0.5 and effects
            // volume 0.8 give 0.4, at once or at the end of the fade.
            source.volume = fadeTime > 0f ? 0f : GetTargetVolume(source);
            source.Play();
            if (fadeTime > 0f)
            {
                _fades[source] = StartCoroutine(Fade(source, fadeTime, true));
            }
        }

        private void Stop(Dictionary<string, AudioSource> sources, string soundName, float fadeTime)
        {
            AudioSource source;
            // Stopping a name that was never played, or is already silent, does nothing.
            if (!sources.TryGetValue(soundName, out source) || !source.isPlaying)
            {
                return;
            }

            StopFade(source);
            if (fadeTime > 0f)
            {
                _fades[source] = StartCoroutine(Fade(source, fadeTime, false));
            }
            else
            {
                source.Stop();
            }
        }

        private IEnumerator Fade(AudioSource source, float fadeTime, bool fadeIn)
        {
            var startVolume = source.volume;
            // Time advances by frame times, so the last frame may stop short of fadeTime; the
            // steps after the loop set the exact end state.
            for (var time = 0f; time < fadeTime; time += Time.deltaTime)
            {
                // The target is read every frame, so a common volume change during a fade-in is
                // followed. With start 0, target 0.4 and fadeTime 2, time 1 gives 0.2.
                source.volume = Mathf.Lerp(startVolume, fadeIn ? GetTargetVolume(source) : 0f, time / fadeTime);
                yield return null;
            }

            // Removed before the final step, so RefreshVolumes and SetAtmoshereVolume treat the
            // source as settled.
            _fades.Remove(source);
            if (fadeIn)
            {
                source.volume = GetTargetVolume(source);
            }
            else
            {
                source.Stop();
            }
        }

        private void StopFade(AudioSource source)
        {
            Coroutine fade;
            if (_fades.TryGetValue(source, out fade))
            {
                StopCoroutine(fade);
                _fades.Remove(source);
            }
        }

        private void RefreshVolumes(Dictionary<string, AudioSource> sources)
        {
            foreach (var source in sources.Values)
            {
                if (!_fades.ContainsKey(source))
                {
                    source.volume = GetTargetVolume(source);
                }
            }
        }

        private float GetTargetVolume(AudioSource source)
        {
            // Own volume times the common volume of the source's category; a source not found in
            // the music dictionary counts as an effect.
            return _ownVolumes[source] * (_musicSources.ContainsValue(source) ? _musicVolume : _fxVolume);
        }

        private AudioClip GetClip(string soundName)
        {
            AudioClip clip;
            // A name found in the paths is cached even when Resources.Load returns null, so it is
            // not loaded again; an unknown name is not cached and warns on every call.
            if (!_clips.TryGetValue(soundName, out clip))
            {
                string path;
                if (!GameResourcesManager.Sounds.TryGetValue(soundName, out path))
                {
                    Debug.LogWarning("Sound " + soundName + " not exist in paths");
                    return null;
                }

                clip = Resources.Load<AudioClip>(path);
                _clips[soundName] = clip;
            }

            return clip;
        }

        private AudioSource CreateSource(string sourceName)
        {
            // Each source gets its own child object under the manager, named after the sound.
            var sourceObject = new GameObject(sourceName);
            sourceObject.transform.parent = transform;
            return sourceObject.AddComponent<AudioSource>();
        }
    }
}
