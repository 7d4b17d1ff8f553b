// Stand-ins for packages that the scripts import but call nothing of: Sirenix Odin (OdinInspector,
// Serialization), RDG's Vibration, MoreMountains.NiceVibrations. Each namespace holds the attributes
// the scripts put on their members, else one of the package's types, empty.
namespace Sirenix.OdinInspector
{
	[System.AttributeUsage(System.AttributeTargets.All)] public sealed class ButtonAttribute : System.Attribute { }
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
	public static class MMVibrationManager { }
}
