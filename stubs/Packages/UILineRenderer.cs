// Stand-in for Unity UI Extensions' UILineRenderer (UnityEngine.UI.Extensions): a line through
// Points on a canvas, as plain data; nothing is drawn.
namespace UnityEngine.UI.Extensions
{
	public class UILineRenderer : MaskableGraphic
	{
		[SerializeField] Vector2[] m_points = new Vector2[0];

		/// <summary>The points the line goes through, in the graphic's space (the scene sets how many).</summary>
		public Vector2[] Points { get => m_points; set => m_points = value; }

		/// <summary>The package's spelling: the step between drawn segments.</summary>
		public float Resoloution { get; set; }
	}
}
