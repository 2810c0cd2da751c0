using System;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using Torvolia.Quizocalypse;
using Xunit;

namespace TorvoliaQuizocalypse.Tests
{
    /// <summary>
    /// Tests that build the game in this process: one at a time, since the game keeps static
    /// instances.
    /// </summary>
    [CollectionDefinition("Game in this process", DisableParallelization = true)]
    public class GameInThisProcess
    {
    }

    /// <summary>
    /// Runs the game in this process as Program.Main does, with a script as its standard input
    /// and trial mode turned off by the test's own call; saves go to the given folder.
    /// </summary>
    public static class FullGame
    {
        public static string Play(string script, string saveFolder)
        {
            TextReader input = Console.In;
            TextWriter output = Console.Out;
            string saves = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            string folder = Directory.GetCurrentDirectory();
            StringWriter printed = new StringWriter();
            Console.SetIn(new StringReader(script));
            Console.SetOut(printed);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", saveFolder);
            Guide.SimulateTrialMode = false;
            try
            {
                using (Quizocalypse game = new Quizocalypse())
                {
                    game.Run();
                }
            }
            finally
            {
                Guide.SimulateTrialMode = true;
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", saves);
                Directory.SetCurrentDirectory(folder);
                Console.SetIn(input);
                Console.SetOut(output);
            }
            return printed.ToString();
        }
    }
}
