/*
 * Keeps one report of today's counters in memory, read from DailyReport.json through
 * DataController. On Start, a report whose date is not today is reset on file and read again, and
 * ObjectiveController is asked for new daily objectives. Increment and Set change one field chosen
 * by ReportFields and then save the whole report at once. Get reads one field. DataCtrl and
 * DailyReport are only set in Start, so no other method works before it has run.
 */
using Assets.Scripts;
using System;
using System.Globalization;
using UnityEngine;

public class ReportController : MonoBehaviour
{
    DailyReport DailyReport;
    DataController DataCtrl;
 

    /// <summary>
    /// Static, so it outlives scene loads. The first instance is kept across loads and every later
    /// one removes itself in Awake.
    /// </summary>
    private static bool spawned = false;
    private void Awake()
    {
        // Safeguard against extraneous object spawning when resetting, canceling etc.
        if (!spawned)
        {
            spawned = true;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Destroyed immediately, not at frame end, so the duplicate never reaches Start and
            // never reads or resets the report file.
            DestroyImmediate(gameObject);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        DataCtrl = FindObjectOfType<DataController>();
        Initialize();
        // A report from another day is reset on file and read again, so the new day starts afresh.
        if (!CheckDailyReportValidity())
        {
            // Reset Report
            DataCtrl.ResetFileToDefault("DailyReport.json");
            Initialize();
            // Generate New Objectives
            FindObjectOfType<ObjectiveController>().GenerateDailyObjectives();
        }
    }

    public void Initialize()
    {
        // Reloads from disk, replacing any in-memory values that were not saved.
        ReadDailyReport();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Returns the parsed file as is. Nothing here checks its fields.
    /// </summary>
    void ReadDailyReport()
    {
        DailyReport = DataCtrl.LoadGameDataFromFile<DailyReport>("DailyReport.json");
    }

    /// <summary>
    /// The stored Date must use this exact text form, two-digit month and day with a four-digit
    /// year from local time. Any other format counts as another day and triggers a reset.
    /// </summary>
    bool CheckDailyReportValidity()
    {
        if (DailyReport.Date == DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture))
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Adds value to the field. BestCombo and BestScore are added to as well, so callers wanting a
    /// maximum use SetDailyReportValue. An unknown field changes nothing, but the report is still
    /// saved.
    /// </summary>
    public void IncrementDailyReportValue(ReportFields field, int value)
    {
        switch (field)
        {
            case ReportFields.enemyKills:
                {
                    // A negative value lowers the count. Nothing here limits the result.
                    DailyReport.EnemyKills += value;
                }
                break;
            case ReportFields.AllySaves:
                {
                    DailyReport.AllySaves += value;
                }
                break;
            case ReportFields.TotalPickUps:
                {
                    DailyReport.TotalPickUps += value;
                }
                break;
            case ReportFields.HealthPickUps:
                {
                    DailyReport.HealthPickUps += value;
                }
                break;
            case ReportFields.TimePickUps:
                {
                    DailyReport.TimePickUps += value;
                }
                break;

            case ReportFields.BossKills:
                {
                    DailyReport.BossKills += value;
                }
                break;
            case ReportFields.BossTurretKills:
                {
                    DailyReport.BossTurretKills += value;
                }
                break;
            case ReportFields.Boss1Kills:
                {
                    DailyReport.Boss1Kills += value;
                }
                break;
            case ReportFields.Boss2Kills:
                {
                    DailyReport.Boss2Kills += value;
                }
                break;
            case ReportFields.BestCombo:
                {
                    DailyReport.BestCombo += value;
                }
                break;
            case ReportFields.BestScore:
                {
                    DailyReport.BestScore += value;
                }
                break;
          
            case ReportFields.TurretUnlockerBuys:
                {
                    DailyReport.TurretUnlockerBuys += value;
                }
                break;
            case ReportFields.Retries:
                {
                    DailyReport.Retries += value;
                }
                break;
            case ReportFields.TotalSessions:
                {
                    DailyReport.TotalSessions += value;
                }
                break;
            case ReportFields.BestSessionTime:
                {
                    // Treats BestSessionTime as a running sum here, like every other field in this
                    // switch.
                    DailyReport.BestSessionTime += value;
                }
                break;
            default:
                break;
        }

        // Every change writes the whole file, so a crash loses at most the current change.
        SaveDailyReport();
    }

    /// <summary>
    /// Replaces the field outright, with no comparison to the old value. Callers such as
    /// ScoreManager compare first and only call this when the new value is larger.
    /// </summary>
    public void SetDailyReportValue(ReportFields field, int value)
    {
        switch (field)
        {
            case ReportFields.enemyKills:
                {
                    DailyReport.EnemyKills = value;
                }
                break;
            case ReportFields.AllySaves:
                {
                    DailyReport.AllySaves = value;
                }
                break;
            case ReportFields.TotalPickUps:
                {
                    DailyReport.TotalPickUps = value;
                }
                break;
            case ReportFields.HealthPickUps:
                {
                    DailyReport.HealthPickUps = value;
                }
                break;
            case ReportFields.TimePickUps:
                {
                    DailyReport.TimePickUps = value;
                }
                break;

            case ReportFields.BossKills:
                {
                    DailyReport.BossKills = value;
                }
                break;
            case ReportFields.BossTurretKills:
                {
                    DailyReport.BossTurretKills = value;
                }
                break;
            case ReportFields.Boss1Kills:
                {
                    DailyReport.Boss1Kills = value;
                }
                break;
            case ReportFields.Boss2Kills:
                {
                    DailyReport.Boss2Kills = value;
                }
                break;
            case ReportFields.BestCombo:
                {
                    DailyReport.BestCombo = value;
                }
                break;
            case ReportFields.BestScore:
                {
                    DailyReport.BestScore = value;
                }
                break;

            case ReportFields.TurretUnlockerBuys:
                {
                    DailyReport.TurretUnlockerBuys = value;
                }
                break;
            case ReportFields.Retries:
                {
                    DailyReport.Retries = value;
                }
                break;
            case ReportFields.TotalSessions:
                {
                    DailyReport.TotalSessions = value;
                }
                break;
            case ReportFields.BestSessionTime:
                {
                    DailyReport.BestSessionTime = value;
                }
                break;
            default:
                break;
        }

        SaveDailyReport();
    }

    /// <summary>
    /// Returns -1 for a field with no case. That cannot be told apart from a stored -1.
    /// </summary>
    public int GetDailyReportValue(ReportFields field)
    {
        switch (field)
        {
            case ReportFields.enemyKills:
                {
                    return DailyReport.EnemyKills;
                }
              
            case ReportFields.AllySaves:
                {
                    return DailyReport.AllySaves;
                }
               
            case ReportFields.TotalPickUps:
                {
                    return DailyReport.TotalPickUps;
                }
               
            case ReportFields.HealthPickUps:
                {
                    return DailyReport.HealthPickUps;
                }
               
            case ReportFields.TimePickUps:
                {
                    return DailyReport.TimePickUps;
                }

            case ReportFields.BossKills:
                {
                    return DailyReport.BossKills;
                }
               
            case ReportFields.BossTurretKills:
                {
                    return DailyReport.BossTurretKills;
                }
                
            case ReportFields.Boss1Kills:
                {
                    return DailyReport.Boss1Kills;
                }
                
            case ReportFields.Boss2Kills:
                {
                    return DailyReport.Boss2Kills;
                }
               
            case ReportFields.BestCombo:
                {
                    return DailyReport.BestCombo;
                }
              
            case ReportFields.BestScore:
                {
                    return DailyReport.BestScore;
                }
              
            case ReportFields.TurretUnlockerBuys:
                {
                    return DailyReport.TurretUnlockerBuys;
                }
               
            case ReportFields.Retries:
                {
                    return DailyReport.Retries;
                }
                
            case ReportFields.TotalSessions:
                {
                    return DailyReport.TotalSessions;
                }
                
            case ReportFields.BestSessionTime:
                {
                    return DailyReport.BestSessionTime;
                }
             
            default:
                break;
        }

        return -1;
    }

    public void SaveDailyReport()
    {
        // Writes the entire in-memory report over the file, keeping the same file name used by
        // ReadDailyReport and by the reset in Start.
        DataCtrl.OverwriteGameDataToFile<DailyReport>(DailyReport, "DailyReport.json");
    }

    /// <summary>
    /// Returns the report held in memory. It reflects every change since the last read, because
    /// Increment and Set update it before saving.
    /// </summary>
    public DailyReport GetDailyReport()
    {
        return DailyReport;
    }
}
