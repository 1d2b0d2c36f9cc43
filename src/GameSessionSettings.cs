/*
 * Serializable data holder with no behaviour of its own, grouping one session's player and bot car
 * settings, level, modes, prizes and target and best results.
 */
using UnityEngine;
using MyBox;

/// <summary>
/// Lets Unity serialize the public fields below as part of an owning object.
/// </summary>
[System.Serializable]
public class GameSessionSettings
{
	public enum GameModes
	{
		/// <summary>
		/// Unity stores enum fields by their integer value, so reordering or inserting members
		/// changes which mode saved data maps to.
		/// </summary>
		Time, Drag, Drift, Circle, Duel, Bet, Gymkhana, Chase, Free
	}
	public enum TrainingModes
	{
		Basic, withShadow, withGhostBot, withBot
	}
	public CarSettings carSettings;
	public int TimeOfDay;
	public CarSettings RacingBot;
	public float targetResult;
	public int MoneyPrize;
	public int XPPrize;
	public int Difficult;
	public LevelSelect.Levels currentLevel;
	public GameModes GameMode;
	public TrainingModes TrainingMode;
	public string saveName;
	public float BestResult;
}
