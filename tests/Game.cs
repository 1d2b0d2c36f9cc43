using System;
using System.IO;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the game as a fresh install would: a new PlayerPrefs file, an empty engine and the
    /// host's scenes; Restart keeps the file, as a second launch does.
    /// </summary>
    public sealed class Game
    {
        public readonly StringWriter Output = new StringWriter();
        public readonly Host Host;

        public Game()
        {
            string dir = Path.Combine(Path.GetTempPath(), "cargame-tests");
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(dir, Guid.NewGuid() + ".json"));
            Host = new Host(Output);
            Restart();
        }

        /// <summary>Closes the game and launches it again on the same saved progress.</summary>
        public void Restart()
        {
            Engine.Reset();
            RCC_Settings.Reload();
            Scenes.Register();
        }

        public Game Start()
        {
            Host.Start();
            Engine.Run(0.1f);
            return this;
        }

        public void Do(string actions)
        {
            foreach (string line in actions.Split('\n'))
                Host.Execute(line);
        }

        public string Scene
        {
            get { return SceneManager.GetActiveScene().name; }
        }

        public static T Find<T>(string name) where T : Component
        {
            return Host.FindActive(name).GetComponent<T>();
        }
    }

    /// <summary>Tests that fail when the game logged an error or exception while they ran.</summary>
    public abstract class ErrorFreeTests : IDisposable
    {
        protected ErrorFreeTests()
        {
            Debug.Errors.Clear();
        }

        public void Dispose()
        {
            Assert.Empty(Debug.Errors);
        }
    }
}
