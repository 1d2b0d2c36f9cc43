/*
 * Runs three launches through the Game harness. A fresh profile starts in the Tutorial scene. Once
 * the tutorial flag is set, a launch starts in the Garage and keeps the launch count and money. A
 * launch after the saved money was changed outside the game comes back with starting values.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstLaunchGoesToTutorialLaterOnesToGarageAndAnEditedSaveStartsOver()
        {
            Game game = new Game();
            game.Start();
            Assert.Equal("Tutorial", game.Scene);
            Assert.Equal(1, GameManager.Access.Player.totalLaunches);
            Assert.True(GameManager.Access.FirstLaunch);

            GameManager.Access.Player.AddMoney(250);
            PlayerPrefs.SetString("Tutorial", "1");
            game.Restart();
            game.Start();
            Assert.Equal("Garage", game.Scene);
            Assert.Equal(2, GameManager.Access.Player.totalLaunches);
            // 1250 is the 1000 a fresh profile starts with, as the last check shows, plus the 250
            // added before the restart.
            Assert.Equal(1250, GameManager.Access.Player.GetMoney());

            // Money edited in the save while the game is closed: the profile doesn't match its hash.
            PlayerPrefs.SetInt("PlayerMoney", 99999);
            game.Restart();
            game.Start();
            Assert.Equal(1000, GameManager.Access.Player.GetMoney());
            // The count is 1 again because this start is counted as the first launch of a rebuilt
            // profile.
            Assert.Equal(1, GameManager.Access.Player.totalLaunches);
        }
    }
}
