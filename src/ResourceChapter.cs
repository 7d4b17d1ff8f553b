using MoreMountains.Tools;
using UnityEngine;

/// <summary>
/// The shared sprite store, as far as the logic reads it: the pilot avatars that generated
/// leaderboard rivals pick from. Its full first-commit definition is in UIChapterManager.cs; when
/// that file comes into the build, this file goes.
/// </summary>
public class ResourceChapter : PersistentHumbleSingleton<ResourceChapter>
{
    public Sprite[] spriteAvatarPilots;
}
