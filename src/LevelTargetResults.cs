/*
 * Serializable asset pairing a level with per-mode target results and XP and money prizes, each
 * found by a linear search on the mode.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "Target result", menuName = "Target result for level", order = 1)]
[Serializable]
public class LevelTargetResults : ScriptableObject
{
    public LevelSelect.Levels LevelName;
    public string LevelNameString;
    public ResultForGameMode[] Targets;

    /// <summary>
    /// Returns the first entry whose Mode matches, so later duplicates are ignored; a mode with no
    /// entry yields 0, as in the other two getters.
    /// </summary>
    public int GetXPPrize(GameSessionSettings.GameModes mode)
    {
        for (int i = 0; i < Targets.Length; i++)
        {
            if (mode == Targets[i].Mode)
            {
                return Targets[i].XPPrize;
            }
        }
        return 0;
    }
    
    public int GetMoneyPrize(GameSessionSettings.GameModes mode)
    {
        for (int i = 0; i < Targets.Length; i++)
        {
            if (mode == Targets[i].Mode)
            {
                return Targets[i].MoneyPrize;
            }
        }
        return 0;
    }

    public float GetTargetResult(GameSessionSettings.GameModes mode)
    {
        for (int i = 0; i < Targets.Length; i++)
        {
            if (mode == Targets[i].Mode)
            {
                return Targets[i].TargetResult;
            }
        }
        return 0;
    }

    [Serializable]
    public class ResultForGameMode
    {
        public GameSessionSettings.GameModes Mode;
        public float TargetResult;
        public int XPPrize;
        public int MoneyPrize;
    }
}
