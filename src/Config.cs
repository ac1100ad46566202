/*
 * Exposes designer-filled tables of enemy formations, boss formations, achievements, heroes and
 * gems to the rest of the game. Unity serializes the nested classes into the inspector lists.
 * Awake copies each list reference into a static field. The static tables are null until this
 * component has woken, and after that they share the same list objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class Config : MonoBehaviour {

	[System.Serializable]
	public class EnemyFormation
	{
        public EnemyLevel level;
		public bool isSpecial;
		public List<EnemyProperty> enemyPostions;
	}

	[System.Serializable]
	public class AchievementProperty
	{
		public AchievementType achievementType;
        public string baseDesc;
		public int[] completedCondition;
		public int[] completedReward;
	}

	[System.Serializable]
	public class HeroProperty
	{
        public Quality heroLevel;
        public string productId;
        public string heroName;
		public int unlockMeter;
		public string unlockPrice;
        public bool isMoneyPrice;
	}

    [System.Serializable]
    public class GemProperty
    {
        public Quality gemLevel;
        public string productId;
        public string gemName;
        public int unlockMeter;
        public string unlockPrice;
        public bool isMoneyPrice;
    }

    [System.Serializable]
    public class EnemyProperty
    {
        public bool isSpecial;
        public Vector3 enemyPostion;
    }

    public List<EnemyFormation> _enemyFormations;
    public List<EnemyFormation> _bossFormationsBoss;
	public List<AchievementProperty> _achievementProperty;
    public List<HeroProperty> _heroProperty;
    public List<GemProperty> _gemProperty;

    public static List<EnemyFormation> enemyFormations;
    public static List<EnemyFormation> bossFormationsBoss;
    public static List<AchievementProperty> achievementProperty;
	public static List<HeroProperty> heroProperty;
    public static List<GemProperty> gemProperty;

    /// <summary>
    /// This must run before any code reads the static tables; a second Config in a scene would
    /// overwrite them with its own lists.
    /// </summary>
    void Awake()
	{
        enemyFormations = _enemyFormations;
		bossFormationsBoss = _bossFormationsBoss;
		achievementProperty = _achievementProperty;
        heroProperty = _heroProperty;
        gemProperty = _gemProperty;
    }
}
