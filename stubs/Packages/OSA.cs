// Stand-in for Optimized ScrollView Adapter (Com.TheFallenGames.OSA): the scripts import its
// namespaces but call none of it. Each namespace holds one of the package's base types, empty.
namespace Com.TheFallenGames.OSA.Core
{
	public class BaseParams { }
}

namespace Com.TheFallenGames.OSA.CustomParams
{
	public class BaseParamsWithPrefab { }
}

namespace Com.TheFallenGames.OSA.DataHelpers
{
	public class SimpleDataHelper<T> { }
}

namespace Com.TheFallenGames.OSA.Util
{
	public class ScrollbarFixer8 : UnityEngine.MonoBehaviour { }
}
