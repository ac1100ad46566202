/// <summary>
/// A plain set of settable achievement counters, saved as JSON under the achievements key through
/// GameDataManger. The empty constructor lets LitJson build an instance when the value is read
/// back. BossController increments achievement_boss after each boss death.
/// </summary>
public class Achievement 
{
	public Achievement() { }
	
	public Achievement(int achievement_kill, int achievement_boss, int achievement_box, int achievement_rune, int achievement_meter, int achievement_sprite, int achievement_upGrade)
	{
		this.achievement_kill = achievement_kill;
		this.achievement_boss = achievement_boss;
        this.achievement_box = achievement_box;
		this.achievement_rune = achievement_rune;
        this.achievement_meter = achievement_meter;
        this.achievement_sprite = achievement_sprite;
        this.achievement_upGrade = achievement_upGrade;
    }

    public int achievement_kill { get; set; }
    public int achievement_boss { get; set; }
    public int achievement_box { get; set; }    
    public int achievement_rune { get; set; }
    public int achievement_meter { get; set; }
    public int achievement_sprite { get; set; }
    public int achievement_upGrade { get; set; }
}
