// Stand-ins for packages that the scripts import but whose members no script in the build calls
// yet: Sirenix Odin (OdinInspector, Serialization), RDG's Vibration, MoreMountains.NiceVibrations. Each
// namespace holds what the scripts use of it, and nothing more.
namespace Sirenix.OdinInspector
{
	[System.AttributeUsage(System.AttributeTargets.All)]
	public sealed class ButtonAttribute : System.Attribute { public ButtonAttribute() { } public ButtonAttribute(string name) { } }
	[System.AttributeUsage(System.AttributeTargets.All)] public sealed class ToggleGroupAttribute : System.Attribute { public ToggleGroupAttribute(string toggleMemberName, string groupTitle = null) { } }
	[System.AttributeUsage(System.AttributeTargets.All)] public sealed class LabelTextAttribute : System.Attribute { public LabelTextAttribute(string text) { } }
	[System.AttributeUsage(System.AttributeTargets.All)] public sealed class DisplayAsStringAttribute : System.Attribute { }
	[System.AttributeUsage(System.AttributeTargets.All)] public sealed class ReadOnlyAttribute : System.Attribute { }
	[System.AttributeUsage(System.AttributeTargets.All)] public sealed class TableListAttribute : System.Attribute { }
}

namespace Sirenix.Serialization
{
	[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
	public sealed class OdinSerializeAttribute : System.Attribute { }
}

namespace RDG
{
	public static class Vibration { }
}

namespace MoreMountains.NiceVibrations
{
	public enum HapticTypes { Selection, Success, Warning, Failure, LightImpact, MediumImpact, HeavyImpact }
}
