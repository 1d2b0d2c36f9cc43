/*
 * Checks the player profile's experience, level and boost rules against a started game. Each test
 * gets its own Game, started past the tutorial, and holds the profile that GameManager.Access
 * exposes. The constructor subscribes to GameManager.OnLevelUp to count level-ups. Dispose removes
 * that handler and puts the UnbiasedTime offset back to zero, so a shifted clock or a stale
 * counter does not reach the next test.
 */
using System;
using Xunit;

namespace Tests
{
    /// <summary>The PlayerProfile rules the garage and race jobs rest on.</summary>
    public class ProfileTests : IDisposable
    {
        readonly Game game = new Game();
        readonly GameManager.PlayerProfile player;
        int levelEvents;

        public ProfileTests()
        {
            // Saving the tutorial as done before Start makes the game open as a repeat launch
            // rather than a first one.
            UnityEngine.PlayerPrefs.SetString("Tutorial", "1");
            game.Start();
            player = GameManager.Access.Player;
            // OnLevelUp is static, so the handler must come off in Dispose, or it would keep
            // counting for a disposed instance.
            GameManager.OnLevelUp += CountLevel;
        }

        public void Dispose()
        {
            GameManager.OnLevelUp -= CountLevel;
            UnbiasedTime.Offset = TimeSpan.Zero;
        }

        void CountLevel()
        {
            levelEvents++;
        }

        [Fact]
        public void ExperienceLevelsUpPastTheThresholdWithTheBoostMultipliers()
        {
            player.PlusExperience(600); // ads on: 1.5 times
            Assert.Equal(900, player.GetExperience());
            Assert.Equal(1, player.GetLevel());
            // 100 at 1.5 times adds 150, making 1050: the 1000 to leave level 1 is taken off, and
            // 50 carries over.
            player.PlusExperience(100);
            Assert.Equal(2, player.GetLevel());
            Assert.Equal(50, player.GetExperience());
            Assert.Equal(1, levelEvents);

            player.SwitchGameAds(false);
            player.PlusExperience(100);
            // With ads off the multiplier is 1: 50 + 100 = 150.
            Assert.Equal(150, player.GetExperience());
            player.AddBoostTime(1);
            player.PlusExperience(100);
            // A boost with ads off doubles: 100 becomes 200, and 150 + 200 = 350.
            Assert.Equal(350, player.GetExperience());
            player.SwitchGameAds(true);
            // Ads and boost together give 2.5, not 1.5 times 2.
            Assert.Equal(2.5f, player.GetBoostMultiplier());

            player.AddXPWithoutBoost(5000); // 2000 to level 3, 3000 to level 4
            Assert.Equal(4, player.GetLevel());
            Assert.Equal(350, player.GetExperience());
        }

        [Fact]
        public void BoostRunsOutWhenItsTimeHasPassed()
        {
            player.SwitchGameAds(false);
            player.AddBoostTime(2);
            Assert.True(player.DoBoostActive());
            Assert.StartsWith("01:59", player.GetBoostTime());
            // The 2-hour boost is read 2.1 hours later on the unbiased clock, past its end.
            UnbiasedTime.Offset = TimeSpan.FromHours(2.1);
            Assert.False(player.DoBoostActive());
            Assert.Equal("00:00:00", player.GetBoostTime());
            Assert.Equal(1f, player.GetBoostMultiplier());
        }
    }
}
