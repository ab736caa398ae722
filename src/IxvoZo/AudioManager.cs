/*
 * Plays and stops game audio through five sources (one-shot effects, the music track, and
 * background, overlay and looping effects), kept alive across scene loads. Global music and
 * effects volumes are static, read from the settings controller on wake and changed through the
 * setters, and each play call multiplies them by a per-sound factor. Plays from AudioClipSettings
 * use the configured clip and loop flag, while the overloads taking names load clips from
 * resources by path. Play calls on the persistent sources leave a matching clip running rather
 * than restarting it, and stop calls fade the source out before stopping it.
 */
using UnityEngine;

using DG.Tweening;

namespace IxvoZo {
	public partial class AudioManager : PrefabSingleton<AudioManager>{
		public AudioSource  effect;
		public AudioSource  track;

        public AudioSource backgroundSFX;
        public AudioSource overlaySFX;
		public AudioSource loopSFX;

		public static float musicVolume = 1;
		public static float sfxVolume = 1;

		public void Awake(){
			DontDestroyOnLoad(gameObject);
			musicVolume = DradeVio.Settings.SettingsController.Instance.MusicVolume;
			sfxVolume = DradeVio.Settings.SettingsController.Instance.FxVolume;
		}

        #region Audio Clip Configured Methods
        /// <summary>
        /// Plays the SFX.
        /// </summary>
        /// <param name="sfx">Sfx.</param>
        public void PlaySFX(AudioClipSettings sfx){
            // Completing any running fade first lets a pending stop's fade finish and fire before
            // the volume is set, so its zero volume cannot overwrite the new one.
            effect.DOKill(true);

            effect.volume = sfxVolume * sfx.volumeMultiplier;

			effect.Stop ();
			effect.loop = sfx.loop;
			effect.PlayOneShot (sfx.clip, sfxVolume * sfx.volumeMultiplier);
		}

        /// <summary>
        /// Plays the track of the specified clip settings.
        /// </summary>
        /// <param name="clipSettings">Clip settings.</param>
        public void PlayTrack(AudioClipSettings clipSettings, bool addInStack = false){
            track.DOKill(true);
            // Each play resets the volume because a finished stop leaves the source at zero.
            track.volume = musicVolume * clipSettings.volumeMultiplier;

			// Restarts only when nothing is loaded, the source is idle or the clip name differs;
			// asking for the track already playing just updates its volume.
			if (track.clip==null || !track.isPlaying || clipSettings.clip.name!=track.clip.name) { // Avoid to play a sound twice at the same time
				track.Stop ();
				track.loop = clipSettings.loop;
				track.clip = clipSettings.clip;
				track.Play ();
			}
		}

        public void PlayBackgroundSFX(AudioClipSettings audioSettings){
            backgroundSFX.DOKill(true);
            backgroundSFX.volume = sfxVolume * audioSettings.volumeMultiplier;

			if (backgroundSFX.clip==null || !backgroundSFX.isPlaying || audioSettings.clip.name != backgroundSFX.clip.name) { // Avoid to play a sound twice at the same time
				backgroundSFX.Stop ();
				backgroundSFX.loop = audioSettings.loop;
                backgroundSFX.clip = audioSettings.clip;
                backgroundSFX.Play ();
			}
		}

        public void PlayOverlaySFX(AudioClipSettings audioSettings){
            overlaySFX.DOKill(true);
            overlaySFX.volume = sfxVolume * audioSettings.volumeMultiplier;

            if (overlaySFX.clip == null || !overlaySFX.isPlaying || audioSettings.clip.name != overlaySFX.clip.name)
            { // Avoid to play a sound twice at the same time
                overlaySFX.Stop();
                overlaySFX.loop = audioSettings.loop;
                overlaySFX.clip = audioSettings.clip;
                overlaySFX.Play();
			}
		}

        public void StopSFX(AudioClipSettings audioSettings)
        {
            // Acts when no settings are given, the source is empty or the names match, so stopping
            // a sound that was already replaced leaves the new one playing.
            if (audioSettings == null || effect.clip == null || audioSettings.clip.name == effect.clip.name) {
                effect.DOKill(true);

                // Fades to zero over the clip's fade-out time (for example 1.5 s) and then stops;
                // null settings fade over zero seconds.
                effect.DOFade(0, audioSettings != null ? audioSettings.fadeOut : 0).OnComplete(() =>
                {
                    effect.Stop();
                });
            }
        }

        public void StopBackgroundSFX(AudioClipSettings audioSettings)
        {
            if (audioSettings == null || backgroundSFX.clip == null || audioSettings.clip.name == backgroundSFX.clip.name)
            {
                backgroundSFX.DOKill(true);

                backgroundSFX.DOFade(0, audioSettings != null ? audioSettings.fadeOut : 0).OnComplete(() =>
                {
                    backgroundSFX.Stop();
                });
            }            
        }

