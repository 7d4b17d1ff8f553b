// Stand-ins for packages that the scripts import but whose members no script in the build calls
// yet: Sirenix Odin (OdinInspector, Serialization), UniRx, MoreMountains.NiceVibrations. Each
// namespace holds what the scripts use of it, and nothing more.
namespace Sirenix.OdinInspector
{
	[System.AttributeUsage(System.AttributeTargets.All)]
	public sealed class ButtonAttribute : System.Attribute { public ButtonAttribute() { } public ButtonAttribute(string name) { } }
}

namespace Sirenix.Serialization
{
	[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
	public sealed class OdinSerializeAttribute : System.Attribute { }
}

namespace UniRx
{
	public static class Observable { }
}

namespace MoreMountains.NiceVibrations
{
	public enum HapticTypes { Selection, Success, Warning, Failure, LightImpact, MediumImpact, HeavyImpact }
}
