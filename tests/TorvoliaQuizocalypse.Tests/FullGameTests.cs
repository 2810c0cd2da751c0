/*
 * Runs the whole game in this process on scripted input and checks both the printed screens and
 * the high score file it saves. Each test gets a fresh temporary folder that FullGame.Play points
 * the saves at, and Dispose deletes it afterwards. SaveScores seeds the high score file before a
 * run. Output is split on "end of screen" into one piece per screen command, and the Screen
 * helpers read those pieces.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace TorvoliaQuizocalypse.Tests
{
    /// <summary>
    /// The jobs that only the full game reaches, run in this process with trial mode off.
    /// </summary>
    [Collection("Game in this process")]
    public class FullGameTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own empty save folder.
        /// </summary>
        private string _SaveFolder = Directory.CreateTempSubdirectory("quizocalypse").FullName;

        private string HighScoreFile
        {
            // Matches the container layout StorageDevice.OpenContainer uses, SavedGames/title
            // under the data folder, for the title Quizocalypse.
            get { return Path.Combine(_SaveFolder, "SavedGames/Quizocalypse/higscore"); }
        }

        private void SaveScores(params int[] points)
        {
            // The container folder does not exist yet before the first run, so it has to be
            // created here.
            Directory.CreateDirectory(Path.GetDirectoryName(HighScoreFile));
            // Writes the scores in the order given, unsorted. Each score gets a random id and the
            // name "Zombie" plus its points, so 4000 becomes Zombie4000.
            File.WriteAllText(HighScoreFile, new XElement("higscore", points.Select(p =>
                    new XElement("score", new XAttribute("points", p), new XAttribute("id", Guid.NewGuid()), "Zombie" + p))).ToString(SaveOptions.DisableFormatting));
        }

        public void Dispose()
        {
            Directory.Delete(_SaveFolder, true);
        }

        [Fact]
        public void CoffeeMachineBrewsACupInTheFullGame()
        {
            string printed = FullGame.Play(Screen.ToMenu + "\nDPadRight\nDPadRight\nDPadRight\nA\nwait 0.5\nscreen\n"
                    + "DPadDown\nwait 0.5\nX\nwait 1\nscreen\nwait 1.2\nscreen\nBack\nwait 0.5\nscreen", _SaveFolder);
            // Each screen command ends its output with "end of screen", so the four screen
            // commands give pieces 0 to 3.
            string[] screens = Regex.Split(printed, "end of screen");

            Assert.DoesNotContain("MakeCoffee/Coin ", screens[0]);
            Assert.Contains("sprite Textures/MakeCoffee/Cup at (450, 350)", screens[1]);
            Assert.Contains("sprite Textures/MakeCoffee/CoffeeStream at (509, 320)", screens[1]);
            Assert.Contains("sprite Textures/MakeCoffee/CoffeeButtonPressed at (880, 360)", screens[1]);
            Assert.Contains("sprite Textures/MakeCoffee/Smoke at (425, 75)", screens[2]);
            Assert.Contains("sprite Textures/MakeCoffee/BreakHere at (0, 180)", screens[2]);
            Assert.DoesNotContain("CoffeeStream", screens[2]);
            Assert.Equal("MakeCoffee", Screen.Selected(screens[3]));
        }

        [Fact]
        public void HighScoresListTheTopTenSavedScoresInTheFullGame()
        {
            // Twelve unsorted scores. The expected list keeps the top ten in descending order and
            // drops 20 and 10.
            SaveScores(300, 1200, 50, 900, 4000, 10, 700, 2500, 100, 600, 20, 1800);
            string printed = FullGame.Play(Screen.ToMenu + "\nDPadRight\nA\nwait 1\nscreen", _SaveFolder);

            Assert.DoesNotContain("outoforder", printed);
            Assert.Equal(new[] { "4000", "2500", "1800", "1200", "900", "700", "600", "300", "100", "50" },
                    Screen.Column(printed, 800).ToArray());
            Assert.Equal("Zombie4000", Screen.Column(printed, 350)[0]);
        }

        [Fact]
        public void HighScoresMergeTheGamesScoreKeepTenAndSaveAfterTheGame()
        {
            SaveScores(1, 2, 3, 4, 5, 6, 7, 8, 9, 10);
            // The round script is repeated 13 times, and then the end screen and the high score
            // screen are captured.
            string round = "wait 3.5\nA\nwait 7\nY\nwait 5.5\nA\n";
            string printed = FullGame.Play(Screen.StartSolo + "\n" + string.Concat(Enumerable.Repeat(round, 13))
                    + "wait 8\nscreen\nA\nwait 1\nscreen", _SaveFolder);

            string[] screens = Regex.Split(printed, "end of screen");
            string total = Screen.Texts(screens[0], "251, 610)").Single();
            string[] saved = XElement.Load(HighScoreFile).Elements("score").Select(e => (string)e.Attribute("points")).ToArray();
            // The game's total must rank first, and keeping ten of the eleven scores drops the
            // seeded 1.
            Assert.Equal(new[] { total, "10", "9", "8", "7", "6", "5", "4", "3", "2" }, saved);
            Assert.Equal(saved, Screen.Column(screens[1], 800).ToArray());
            Assert.Equal("Gamer1", Screen.Column(screens[1], 350)[0]);
        }
    }
}
