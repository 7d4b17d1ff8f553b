// Stand-in for Coffee.UIExtensions' UIEffect (tone, colour and blur filters on a UI graphic):
// plain data, nothing is drawn.
using UnityEngine;

namespace Coffee.UIExtensions
{
	/// <summary>toneLevel: how strongly the tone filter (e.g. grayscale) applies, 0 to 1.</summary>
	public class UIEffect : MonoBehaviour
	{
		public float toneLevel = 1f;
	}
}
