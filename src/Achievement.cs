// Play Games achievements for drifting, as indexes of GooglePlayServices.UnlockAchievement.
public static class Achievement {
    public const int Cool_Drifter = 1;
    public const int Advance_Drifter = 2;
    public const int Master_Drifter = 3;
}
