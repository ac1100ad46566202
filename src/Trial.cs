/// <summary>
/// Two trial indexes; GameDataInit recreates this as (0, 0) on every start.
/// </summary>
public class Trial
{
    public Trial(int heroTrialIndex, int gemTrialIndex)
    {
        this.heroTrialIndex = heroTrialIndex;
        this.gemTrialIndex = gemTrialIndex;
    }

    public int heroTrialIndex { get; set; }
    public int gemTrialIndex { get; set; }
}
