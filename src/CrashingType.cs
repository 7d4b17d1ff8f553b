/// <summary>
/// How an enemy goes down; the enemy sheets name it in their crashingType text.
/// </summary>
public enum CrashingType
{
    EnemyDie
}
