/*
 * Keys for saved game data: first-run and player records, audio switches, status flags and times,
 * first death and exit markers, upgrade prices, and coin reward amounts.
 */
using UnityEngine;

public enum GameKey
{
    FIRST_RUN,
    PLAYER,
    ACHIEVEMENTS,

    MUSIC,
    SOUND,

    ACHIEVEMENT_ACTIVE,
    HELP_STATUS,
    AD_STATUS,
    OFFLINE_TIME,

    FIRST_DEAD,
    FIRST_EXIT,

    DAMGE_PRICE,
    RANGE_RPICE,
    DURNING_PRICE,
    CRIT_PRICE,

    ENEMY_DEAD_REWARD,
    BOSS_DEAD_REWARD,
    BOX_GOLD_REWARD,
    FEST_GOLD_REWARD,
    SPIRIT_GOLD_REWARD,
    FREE_GOLD_REWARD,
    RESULT_GOLD_REWARD,
}
