/*
 * Setup gives player and bot fresh CarSettings, and CreateBot then replaces bot with one
 * GameManager builds from player at Difficult.
 */
using UnityEngine;

public class TempBotCreator : MonoBehaviour
{
    public int Difficult;
    public CarSettings player;
    public CarSettings bot;
    public void Setup() {
        bot = new CarSettings();
        player = new CarSettings(); 
    }
    public void CreateBot() {
        bot = GameManager.Access.MakeBot(player, Difficult);
    }
}
