using MoreMountains.Tools;
using UnityEngine;

/// <summary>
/// The menu's bottom navigation tabs; redDots holds each tab's red dot, 0 the shop and 1 the
/// quests.
/// </summary>
public class NavigationTabMenu : Singleton<NavigationTabMenu>
{
    public GameObject[] redDots;
}
