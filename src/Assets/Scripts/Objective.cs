/*
 * Serializable data classes for objectives: each Objective holds one target value per difficulty
 * and the ReportFields entry it measures, and each ActiveObjective holds a chosen Target with its
 * Progress and Reward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts {
    [Serializable]
    public class Objective
    {
        public int Id;
        public string ObjectiveStr;
        public int Easy;
        public int Moderate;
        public int Hard;
        public ReportFields Field;
    }

    [Serializable]
    public class ObjectiveList
    {
        /// <summary>
        /// Both lists start empty rather than null, so code that reads them can iterate straight
        /// away even when nothing has been filled in.
        /// </summary>
        public List<Objective> Objectives = new List<Objective>();
        public List<ActiveObjective> ActiveObjectives = new List<ActiveObjective>();
    }

    [Serializable]
    public class ActiveObjective
    {
        public int Id;
        public string ObjectiveStr;
        public ReportFields Field;
        public int Target;
        public int Progress;
        public int Reward;
    }
}
