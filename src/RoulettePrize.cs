/// <summary>
/// One sector of the roulette: its chance out of 100, its stop angle and what it pays.
/// </summary>
[System.Serializable]
public class RoulettePrize
{
    public int chance;
    public float angle;
    public Pet.DailyRewardType type;
    public int num;
}
