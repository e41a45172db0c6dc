/*
 * Plays music, sound effects and voice-over through AudioSources assigned in the inspector. Music
 * and effects are looked up by clip name in the two clip arrays. Voice-over clips are loaded from
 * Resources on demand, and the previous one is unloaded first. Two music sources take turns: a new
 * track starts silent on the idle source and fades in while the playing source fades out and is
 * then stopped, both through FadeAudio coroutines. The direct start and both fades use one private
 * volume ceiling for music.
 */
using UnityEngine;
using System.Collections;
using System;
 
namespace VELRALIX.TrailerParkKingEp2.Controller.Services
{
	public class CAudioManager : MonoBehaviour
	{		
		public AudioSource m_pAudioSource1; // Used for Fading Music
		public AudioSource m_pAudioSource2; // Used for Fading Music
		public AudioSource m_pSoundInstanceAudioSource1;
		public AudioSource m_pSoundInstanceAudioSource2;
		public AudioSource m_pVoiceOverAudioSource; // Plays VO
		public AudioClip[] m_pMusicAudioClipArray; // Music Resources
		public AudioClip[] m_pSoundAudioClipArray; // SFX Resources
		public float m_fFadeInSeconds = 0.75f;
      public float m_fFadeOutSeconds = 1.0f;
      /// <summary>
      /// Ceiling for music volume. Both the direct start in PlayMusic and both ends of FadeAudio
      /// use it, so music played here never goes above 0.05.
      /// </summary>
      private float m_fMaxMusicVolume = 0.05f;
      private AudioClip m_pFadingInAudioClip; // Currently Playing Music
      private AudioClip m_pFadingOutAudioClip;
      private AudioClip m_pVoiceOverAudioClip = null; // Currently Playing VO
		/// <summary>
		/// Set in Start and changed by EnableMusic and DisableMusic, but only IsMusicEnabled reads
		/// it. Callers must check it themselves before calling PlayMusic.
		/// </summary>
		private bool m_bMusicEnabled;
      /// <summary>
      /// Remembers whether the first instance source was playing when PauseSounds ran, so
      /// ResumeSounds restarts only a sound that was actually interrupted.
      /// </summary>
      private bool m_bAudioSource1CanPlay;

      void Start()
		{
         m_bMusicEnabled = true;
		}
		
      public string GetCurrentMusicAudioClipName()
		{
         // The field is null until PlayMusic has been called at least once, so calling this
         // earlier throws NullReferenceException.
         return m_pFadingInAudioClip.name;
		}
		
       public void EnableMusic()
		{
			m_bMusicEnabled = true;
		}
		
       public void DisableMusic()
		{
			m_bMusicEnabled = false;
		}
		
       public bool IsMusicEnabled()
		{
			return m_bMusicEnabled;
		}
		
       public void PlayMusic(string sName)
		{			
			// Find Named Resource
         AudioClip pAudioClip = null;
         // Linear search by clip name. If two clips share a name, the first one in the array wins.
         foreach (AudioClip pAudioClipIter in m_pMusicAudioClipArray) {
				if (pAudioClipIter.name == sName) {
               pAudioClip = pAudioClipIter;
					break;
				}
			}
			
			// Check To Make Sure Music Exists
			if (pAudioClip == null) {
            Debug.Log("Error: " + name + " was Not able to Find '" + sName + "' Music File...");
            // Debug.Break pauses play in the Editor. It does not return from this method.
            Debug.Break();
			}
			
			// Make Sure Audio Source is Not Already Playing
         if (m_pAudioSource1.isPlaying && m_pAudioSource2.isPlaying) {
            // Get Music Clip Being Played
            Debug.Log("Info: Track1 = " + m_pAudioSource1.clip.name + " Track 2 = " + m_pAudioSource2.clip.name);
            return;
         }

         // With ignoreListenerVolume set, AudioListener.volume does not scale these sources, so
         // their own volume is the only level.
         m_pAudioSource1.ignoreListenerVolume = true;
         m_pAudioSource2.ignoreListenerVolume = true;

			// Source 1 holds the current track, so the new one starts on source 2 at volume 0. The
			// fade-out stops source 1 at the end, so the next call finds one source free.
			if (m_pAudioSource1.isPlaying) {
            m_pFadingOutAudioClip = m_pFadingInAudioClip;
            m_pFadingInAudioClip = pAudioClip;
				
				m_pAudioSource2.volume = 0;
            m_pAudioSource2.clip = m_pFadingInAudioClip;
				m_pAudioSource2.Play();
				
            StartCoroutine(FadeAudio(m_fFadeOutSeconds, FadeTypeEnum.Out, m_pAudioSource1));
            StartCoroutine(FadeAudio(m_fFadeInSeconds, FadeTypeEnum.In, m_pAudioSource2));
			} else if (m_pAudioSource2.isPlaying) {
            m_pFadingOutAudioClip = m_pFadingInAudioClip;
            m_pFadingInAudioClip = pAudioClip;

            m_pAudioSource1.volume = 0;
            m_pAudioSource1.clip = m_pFadingInAudioClip;
				m_pAudioSource1.Play();

            StartCoroutine(FadeAudio(m_fFadeOutSeconds, FadeTypeEnum.Out, m_pAudioSource2));
            StartCoroutine(FadeAudio(m_fFadeInSeconds, FadeTypeEnum.In, m_pAudioSource1));
			} else {
            m_pFadingInAudioClip = pAudioClip;
            m_pAudioSource1.clip = m_pFadingInAudioClip;
				m_pAudioSource1.volume = m_fMaxMusicVolume;
				m_pAudioSource1.Play();
			}
		}
		
