/*
 * Builds randomized task sets for a player. A Task holds three TaskTemplate entries, one money
 * task, one XP task and one other task, placed in shuffled slots, plus money and XP prizes that
 * grow with the iteration number. Each task kind picks one of its Type variants at random in its
 * constructor. It derives its targets from iteration times player level, and the mode and map
 * variants also pick a game mode or level at random. All randomness comes from UnityEngine.Random,
 * so results follow its global state; TaskManager itself adds nothing beyond these nested types.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class TaskManager : MonoBehaviour {
    /// <summary>
    /// One generated set of three tasks with its rewards; every value is fixed once the constructor
    /// returns.
    /// </summary>
    private class Task {
        public TaskTemplate[] tasks;
        public int MoneyPrize;
        public int XPPrize;
        /// <summary>
        /// Takes the player level first and the iteration second, while the task constructors take
        /// iteration first, so the calls below pass the arguments back in that order.
        /// </summary>
        public Task(int playerLevel, int iteration) {
            // Both prizes are 500 per iteration, e.g. iteration 3 gives 1500 money and 1500 XP.
            MoneyPrize = iteration * 500;
            XPPrize = iteration * 500;
            int level = GameManager.Access.Player.GetLevel();
            tasks = new TaskTemplate[3];
            // Slot numbers are the Tag values 0, 1 and 2, so they double as indexes into tasks.
            var freeSlots = new List<int>(new int[] { (int)TaskTemplate.Tag.Money, (int)TaskTemplate.Tag.XP, (int)TaskTemplate.Tag.Other });
            // The loop index picks the task kind and freeSlots[pick] picks its slot. Removing pick
            // afterwards stops two kinds from landing in the same slot.
            for (int i = 0; i < tasks.Length; i++) {
                // The int overload of Random.Range excludes its upper bound, so pick is always a
                // valid index into the shrinking list; e.g. picks 1, 0, 0 place Money in slot 1,
                // XP in slot 0 and Other in slot 2.
                var pick = Random.Range(0, freeSlots.Count);
                switch (i) {
                    case (int)TaskTemplate.Tag.Money:
                        tasks[freeSlots[pick]] = new MoneyTask(iteration, playerLevel);
                        break;
                    case (int)TaskTemplate.Tag.XP:
                        tasks[freeSlots[pick]] = new XPTask(iteration, playerLevel);

                        break;
                    case (int)TaskTemplate.Tag.Other:
                        tasks[freeSlots[pick]] = new OtherTask(iteration, playerLevel);

                        break;
                }
                freeSlots.RemoveAt(pick);

            }

        }
        public LevelSelect.Levels GetAwalibleLevel() {



            return LevelSelect.Levels.Circle1;
        }
        public GameSessionSettings.GameModes GetAwalibleGM() {



            return GameSessionSettings.GameModes.Bet;
        }
    }

    /// <summary>
    /// Base for the three task kinds: each carries its display text and a completion check.
    /// </summary>
    private abstract class TaskTemplate {
        public enum Tag {
            Money,
            XP,
            Other
        }
        /// <summary>
        /// OtherTask sets this for its three race variants and its first two drift-point variants;
        /// its other variants, MoneyTask and XPTask leave it null.
        /// </summary>
        public string TaskText;
        public abstract bool Check();
    }
    private class OtherTask : TaskTemplate {
        public enum Type {
            Win_X_Races,
            Win_X_Races_In_Mode_Y,
            Win_X_Races_On_Map_Y,
            Get_X_DriftPoints,
            Get_X_DriftPoints_In_Mode_Y,
            Get_X_DriftPoints_On_Map_Y,
            Take_X_Sec_Airtime,
            Take_X_Sec_Offroad,
            Crash_X_Conuses,
            Crash_X_Tables,
            Crash_X_Blocks
        }
        int TargetRaceWinsCount;
        int TargetXPCount;
        int TargetDriftPointsCount;
        int TargetCrachConusCount;
        int TargetCrachTableCount;
        int TargetCrachBlockCount;
        float TargetAirTime;
        float TargetOffroadTime;
        GameSessionSettings.GameModes TargetRaceMode;
        LevelSelect.Levels TargetLevel;
        Type TaskType;
        public OtherTask(int iteration, int playerLevel) {
            // Enum.GetNames gives the member count, here 11, and the exclusive upper bound lets
            // every variant come up with equal odds.
            TaskType = (Type)Random.Range(0, System.Enum.GetNames(typeof(Type)).Length);
            switch (TaskType) {
                case Type.Win_X_Races:
                    // The target is iteration times player level, e.g. iteration 2 at level 3
                    // needs 6 wins.
                    TargetRaceWinsCount = iteration * playerLevel;
                    TaskText = "Win " + TargetRaceWinsCount + " races";
                    break;
                case Type.Win_X_Races_In_Mode_Y:
                    // Halved and rounded up, so any positive product gives at least 1: 2 × 3 = 6
                    // gives 3, and 1 × 3 = 3 gives 2.
                    TargetRaceWinsCount = Mathf.CeilToInt(iteration * playerLevel / 2f);
                    // With Length - 1 as the exclusive bound, the last GameModes member is never
                    // chosen; the cast lines up with members only if they are numbered from 0
                    // upward.
                    TargetRaceMode = (GameSessionSettings.GameModes)Random.Range(0, System.Enum.GetNames(typeof(GameSessionSettings.GameModes)).Length - 1);
                    TaskText = "Win " + TargetRaceWinsCount + " races in " + TargetRaceMode.ToString() + " mode";
                    break;
                case Type.Win_X_Races_On_Map_Y:
                    // Quartered and rounded up: a product of 6 gives 2, and 1 gives 1.
                    TargetRaceWinsCount = Mathf.CeilToInt(iteration * playerLevel / 4f);
                    // Unlike the mode picks, this bound lets every LevelSelect.Levels member be
                    // chosen.
                    TargetLevel = (LevelSelect.Levels)Random.Range(0, System.Enum.GetNames(typeof(LevelSelect.Levels)).Length);
                    TaskText = "Win " + TargetRaceWinsCount + " races on " + TargetLevel.ToString() + " map";
                    break;
                case Type.Get_X_DriftPoints:
                    // CeilToInt of an integer product leaves it unchanged, so this is the product
                    // times 500, e.g. 6 gives 3000; the mode and map variants below use 250 and
                    // 100 instead.
                    TargetDriftPointsCount = Mathf.CeilToInt(iteration * playerLevel) * 500;
                    TaskText = "Get " + TargetDriftPointsCount + " drift points";
                    break;
                case Type.Get_X_DriftPoints_In_Mode_Y:
                    TargetDriftPointsCount = Mathf.CeilToInt(iteration * playerLevel) * 250;
                    TargetRaceMode = (GameSessionSettings.GameModes)Random.Range(0, System.Enum.GetNames(typeof(GameSessionSettings.GameModes)).Length - 1);
                    TaskText = "Get " + TargetDriftPointsCount + " in " + TargetRaceMode.ToString() + " mode";
                    break;
                case Type.Get_X_DriftPoints_On_Map_Y:
                    TargetDriftPointsCount = Mathf.CeilToInt(iteration * playerLevel) * 100;
                    TargetLevel = (LevelSelect.Levels)Random.Range(0, System.Enum.GetNames(typeof(LevelSelect.Levels)).Length);
                    break;
                case Type.Take_X_Sec_Airtime:
                    // Airtime and offroad targets are a number of seconds equal to the product,
                    // stored as floats.
                    TargetAirTime = iteration * playerLevel;
                    break;
                case Type.Take_X_Sec_Offroad:
                    TargetOffroadTime = iteration * playerLevel;
                    break;
                case Type.Crash_X_Conuses:
                    TargetCrachConusCount = iteration * playerLevel;
                    break;
                case Type.Crash_X_Tables:
                    // Tables use half and blocks a quarter of the product, rounded up, just as the
                    // race variants do.
                    TargetCrachTableCount = Mathf.CeilToInt(iteration * playerLevel / 2f);
                    break;
                case Type.Crash_X_Blocks:
                    TargetCrachBlockCount = Mathf.CeilToInt(iteration * playerLevel / 4f);
                    break;
            }
        }
        public override bool Check() {
            return true;
        }
    }
    private class MoneyTask : TaskTemplate {
        public enum Type {
            Get_X_MoneyCount,
            Get_X_MoneyCount_In_Mode_Y,
            Get_X_MoneyCount_On_Map_Y
        }
        int TargetMoneyCount;
        GameSessionSettings.GameModes TargetRaceMode;
        LevelSelect.Levels TargetLevel;
        Type TaskType;
        public MoneyTask(int iteration, int playerLevel) {
            // Chooses among the three money variants with equal odds.
            TaskType = (Type)Random.Range(0, System.Enum.GetNames(typeof(Type)).Length);
            switch (TaskType) {
                case Type.Get_X_MoneyCount:
                    // Half the product rounded up, times 500: iteration 1 at level 3 gives 2 × 500
                    // = 1000. The mode variant uses 250 per step for 500, and the map variant uses
                    // the plain product times 100 for 300.
                    TargetMoneyCount = Mathf.CeilToInt(iteration * playerLevel / 2f) * 500;
                    break;
                case Type.Get_X_MoneyCount_In_Mode_Y:
                    TargetMoneyCount = Mathf.CeilToInt(iteration * playerLevel / 2f) * 250;
                    TargetRaceMode = (GameSessionSettings.GameModes)Random.Range(0, System.Enum.GetNames(typeof(GameSessionSettings.GameModes)).Length - 1);
                    break;
                case Type.Get_X_MoneyCount_On_Map_Y:
                    TargetMoneyCount = iteration * playerLevel * 100;
                    TargetLevel = (LevelSelect.Levels)Random.Range(0, System.Enum.GetNames(typeof(LevelSelect.Levels)).Length);
                    break;
            }
        }
        public override bool Check() {
            return true;
        }
    }
    private class XPTask : TaskTemplate {
        public enum Type {
            Get_X_XPCount,
            Get_X_XPCount_In_Mode_Y,
            Get_X_XPCount_On_Map_Y,
            Get_Player_Level_X
        }
        int TargetXPCount;
        int TargetPlayerLevel;
        GameSessionSettings.GameModes TargetRaceMode;
        LevelSelect.Levels TargetLevel;
        Type TaskType;
        public XPTask(int iteration, int playerLevel) {
            // Four variants, each chosen with odds of one in four.
            TaskType = (Type)Random.Range(0, System.Enum.GetNames(typeof(Type)).Length);
            switch (TaskType) {
                case Type.Get_X_XPCount:
                    // XP targets follow the same formulas as MoneyTask, e.g. iteration 2 at level
                    // 2 gives 2 × 500 = 1000 here.
                    TargetXPCount = Mathf.CeilToInt(iteration * playerLevel / 2f) * 500;
                    break;
                case Type.Get_X_XPCount_In_Mode_Y:
                    TargetXPCount = Mathf.CeilToInt(iteration * playerLevel / 2f) * 250;
                    TargetRaceMode = (GameSessionSettings.GameModes)Random.Range(0, System.Enum.GetNames(typeof(GameSessionSettings.GameModes)).Length - 1);
                    break;
                case Type.Get_X_XPCount_On_Map_Y:
                    TargetXPCount = iteration * playerLevel * 100;
                    TargetLevel = (LevelSelect.Levels)Random.Range(0, System.Enum.GetNames(typeof(LevelSelect.Levels)).Length);
                    break;
                case Type.Get_Player_Level_X:
                    // Asks for one level above the level passed in, whatever the iteration.
                    TargetPlayerLevel = playerLevel + 1;
                    break;
            }


        }
        public override bool Check() {
            return true;
        }
    }
}
