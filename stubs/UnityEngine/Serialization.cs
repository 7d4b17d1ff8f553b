// Stand-in for the Unity engine (UnityEngine.Serialization): FormerlySerializedAs, which keeps a
// field's saved value under an old name. JsonUtility here reads fields by their current name only.
namespace UnityEngine.Serialization
{
	[System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
	public sealed class FormerlySerializedAsAttribute : System.Attribute
	{
		public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
		public string oldName { get; }
	}
}