      /// <summary>
      /// Checks every half second until at least one music source is free, then hands off to
      /// PlayMusic. It only runs when started with StartCoroutine.
      /// </summary>
      IEnumerator WaitToPlayMusic(string sName) {	
         while (m_pAudioSource1.isPlaying && m_pAudioSource2.isPlaying) {
         	yield return new WaitForSeconds(0.5f);
         }	
         
         PlayMusic(sName);
      }

       /// <summary>
       /// PlayOneShot on the second instance source layers effects over each other instead of
       /// replacing the clip. The source volume is reset to 1, so fVolume alone sets the loudness.
       /// </summary>
       public void PlaySound(string sName, float fVolume = 1.0f)
		{
         bool bFoundClip = false;
         foreach (AudioClip pAudioClip in m_pSoundAudioClipArray) {
            if (pAudioClip.name == sName) {
               m_pSoundInstanceAudioSource2.ignoreListenerVolume = true;
               m_pSoundInstanceAudioSource2.volume = 1.0f;
               m_pSoundInstanceAudioSource2.PlayOneShot(pAudioClip, fVolume);
               bFoundClip = true;
               break;
            }
         }

         if (!bFoundClip) {
            Debug.Log("Error: " + name + " was Not able to find Sound Effect = " + sName);
            Debug.Break();
         }
		}

      /// <summary>
      /// Reports only the first instance source, the one used by PlaySoundInstance, StopSound and
      /// Pause/ResumeSounds. One-shots from PlaySound are not seen.
      /// </summary>
      public bool IsSoundInstancePlaying()
      {
         return m_pSoundInstanceAudioSource1.isPlaying;
      }

       public void StopMusic()
		{
			if (m_pAudioSource1.isPlaying) {
				m_pAudioSource1.Stop();
			}
			
			if (m_pAudioSource2.isPlaying) {
				m_pAudioSource2.Stop();
			}
		}
		
       /// <summary>
       /// Muting leaves the tracks and any fades running, so ResumeMusic comes back at the track's
       /// current position.
       /// </summary>
       public void MuteMusic()
		{
         m_pAudioSource1.mute = true;
         m_pAudioSource2.mute = true;
		}
		
       public void ResumeMusic()
		{
         m_pAudioSource1.mute = false;
         m_pAudioSource2.mute = false;
		}
		
       public void StopVoice() {
         if (m_pVoiceOverAudioClip != null) {
            Resources.UnloadAsset(m_pVoiceOverAudioClip);
         }
		}

       /// <summary>
       /// sName is a Resources path, not an entry in the clip arrays. A missing clip throws, while
       /// missing music or effects only log.
       /// </summary>
       public void PlayVoiceOver(string sName, float fVolume)
		{
         if (m_pVoiceOverAudioClip != null) {
            Resources.UnloadAsset(m_pVoiceOverAudioClip);
         }

         m_pVoiceOverAudioClip = Resources.Load(sName) as AudioClip;
         if (m_pVoiceOverAudioClip != null) {
            m_pVoiceOverAudioSource.ignoreListenerVolume = true;
            m_pVoiceOverAudioSource.loop = false;
            m_pVoiceOverAudioSource.clip = m_pVoiceOverAudioClip;
            m_pVoiceOverAudioSource.volume = fVolume;
            m_pVoiceOverAudioSource.Play();
         } else {
            throw new Exception("Error: " + name + " was NOT able to find VO = " + sName);
         }
		}

