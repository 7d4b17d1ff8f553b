// Stand-in for the Unity engine's WWW download (UnityEngine): there is no network here, so a
// download is over at once and loads nothing into a texture. EscapeURL encodes for a URL, a space
// as '+'.
using System;

namespace UnityEngine
{
	public enum TextureFormat { DXT1 = 10 }

	public class WWW : CustomYieldInstruction, IDisposable
	{
		public WWW(string url) { }
		public override bool keepWaiting => false;
		public void LoadImageIntoTexture(Texture2D texture) { }
		public void Dispose() { }
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}
}
