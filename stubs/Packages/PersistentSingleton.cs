// Stand-in for the global PersistentSingleton<T> of the Unity helpers the project imported: the
// same as MoreMountains.Tools' one.
using UnityEngine;

public class PersistentSingleton<T> : MoreMountains.Tools.PersistentSingleton<T> where T : Component
{
}
