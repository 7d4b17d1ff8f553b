// Stand-in for Doozy UI's Doozy.Engine.Extensions: the scripts import the namespace and call none
// of it. It holds one of the package's extension classes, empty.
namespace Doozy.Engine.Extensions
{
	public static class RectTransformExtensions { }
}
