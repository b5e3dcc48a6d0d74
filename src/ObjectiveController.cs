using Assets.Scripts;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the day's three objectives in "ObjectiveData.json", tracks their progress against the
/// daily report and pays out their coin rewards.
/// </summary>
public class ObjectiveController : MonoBehaviour
{
    const string FileName = "ObjectiveData.json";

    /// <summary>
    /// Static, so it survives scene loads; later copies destroy themselves in Awake and only the
    /// first keeps running.
    /// </summary>
    private static bool spawned = false;
    private void Awake()
    {
        if (!spawned)
        {
            spawned = true;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    /// <summary>
    /// Picks three different objectives, each at a random tier: Easy, Moderate or Hard sets the
    /// target and pays 10, 20 or 30 coins.
    /// </summary>
    public void GenerateDailyObjectives()
    {
        DataController dataCtrl = FindObjectOfType<DataController>();
        ObjectiveList objectiveList = dataCtrl.LoadGameDataFromFile<ObjectiveList>(FileName);

        List<Objective> pool = new List<Objective>(objectiveList.Objectives);
        objectiveList.ActiveObjectives = new List<ActiveObjective>();

        for (int i = 0; i < 3; i++)
        {
            Objective objective = pool[Random.Range(0, pool.Count)];
            // Removed from the pool so the same objective is not drawn twice.
            pool.Remove(objective);

            int tier = Random.Range(0, 3);
            int[] targets = { objective.Easy, objective.Moderate, objective.Hard };

            ActiveObjective activeObjective = new ActiveObjective();
            activeObjective.Id = objective.Id;
            activeObjective.ObjectiveStr = objective.ObjectiveStr;
            activeObjective.Field = objective.Field;
            activeObjective.Target = targets[tier];
            activeObjective.Progress = 0;
            activeObjective.Reward = (tier + 1) * 10;

            objectiveList.ActiveObjectives.Add(activeObjective);
        }

        dataCtrl.OverwriteGameDataToFile<ObjectiveList>(objectiveList, FileName);
    }

    /// <summary>
    /// Adds one text entry per active objective under child 1 of the panel, e.g. "Destroy enemies
    /// 12/50", then brings the panel in.
    /// </summary>
    public void ShowDailyObjectives(GameObject objectiveUI)
    {
        ObjectiveList objectiveList = RefreshProgress();
        Transform entries = objectiveUI.transform.GetChild(1);

        foreach (ActiveObjective objective in objectiveList.ActiveObjectives)
        {
            GameObject entry = new GameObject("Objective" + objective.Id);
            Text entryText = entry.AddComponent<Text>();
            entryText.text = objective.ObjectiveStr + " " + objective.Progress + "/" + objective.Target;
            entry.transform.SetParent(entries, false);
        }

        FindObjectOfType<UIController>().ShowAlert(null);
    }

    public bool CheckIfObjectivesCompleted()
    {
        foreach (ActiveObjective objective in RefreshProgress().ActiveObjectives)
        {
            if (objective.Progress >= objective.Target)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Pays every completed objective's reward into "Coins" and drops it from the active list; the
    /// text shows the total, e.g. "+30".
    /// </summary>
    public void ClaimRewards(GameObject rewardTxt)
    {
        FindObjectOfType<AudioManager>().ButtonClickSound();

        ObjectiveList objectiveList = RefreshProgress();
        int reward = 0;

        foreach (ActiveObjective objective in objectiveList.ActiveObjectives.FindAll(o => o.Progress >= o.Target))
        {
            reward += objective.Reward;
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + objective.Reward);
        }

        objectiveList.ActiveObjectives.RemoveAll(o => o.Progress >= o.Target);
        FindObjectOfType<DataController>().OverwriteGameDataToFile<ObjectiveList>(objectiveList, FileName);

        rewardTxt.GetComponent<Text>().text = "+" + reward;
    }

    /// <summary>
    /// Loads the objectives, copies each active objective's progress from the daily report and
    /// saves the list back.
    /// </summary>
    ObjectiveList RefreshProgress()
    {
        DataController dataCtrl = FindObjectOfType<DataController>();
        ReportController reportCtrl = FindObjectOfType<ReportController>();
        ObjectiveList objectiveList = dataCtrl.LoadGameDataFromFile<ObjectiveList>(FileName);

        foreach (ActiveObjective objective in objectiveList.ActiveObjectives)
        {
            objective.Progress = reportCtrl.GetDailyReportValue(objective.Field);
        }

        dataCtrl.OverwriteGameDataToFile<ObjectiveList>(objectiveList, FileName);

        return objectiveList;
    }
}
