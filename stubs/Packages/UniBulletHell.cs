// Stand-in for Uni Bullet Hell's UbhTransformExtention: FindInChildren, also as an extension of
// Transform.
using UnityEngine;

public static class UbhTransformExtention
{
	/// <summary>The first descendant with this name, depth first; null if none.</summary>
	public static Transform FindInChildren(this Transform self, string name)
	{
		for (int i = 0; i < self.childCount; i++)
		{
			Transform child = self.GetChild(i);
			if (child.name == name) return child;
			Transform found = child.FindInChildren(name);
			if (found != null) return found;
		}
		return null;
	}
}
