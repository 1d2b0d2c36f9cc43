using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>
    /// The host: registers the scene builders, starts the game at the Logo scene and plays the
    /// player's part, one action a line from standard input.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Scenes.Register();
            Host host = new Host(Console.Out);
            host.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
                host.Execute(line);
            return 0;
        }
    }
}