      /// <summary>
      /// Assigning the clip and calling Play replaces whatever source 1 was playing, so only one
      /// instance sound, optionally looping, plays at a time. A missing name throws.
      /// </summary>
      public void PlaySoundInstance(string sName, float fVolume = 1.0f, bool bLoop = false)
      {
         bool bFoundClip = false;
         foreach (AudioClip pAudioClip in m_pSoundAudioClipArray) {
            if (pAudioClip.name == sName) {
               m_pSoundInstanceAudioSource1.ignoreListenerVolume = true;
               m_pSoundInstanceAudioSource1.loop = bLoop;
               m_pSoundInstanceAudioSource1.clip = pAudioClip;
               m_pSoundInstanceAudioSource1.volume = fVolume;
               m_pSoundInstanceAudioSource1.Play();
               bFoundClip = true;
               break;
            }
         }

         if (!bFoundClip) {
            throw new Exception("Error: " + name + " was Not able to find Sound Effect = " + sName);
         }
      }
   	   
   	/// <summary>
   	/// Lets callers check a name before PlaySound or PlaySoundInstance, which log or throw when the
   	/// name is missing.
   	/// </summary>
   	public bool VerifySound(string sName) 
   	{   	   
   	   foreach (AudioClip pAudioClip in m_pSoundAudioClipArray) {
         	if (pAudioClip.name == sName) {
   	   	   return true;
   	   	} 	   	
   	   }
   	   
   	   return false;
   	}
   	
   	public bool VerifyMusic(string sName) 
   	{   	   
   	   foreach (AudioClip pAudioClip in m_pMusicAudioClipArray) {
         	if (pAudioClip.name == sName) {
   	   	   return true;
   	   	} 	   	
   	   }
   	   
   	   return false;
   	}	
   	
		public void  PauseSounds()
		{
      m_bAudioSource1CanPlay = m_pSoundInstanceAudioSource1.isPlaying;
      m_pSoundInstanceAudioSource1.Pause();
		// The paused position in seconds is kept in the x scale of the source's transform. For
		// example, pausing at 2.5 s gives scale (2.5, 0, 0), and ResumeSounds sets time back to
		// 2.5 after Play.
		m_pSoundInstanceAudioSource1.transform.localScale = new Vector3(m_pSoundInstanceAudioSource1.time, 0, 0);
		}
		
       public void ResumeSounds()
		{
         if (m_bAudioSource1CanPlay) {
            m_pSoundInstanceAudioSource1.Play();
            m_pSoundInstanceAudioSource1.time = m_pSoundInstanceAudioSource1.transform.localScale.x;
         }
		}
		
       /// <summary>
       /// The name only has to exist in the effects array. Whatever source 1 is playing is then
       /// stopped.
       /// </summary>
       public void StopSound(string sName)
		{
         bool bFoundSound = false;
         foreach (AudioClip pAudioClip in m_pSoundAudioClipArray) {
            if (pAudioClip.name == sName) {
               m_pSoundInstanceAudioSource1.Stop();
               bFoundSound = true;
               break;
            }
         }
         
         if (!bFoundSound) {
            Debug.Log("Error: Unable to find Sound = " + sName);
            Debug.Break();
         }
		}
		
      private IEnumerator FadeAudio(float timer, FadeTypeEnum pFadeTypeEnum, AudioSource pAudioSource) {
         float start = pFadeTypeEnum == FadeTypeEnum.In ? 0.0f : m_fMaxMusicVolume;
         float end = pFadeTypeEnum == FadeTypeEnum.In ? m_fMaxMusicVolume : 0.0f;
         float i = 0.0f;
      	float step = 1.0f / timer;

         // Example with timer 0.75: step is about 1.333. At 60 fps deltaTime is about 0.0167, so i
         // rises about 0.022 a frame and passes 1 after roughly 45 frames, about 0.75 s. Lerp
         // clamps i, so the last volume set is exactly end.
         while (i <= 1.0f) {
         	i += step * Time.deltaTime;
         	pAudioSource.volume = Mathf.Lerp(start, end, i);
         	yield return new WaitForSeconds(step * Time.deltaTime);
      	}

         // Stopping a faded-out source is what lets PlayMusic treat it as free for the next track.
         if (pFadeTypeEnum == FadeTypeEnum.Out && pAudioSource.isPlaying) {
            pAudioSource.Stop();
         }
      }
   	
      void Update()
   	{
   	}		
	}
}
