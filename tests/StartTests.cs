using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstLaunchGoesToTutorialAndLaterOnesToGarage()
        {
            Game game = new Game();
            game.Start();
            Assert.Equal("Tutorial", game.Scene);
            Assert.Equal(1, GameManager.Access.Player.totalLaunches);
            Assert.True(GameManager.Access.FirstLaunch);

            PlayerPrefs.SetString("Tutorial", "1");
            game.Restart();
            game.Start();
            Assert.Equal("Garage", game.Scene);
            Assert.Equal(2, GameManager.Access.Player.totalLaunches);
        }
    }
}
