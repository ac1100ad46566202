/// <summary>
/// Identifies a skin by index, plus a flag saying whether it is a hero skin.
/// </summary>
public class UnlockSkin
{
    public UnlockSkin(bool isHero, int skinIndex)
    {
        this.isHero = isHero;
        this.skinIndex = skinIndex;
    }

    public bool isHero { get; set; }
    public int skinIndex { get; set; }
}
