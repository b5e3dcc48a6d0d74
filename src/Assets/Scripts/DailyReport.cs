/*
 * Holds one day's play statistics as public fields so that JsonUtility can serialize it.
 * DataController writes a new instance to create or reset DailyReport.json.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Assets.Scripts
{
    [Serializable]
    public class DailyReport
    {
        /// <summary>
        /// This is set when the object is built, so each new report carries the local date in
        /// invariant MM/dd/yyyy form.
        /// </summary>
        public string Date = DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);

        public int EnemyKills = 0;
        public int AllySaves = 0;


        public int TotalPickUps = 0; //combined
        public int HealthPickUps = 0;
        public int TimePickUps = 0;

        public int BossKills = 0;
        public int BossTurretKills = 0;

        public int Boss1Kills = 0;
        public int Boss2Kills = 0;

        public int BestCombo = 0;
        public int BestScore = 0;
        public int TurretUnlockerBuys = 0;

        public int Retries = 0;
        public int TotalSessions = 0;
        public int BestSessionTime = 0;

    }
}
