// Stand-in for the Unity engine's assets and sound: Resources reads the game's Resources folder
// beside the build output; an AudioSource keeps time and prints a line for each play, as the
// sound device's stand-in. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text;
	}

	public class Texture2D : Object
	{
		public int width;
		public int height;
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public static class Resources
	{
		private static readonly Dictionary<string, Object> s_pCache = new Dictionary<string, Object>();

		public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		internal static void ClearCache() { s_pCache.Clear(); }

		/// <summary>Every file of the Resources folder, as its path less its last extension.</summary>
		private static IEnumerable<(string sPath, string sFile)> Files()
		{
			if (!Directory.Exists(Folder)) yield break;
			foreach (string sFile in Directory.GetFiles(Folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
			{
				string sRelative = Path.GetRelativePath(Folder, sFile).Replace('\\', '/');
				int iDot = sRelative.LastIndexOf('.');
				yield return (iDot > sRelative.LastIndexOf('/') ? sRelative.Substring(0, iDot) : sRelative, sFile);
			}
		}

		public static Object Load(string sPath) { return Load(sPath, typeof(Object)); }

		public static Object Load(string sPath, Type type)
		{
			foreach ((string sAssetPath, string sFile) in Files().Where(f => f.sPath == sPath))
			{
				Object pObject = LoadFile(sAssetPath, sFile);
				if (pObject != null && type.IsInstanceOfType(pObject)) return pObject;
			}
			return null;
		}

		public static Object[] LoadAll(string sFolder, Type type)
		{
			return Files().Where(f => f.sPath.StartsWith(sFolder + "/", StringComparison.Ordinal))
				.Select(f => LoadFile(f.sPath, f.sFile)).Where(o => o != null && type.IsInstanceOfType(o)).ToArray();
		}

		public static void UnloadAsset(Object pAsset)
		{
			foreach (string sKey in s_pCache.Where(p => p.Value == (object)pAsset).Select(p => p.Key).ToList()) s_pCache.Remove(sKey);
		}

		private static Object LoadFile(string sPath, string sFile)
		{
			if (s_pCache.TryGetValue(sFile, out Object pCached)) return pCached;
			Object pObject;
			string sName = Path.GetFileName(sPath);
			switch (Path.GetExtension(sFile).ToLowerInvariant())
			{
				case ".txt": case ".xml": case ".bytes":
					pObject = new TextAsset { text = File.ReadAllText(sFile) };
					break;
				case ".wav":
					pObject = new AudioClip { length = WavLength(File.ReadAllBytes(sFile)) };
					break;
				case ".png":
					byte[] pPng = File.ReadAllBytes(sFile);
					// Only the width and height are read from the PNG header; unlike this stub,
					// Unity's Texture2D also holds the image's pixels.
					pObject = new Texture2D { width = BigEndian(pPng, 16), height = BigEndian(pPng, 20) };
					break;
				case ".collection":
					pObject = tk2dSpriteCollectionData.Read(File.ReadAllLines(sFile));
					break;
				default:
					return null;
			}
			pObject.name = sName;
			s_pCache[sFile] = pObject;
			return pObject;
		}

		private static int BigEndian(byte[] p, int i) { return (p[i] << 24) | (p[i + 1] << 16) | (p[i + 2] << 8) | p[i + 3]; }

		/// <summary>Seconds of a PCM wave: the data chunk's size over the byte rate.</summary>
		private static float WavLength(byte[] p)
		{
			int iByteRate = BitConverter.ToInt32(p, 28);
			for (int i = 12; i + 8 <= p.Length; i += 8 + BitConverter.ToInt32(p, i + 4))
			{
				if (p[i] == 'd' && p[i + 1] == 'a' && p[i + 2] == 't' && p[i + 3] == 'a') return (float)BitConverter.ToInt32(p, i + 4) / iByteRate;
			}
			return 0;
		}
	}

	public class AudioSource : Behaviour
	{
		private static readonly List<AudioSource> s_pPlaying = new List<AudioSource>();

		public AudioClip clip;
		public float volume = 1.0f;
		public bool loop;
		public bool mute;
		public bool ignoreListenerVolume;
		public float time;
		private bool m_bPlaying;

		/// <summary>Plays until its clip's length has passed, unless it loops; a pause stops it short.</summary>
		public bool isPlaying { get { return m_bPlaying && !m_bDestroyed; } }

		public void Play()
		{
			time = 0;
			m_bPlaying = clip != null;
			if (m_bPlaying && !s_pPlaying.Contains(this)) s_pPlaying.Add(this);
			Engine.Print("Sound: plays " + (clip == null ? "nothing" : "'" + clip.name + "'") + " on " + name + (loop ? " (loop)" : "") + (mute ? " (muted)" : ""));
		}

		public void Stop()
		{
			m_bPlaying = false;
			time = 0;
		}

		public void Pause() { m_bPlaying = false; }

		/// <summary>
		/// This stub only prints a line and ignores fVolumeScale, whereas Unity plays the clip once
		/// at that volume scale.
		/// </summary>
		public void PlayOneShot(AudioClip pClip, float fVolumeScale)
		{
			Engine.Print("Sound: plays '" + pClip.name + "' once on " + name);
		}

		internal static void AdvanceAll(float fSeconds)
		{
			foreach (AudioSource pSource in s_pPlaying.ToList())
			{
				if (!pSource.isPlaying)
				{
					s_pPlaying.Remove(pSource);
					continue;
				}
				pSource.time += fSeconds;
				if (pSource.time < pSource.clip.length) continue;
				if (pSource.loop && pSource.clip.length > 0) pSource.time %= pSource.clip.length;
				else pSource.Stop();
			}
		}
	}
}
