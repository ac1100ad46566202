using UnityEngine;

/// <summary>
/// Kinds of pickup item: coins, light, box and sprite.
/// </summary>
public enum ItemType
{
    COINS,
    LIGHT,
    BOX,
    SPRITE
}
