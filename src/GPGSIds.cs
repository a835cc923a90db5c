/// <summary>
/// Constant leaderboard identifier used to reference the game's leaderboard.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_drift_car_racing__3d_car_driving_simulator = "LEADERBOARD_ID_PLACEHOLDER";
}
