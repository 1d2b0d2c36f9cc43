using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Tests
{
    /// <summary>
    /// Starts a track directly, as Play in the garage would: a game past its first launch (the
    /// garage a plain scene), a session with the first car as Vehicle.GetCarConfiguration builds it,
    /// the best result read as LevelSelect reads it, then the track loaded.
    /// </summary>
    public static class Race
    {
        public const LevelSelect.Levels Track = LevelSelect.Levels.Desert_1;

        public static Game Start(GameSessionSettings.GameModes mode, Action<GameSessionSettings> setup = null, Game game = null)
        {
            if (game == null)
            {
                game = new Game();
                PlayerPrefs.SetString("Tutorial", "1");
                Engine.RegisterScene("Garage", () => { });
                game.Start();
            }
            GameSessionSettings s = GameManager.Access.GetSessionSettings();
            s.GameMode = mode;
            s.TrainingMode = GameSessionSettings.TrainingModes.Basic;
            s.carSettings = FirstCar();
            s.currentLevel = Track;
            s.saveName = Track + "[" + mode + "]";
            s.BestResult = ObscuredPrefs.GetFloat(s.saveName, -1f);
            s.MoneyPrize = 1000;
            s.XPPrize = 200;
            s.targetResult = 30;
            s.Difficult = 0;
            s.TimeOfDay = 0;
            if (setup != null)
                setup(s);
            SceneManager.LoadScene(Track.ToString());
            Engine.Run(1f);
            return game;
        }

        /// <summary>The first car at tuning step 0: each value the low end of its range.</summary>
        public static CarSettings FirstCar()
        {
            CarSpec spec = CarSpec.All[0];
            VehicleSettings v = spec.Settings();
            CarSettings car = new CarSettings(new int[5], new[]
            {
                v.Mass.x, v.Engine.x, v.Supercharger.x, v.Brakes.x, v.Transmission.x, v.WheelsAngle.x, v.WheelsAngleMin.x,
                v.WheelsAngleMinSpeed.x, v.WheelsBase.x, v.SuspensionStrength.x, v.SuspensionDamp.x, v.SuspensionLength.x
            });
            car.CarName = spec.Name;
            car.fullName = spec.FullName;
            car.accelerationRating = 20;
            car.controlRating = 15;
            car.stabilityRating = 18;
            car.BodyColor = Painter.AwalibleColors.Red1;
            car.WheelsColor = Painter.AwalibleColors.Black1;
            return car;
        }

        public static LevelManager Level
        {
            get { return Game.Find<LevelManager>("LevelManager"); }
        }
    }
}
