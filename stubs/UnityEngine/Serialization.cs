// Stand-in for the Unity engine (UnityEngine.Serialization): the scripts import the namespace and
// use none of it. It holds FormerlySerializedAs, which keeps a field's saved value under an old name.
namespace UnityEngine.Serialization
{
	public sealed class FormerlySerializedAsAttribute : System.Attribute { }
}
