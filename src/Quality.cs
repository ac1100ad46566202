using UnityEngine;

/// <summary>
/// Rarity grades whose values rise from Common through Immortal.
/// </summary>
public enum Quality
{
    Common,
    UnCommon,
    Rare,
    Legendary,
    Immortal
}
