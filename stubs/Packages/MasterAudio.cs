// Stand-in for Dark Tonic's Master Audio (DarkTonic.MasterAudio): nothing is heard. Each sound and
// playlist started is recorded; the volumes are kept in PlayerPrefs, as the package keeps them.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class MasterAudio : MonoBehaviour
	{
		/// <summary>The sound groups played, in order.</summary>
		public static readonly List<string> SoundsPlayed = new List<string>();
		/// <summary>The playlists started, as "controller/playlist", in order.</summary>
		public static readonly List<string> PlaylistsStarted = new List<string>();

		public static void PlaySound(string sType) { SoundsPlayed.Add(sType); }
		public static void StartPlaylist(string playlistControllerName, string playlistName) { PlaylistsStarted.Add(playlistControllerName + "/" + playlistName); }
	}

	public static class PersistentAudioSettings
	{
		const string MusicVolumeKey = "MA_musicVolume";
		const string MixerVolumeKey = "MA_mixerVolume";

		public static float? MusicVolume
		{
			get { return PlayerPrefs.HasKey(MusicVolumeKey) ? PlayerPrefs.GetFloat(MusicVolumeKey) : (float?)null; }
			set { if (value.HasValue) PlayerPrefs.SetFloat(MusicVolumeKey, value.Value); else PlayerPrefs.DeleteKey(MusicVolumeKey); }
		}

		public static float? MixerVolume
		{
			get { return PlayerPrefs.HasKey(MixerVolumeKey) ? PlayerPrefs.GetFloat(MixerVolumeKey) : (float?)null; }
			set { if (value.HasValue) PlayerPrefs.SetFloat(MixerVolumeKey, value.Value); else PlayerPrefs.DeleteKey(MixerVolumeKey); }
		}
	}
}
