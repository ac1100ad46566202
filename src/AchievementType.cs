/*
 * Kinds of achievement, such as kills, bosses, boxes, runes and distance.
 */
using UnityEngine;

public enum AchievementType
{
    ACHIEVEMENT_KILL,
    ACHIEVEMENT_BOSS,
    ACHIEVEMENT_BOX,
    ACHIEVEMENT_RUNE,
    ACHIEVEMENT_METER,
    ACHIEVEMENT_SPRITE,
    ACHIEVEMENT_UPGRADE,
}
