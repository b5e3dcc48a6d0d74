/// <summary>
/// One value per DailyReport counter, in the report's field order.
/// </summary>
public enum ReportFields
{
    enemyKills,
    AllySaves,
    TotalPickUps,
    HealthPickUps,
    TimePickUps,
    BossKills,
    BossTurretKills,
    Boss1Kills,
    Boss2Kills,
    BestCombo,
    BestScore,
    TurretUnlockerBuys,
    Retries,
    TotalSessions,
    BestSessionTime
}
