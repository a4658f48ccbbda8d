/// <summary>
/// Conditions that can lock a helix ball, from none to level and achievement goals.
/// </summary>
public enum HelixBallLockType
{
    None,
    LevelReached,
    Achievement_3_TimeInGame,
    Achievement_4_DestroyFloor,
    Achievement_5_OpenChest,
    Achievement_6_SpinWheel,
    Achievement_7_DailyBonus
}