        public void StopOverlaySFX(AudioClipSettings audioSettings)
        {
            if (audioSettings == null || overlaySFX.clip == null || audioSettings.clip.name == overlaySFX.clip.name) {
                overlaySFX.DOKill(true);

                overlaySFX.DOFade(0, audioSettings != null ? audioSettings.fadeOut : 0).OnComplete(() =>
                {
                    overlaySFX.Stop();
                });
            }
        }

        public void StopTrack(AudioClipSettings audioSettings)
        {
            if (audioSettings == null || track.clip == null || audioSettings.clip.name == track.clip.name)
            {
                track.DOKill(true);

                track.DOFade(0, audioSettings != null ? audioSettings.fadeOut : 0).OnComplete(() =>
                {
                    track.Stop();
                });
            }
        }
        #endregion

            /// <summary>
            /// Plays the SFX.
            /// </summary>
            /// <param name="sfx">Sfx.</param>
        public void PlaySFX(AudioClip sfx, float volumeMultiplier = 1){
			effect.DOKill(true);
			// The source volume is the global level, while the one-shot scale carries the
			// multiplier.
			effect.volume = sfxVolume;
			effect.Stop ();
			effect.loop = false;
			effect.PlayOneShot (sfx, sfxVolume*volumeMultiplier);
		}

		public void PlaySFX(SFXname sfx, float volumeMultiplier = 1){
			// The clip path is built from the enum value's name under Audio/SFX.
			AudioClip au = Resources.Load<AudioClip>("Audio/SFX/" + sfx);
			PlaySFX(au, volumeMultiplier);
		}

		/// Sets the volume.
		public void SetVolume(float v){
			// Sets both global levels to one value and pushes it to every source.
			sfxVolume = v;
			effect.volume = sfxVolume;
			overlaySFX.volume = sfxVolume;
			backgroundSFX.volume = sfxVolume;
			loopSFX.volume = sfxVolume;

			musicVolume = v;
			track.volume = musicVolume;
		}
		
		public void SetMusicVolume(float v){
			musicVolume = v;
			track.volume = musicVolume;
		}

		public void SetSFXVolume(float v){
			sfxVolume = v;
			effect.volume = sfxVolume;
			overlaySFX.volume = sfxVolume;
			backgroundSFX.volume = sfxVolume;
			loopSFX.volume = sfxVolume;
		}

		public void PlayTrack(AudioName st, float volumeMultiplier = 1){
			// Loads from Audio/Soundtrack by the enum name and always loops, unlike the settings
			// overload, which takes the loop flag from the settings.
			AudioClip au = Resources.Load<AudioClip>("Audio/Soundtrack/" + st);

			track.DOKill(true);
			track.volume = musicVolume*volumeMultiplier;
			if (track.clip==null || !track.isPlaying || au.name!=track.clip.name) { // Avoid to play a sound twice at the same time
				track.Stop ();
				track.loop = true;
				track.clip = au;
				track.Play ();
			}
		}

		/// <summary>
		/// Keeps one effect looping on its own source until StopLoopSFX halts it without a fade.
		/// </summary>
		public void PlayLoopSFX(SFXname sfx, float volumeMultiplier = 1){
			AudioClip au = Resources.Load<AudioClip>("Audio/SFX/" + sfx);

			loopSFX.volume = sfxVolume * volumeMultiplier;
			if (loopSFX.clip==null || !loopSFX.isPlaying || au.name!=loopSFX.clip.name) { // Avoid to play a sound twice at the same time
				loopSFX.Stop ();
				loopSFX.clip = au;
				loopSFX.loop = true;
				loopSFX.Play ();
			}
		}

		public void PlayOverlaySFX(SFXname sfx, float volumeMultiplier = 1){
			AudioClip au = Resources.Load<AudioClip>("Audio/SFX/" + sfx);
			
			overlaySFX.DOKill(true);
			overlaySFX.volume = sfxVolume*volumeMultiplier;
			// The loop flag is not set here, so it stays as the last settings-based overlay play
			// left it.
			if (overlaySFX.clip==null || !overlaySFX.isPlaying || au.name!=overlaySFX.clip.name) { // Avoid to play a sound twice at the same time
				overlaySFX.Stop ();
				overlaySFX.clip = au;
				overlaySFX.Play ();
			}
		}
		
		public void StopLoopSFX(){
			loopSFX.Stop ();
		}

		/// <summary>
		/// Stops the effect source.
		/// </summary>
		private void StopMusic(){
			// Halts the one-shot effect source immediately, without a fade.
			effect.Stop ();
		}

		private void StopBackgroundMusic(){
			backgroundSFX.Stop ();
		}

		private void StopOverlayMusic(){
			overlaySFX.Stop ();
		}
		
		/// <summary>
		/// Stops the track.
		/// </summary>
		private void PauseMusic(){
			// Stops rather than pauses, so the track starts from the beginning on the next play.
			track.Stop ();
		}
	}
}
