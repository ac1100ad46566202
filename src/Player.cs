/// <summary>
/// A player progress record kept in GlobalVariable.player and saved as one JSON value through
/// GameDataManger. LitJson uses the empty constructor and the public setters to rebuild it from the
/// save. A fresh game starts with both indexes, coins and meter at zero and all four skill levels
/// at 1. The two array fields are '#'-joined strings that start as "0#".
/// </summary>
public class Player
{
    public Player() { }
    public Player(int playerHeroIndex, int playerJewelIndex, double playerCoins, int gameMeter, int playerDamageLevel, int playerTimeLevel, int playerDisatanceLevel, int playerCritLevel, string playerHeroArray, string playerJewelArray)
    {
        this.playerHeroIndex = playerHeroIndex;
        this.playerJewelIndex = playerJewelIndex;
        this.playerCoins = playerCoins;
        this.gameMeter = gameMeter;
        this.playerDamageLevel = playerDamageLevel;
        this.playerTimeLevel = playerTimeLevel;
        this.playerDisatanceLevel = playerDisatanceLevel;
        this.playerCritLevel = playerCritLevel;
        this.playerHeroArray = playerHeroArray;
        this.playerJewelArray = playerJewelArray;
    }

    public int playerHeroIndex { get; set; }
    public int playerJewelIndex { get; set; }
    public double playerCoins { get; set; }
    public int gameMeter { get; set; }
    public int playerDamageLevel { get; set; }
    public int playerTimeLevel { get; set; }
    public int playerDisatanceLevel { get; set; }
    public int playerCritLevel { get; set; }
    public string playerHeroArray { get; set; }
    public string playerJewelArray { get; set; }
}
