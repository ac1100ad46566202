using UnityEngine;

/// <summary>
/// Enemy difficulty tiers, with values rising from LOW to GOD.
/// </summary>
public enum EnemyLevel
{
    LOW,
    NORMAL,
    HARD,
    GOD
}
