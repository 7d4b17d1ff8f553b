// Stand-in for the Unity engine's WWW download (UnityEngine): there is no network here, so a
// download is over at once with an error and loads nothing into a texture. EscapeURL encodes for
// a URL, a space as '+'.
using System;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, DXT1 = 10, DXT5 = 12 }

	public class WWW : CustomYieldInstruction, IDisposable
	{
		public WWW(string url) { this.url = url; }
		public string url { get; }
		public bool isDone => true;
		public string error => "No network: " + url;
		public override bool keepWaiting => false;
		public void LoadImageIntoTexture(Texture2D texture) { }
		public void Dispose() { }
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}
}
