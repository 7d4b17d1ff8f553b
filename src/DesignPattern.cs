// The namespace SlotAircraftField imports; none of the files use a type from it.
namespace _Main.Script.DesignPattern
{
}
