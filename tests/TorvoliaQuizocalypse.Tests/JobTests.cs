/*
 * Plays the built game as a separate process through GameProcess and checks what it draws and
 * prints. Each test sends newline-separated commands: button names, optionally after a pad number,
 * wait with seconds, connect or disconnect with a pad, and screen. It then reads Screen, a text
 * listing with one line per drawn sprite or text and its position, along with the lines the guide
 * prints. The Screen helper class gives shared scripts such as ToMenu and StartSolo and reads
 * selections, texts, weights and questions out of these listings. Every test starts a fresh
 * process, so no state carries from one test to the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Torvolia.Quizocalypse.Gameplay;
using Xunit;

namespace TorvoliaQuizocalypse.Tests
{
    /// <summary>
    /// The jobs of the game, each played through the built program.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void StartSkipsTheIntroWithAOnceTwoSecondsHavePassed()
        {
            using (GameProcess game = new GameProcess())
            {
                // Only about 1.2 seconds have passed at this A, so the intro ignores it and no
                // menu appears.
                game.Send("wait 1\nA\nwait 0.2");
                Assert.DoesNotContain("ButtonMenuSolo", game.Screen());

                // The second A comes after about 2.4 seconds and skips the intro, so the menu
                // shows with the Solo button at (310, 340) and the logo is gone.
                game.Send("wait 1\nA\nwait 0.2");
                string menu = game.Screen();
                Assert.Contains("sprite Textures/Gui/ButtonMenuSolo at (310, 340) color (255, 80, 80, 255)", menu);
                Assert.DoesNotContain("LogoIntro", menu);
            }
        }

        [Fact]
        public void MainMenuMovesTheSelectionThroughItsItemsInOrderAndOpensIt()
        {
            using (GameProcess game = new GameProcess())
            {
                game.Send(Screen.ToMenu);
                List<string> selected = new List<string>();
                // Each selection is read before the press, so six presses record all six items and
                // the last press wraps back to Solo.
                for (int i = 0; i < 6; i++)
                {
                    selected.Add(Screen.Selected(game.Screen()));
                    game.Send("DPadRight");
                }
                Assert.Equal(new[] { "Solo", "Highsgore", "Party", "MakeCoffee", "Quit", "Credits" }, selected);

                // From Solo, two presses left wrap to Credits and then Quit, and one press right
                // returns to Credits, which A opens.
                game.Send("DPadLeft\nDPadLeft");
                Assert.Equal("Quit", Screen.Selected(game.Screen()));
                game.Send("DPadRight\nA\nwait 1");
                Assert.Contains("BackGroundCredits", game.Screen());
            }
        }

        [Fact]
        public void CreditsOpenFromTheMenuAndBackSlidesThemAway()
        {
            using (GameProcess game = new GameProcess())
            {
                // One press left from Solo wraps round to Credits.
                game.Send(Screen.ToMenu + "\nDPadLeft\nA\nwait 1");
                string credits = game.Screen();
                Assert.Contains("sprite Textures/Gui/BackGroundCredits at (0, 0)", credits);
                Assert.DoesNotContain("ButtonMenu", credits);

                // A fifth of a second after Back the background still has x 0 but some other y, so
                // it is sliding away; a second later it is gone and Credits is selected again.
                game.Send("Back\nwait 0.2");
                Assert.Contains("sprite Textures/Gui/BackGroundCredits at (0, ", game.Screen());
                game.Send("wait 1");
                string menu = game.Screen();
                Assert.DoesNotContain("BackGroundCredits", menu);
                Assert.Equal("Credits", Screen.Selected(menu));
            }
        }

        [Fact]
        public void CoffeeMachineInTrialBuysAtTheCoinSlotAndBrewsNothing()
        {
            using (GameProcess game = new GameProcess())
            {
                // Three presses right from Solo select MakeCoffee.
                game.Send(Screen.ToMenu + "\nDPadRight\nDPadRight\nDPadRight\nA\nwait 0.5");
                string machine = game.Screen();
                Assert.Contains("sprite Textures/MakeCoffee/Hand at (955, 65)", machine);
                Assert.Contains("sprite Textures/MakeCoffee/Coin at (942, 130)", machine);

                // With no one signed in, the first X signs in Gamer1 on pad One through the guide.
                // The second X opens the marketplace, and since nothing is bought the game stays
                // in trial.
                game.Send("X\nwait 0.5");
                Assert.Contains("guide: Gamer1 signed in on pad One", game.Screen());
                game.Send("X\nwait 0.5");
                Assert.Contains("guide: marketplace shown for pad One, nothing bought", game.Screen());

                // Down moves the hand 300 pixels to (955, 365). X there brews nothing in trial, so
                // two seconds later neither CoffeeStream nor BreakHere is drawn.
                game.Send("DPadDown\nwait 0.5\nX\nwait 2");
                string brew = game.Screen();
                Assert.Contains("sprite Textures/MakeCoffee/Hand at (955, 365)", brew);
                Assert.DoesNotContain("CoffeeStream", brew);
                Assert.DoesNotContain("BreakHere", brew);

                game.Send("DPadUp\nwait 0.5");
                Assert.Contains("sprite Textures/MakeCoffee/Hand at (955, 65)", game.Screen());
                // Back leaves the machine for the menu with MakeCoffee still selected.
                game.Send("Back\nwait 0.5");
                Assert.Equal("MakeCoffee", Screen.Selected(game.Screen()));
            }
        }

        [Fact]
        public void HighScoresInTrialShowTheOutOfOrderSignAndBCloses()
        {
            using (GameProcess game = new GameProcess())
            {
                // One press right from Solo selects Highsgore.
                game.Send(Screen.ToMenu + "\nDPadRight\nA\nwait 1");
                string scores = game.Screen();
                Assert.Contains("sprite Textures/Gui/BackGroundHigScore at (0, 0)", scores);
                Assert.Contains("sprite Textures/Gui/outoforder at (230, 110)", scores);

                // B closes the scores and returns to the menu with Highsgore selected.
                game.Send("B\nwait 1");
                string menu = game.Screen();
                Assert.DoesNotContain("BackGroundHigScore", menu);
                Assert.Equal("Highsgore", Screen.Selected(menu));
            }
        }

        [Fact]
        public void SoloGamePlaysThirteenRoundsScoresByAnswerTimeAndSavesTheScore()
        {
            using (GameProcess game = new GameProcess())
            {
                // A on Solo, then a second A, leads to the blue zombie at (380, 170); then comes
                // A, a 1.5 second wait and A again.
                game.Send(Screen.ToMenu + "\nA");
                game.Send("wait 0.2\nA\nwait 0.2");
                Assert.Contains("sprite Textures/Zombies/ZombieBlue at (380, 170)", game.Screen());
                game.Send("A\nwait 1.5\nA");
                // Reads the frame number from the first blue_idle texture in a listing.
                Func<string, int> idleFrame = screen => int.Parse(Regex.Match(screen, "blue_idle(\\d+) ").Groups[1].Value);
                int frame = idleFrame(game.Screen());
                game.Send("wait 1");
                // Frames are counted modulo 30, and adding 30 keeps the difference positive across
                // the wrap: from 27 to 3 gives (3 - 27 + 30) % 30 = 6. One second must move the
                // idle frames on by 5 or 6.
                Assert.InRange((idleFrame(game.Screen()) - frame + 30) % 30, 5, 6);

                HashSet<Question> asked = new HashSet<Question>();
                Question question = null;
                int total = 0;
                for (int round = 1; round <= 13; round++)
                {
                    question = Screen.NextQuestion(game, question);
                    // HashSet.Add returns false on a repeat, so the thirteen rounds must ask
                    // thirteen different questions.
                    Assert.True(asked.Add(question), question.QuestionText + " asked twice");
                    game.Send("A");
                    // The weight read while answering is what AssertScored checks the round's
                    // points against.
                    int weight = Screen.WaitForAnswering(game);
                    // The right answer's button is pressed, and 5.5 seconds later the points stand
                    // at the position ending 249, 430, written with a leading plus that is trimmed
                    // before parsing.
                    game.Send(Screen.Button(question.MultibleChoiseAnswers.RightAnswer) + "\nwait 5.5");
                    string scored = game.Screen();
                    int points = int.Parse(Screen.Texts(scored, "249, 430)").Single().TrimStart('+'));
                    Screen.AssertScored(question, weight, points);
                    // The summed round points must later appear as the final total.
                    total += points;
                    Assert.Contains("token_score_standings_place1", scored);
                    // The single player holds first place in every round, at x 150.
                    Assert.Contains("sprite Textures/Gui/token_score_standings_place1 at (150, ", scored);
                    game.Send("A");
                }

                // Eight seconds after the last round, the final screen shows the total at (251,
                // 610), the large brain mountain and the blue zombie's win frames.
                game.Send("wait 8");
                string final = game.Screen();
                Assert.Equal(total.ToString(), Screen.Texts(final, "251, 610)").Single());
                Assert.Contains("sprite Textures/Quiz/BrainMountainLarge", final);
                Assert.Matches("sprite Textures/Zombies/blue/win/blue_win\\d+ ", final);

                game.Send("A\nwait 0.5");
                Assert.Equal("Solo", Screen.Selected(game.Screen()));
                // Finish ends the process before the high score file is read from the save folder.
                // The entry must carry the summed points, an id of hex digits and dashes, and
                // Gamer1.
                game.Finish();
                string saved = File.ReadAllText(Path.Combine(game.SaveFolder, "SavedGames/Quizocalypse/higscore"));
                Assert.Matches("<score points=\"" + total + "\" id=\"[-0-9a-f]+\">Gamer1</score>", saved);
            }
        }

        [Fact]
        public void PartyGameJoinsPadsToSlotsScoresEveryPlayerAndRaisesBrainsByPlace()
        {
            using (GameProcess game = new GameProcess())
            {
                // Two presses right from Solo select Party, and entering it shows Gamer4 signed in
                // on pad Four.
                game.Send(Screen.ToMenu + "\nDPadRight\nDPadRight\nA\nwait 1");
                Assert.Contains("guide: Gamer4 signed in on pad Four", game.Screen());

                // Each pad joins with its own button: pad 1 with X lands at x 229, pad 2 with B at
                // 489 and pad 3 with Y at 1009.
                game.Send("1 X\n2 B\n3 Y\nwait 0.5");
                string joined = game.Screen();
                Assert.Equal(new[] { "Gamer1" }, Screen.Texts(joined, "229, 145)"));
                Assert.Equal(new[] { "Gamer2" }, Screen.Texts(joined, "489, 165)"));
                Assert.Equal(new[] { "Gamer3" }, Screen.Texts(joined, "1009, 145)"));
                // Pad 3 presses B, then pad 1 starts with A; only pads 1 and 2 are scored below.
                game.Send("3 B\nwait 0.5\n1 A");

                Question question = null;
                for (int round = 1; round <= 13; round++)
                {
                    question = Screen.NextQuestion(game, question);
                    string right = Screen.Button(question.MultibleChoiseAnswers.RightAnswer);
                    // Pad 1 answers right at once, and two seconds later the weight on screen is
                    // read again for pad 2's later answer. Each player is therefore checked
                    // against its own weight.
                    int first = Screen.WaitForAnswering(game);
                    game.Send("1 " + right + "\nwait 2");
                    int second = Screen.Weight(game.Screen());
                    game.Send("2 " + right + "\nwait 5.5");
                    string scored = game.Screen();
                    Screen.AssertScored(question, first, int.Parse(Screen.Texts(scored, "249, 430)").Single()));
                    Screen.AssertScored(question, second, int.Parse(Screen.Texts(scored, "509, 450)").Single()));
                    // Place tokens sit under the slots, first under pad 1 and second under pad 2,
                    // 260 pixels apart like their names.
                    Assert.Contains("sprite Textures/Gui/token_score_standings_place1 at (271, 505)", scored);
                    Assert.Contains("sprite Textures/Gui/token_score_standings_place2 at (531, 525)", scored);
                }

                // After 15 seconds the brains stand by place: the large mountain at x 126 for
                // first and the medium one at 386 for second. The blue zombie plays its win frames
                // while the red one stays idle.
                game.Send("wait 15");
                string final = game.Screen();
                Assert.Contains("sprite Textures/Quiz/BrainMountainLarge at (126, 400)", final);
                Assert.Contains("sprite Textures/Quiz/BrainMountainMedium at (386, 400)", final);
                Assert.Matches("sprite Textures/Zombies/blue/win/blue_win\\d+ ", final);
                Assert.Matches("sprite Textures/Zombies/Red/idle/Red_idle\\d+ ", final);
            }
        }

        [Fact]
        public void PauseOpensWithStartAndResumesLeavesOrQuits()
        {
            using (GameProcess game = new GameProcess())
            {
                // Start during a solo game opens the pause menu with Continue selected. B, a
                // second Start, and A on Continue each close it again.
                game.Send(Screen.StartSolo + "\nwait 1\nStart\nwait 0.2");
                Assert.Equal("Continue", Screen.Selected(game.Screen()));
                game.Send("B\nwait 0.2");
                Assert.DoesNotContain("ButtonMenuContinue", game.Screen());
                game.Send("Start\nwait 0.2\nStart\nwait 0.2");
                Assert.DoesNotContain("ButtonMenuContinue", game.Screen());
                game.Send("Start\nwait 0.2\nA\nwait 0.2");
                Assert.DoesNotContain("ButtonMenuContinue", game.Screen());

                // One press right and A leave the game for the main menu with Solo selected.
                game.Send("Start\nwait 0.2\nDPadRight\nA\nwait 0.5");
                Assert.Equal("Solo", Screen.Selected(game.Screen()));
            }
            // In a fresh process, left and A in the pause menu quit the program: the last screen
            // command is never answered, and the exit code is 0.
            using (GameProcess game = new GameProcess())
            {
                game.Send(Screen.StartSolo + "\nwait 1\nStart\nwait 0.2\nDPadLeft\nA\nscreen");
                Assert.DoesNotContain("end of screen", game.Finish());
                Assert.Equal(0, game.ExitCode);
            }
        }

        [Fact]
        public void UnpluggedPadPausesAndIsRemovedIfStillUnpluggedOnResume()
        {
            using (GameProcess game = new GameProcess())
            {
                // Unplugging pad 1 during play opens the pause menu without any button.
                game.Send(Screen.StartSolo + "\nwait 1\ndisconnect 1\nwait 0.2");
                Assert.Equal("Continue", Screen.Selected(game.Screen()));
                // Plugged in again before resuming, the pad keeps its player, and Gamer1 stays
                // shown at x 229.
                game.Send("connect 1\nB\nwait 0.5");
                Assert.Contains("text \"Gamer1\" at (229, ", game.Screen());

                // When pad 2 resumes with B while pad 1 is still unplugged, pad 1 is removed and
                // the solo game ends at the main menu with Solo selected.
                game.Send("disconnect 1\nwait 0.2\n2 B\nwait 0.5");
                Assert.Equal("Solo", Screen.Selected(game.Screen()));
            }
        }

        [Fact]
        public void BuyGameSignsInAnUnsignedPadThenOpensTheMarketplace()
        {
            // Play runs a whole script and returns everything printed. Pad 2, not yet signed in,
            // moves two options right in the pause menu and presses A. The guide shows sign-in
            // with one pane, signs in Gamer2 and opens the marketplace for pad Two. Carriage
            // returns are dropped so the expected lines match either line ending.
            string printed = GameProcess.Play(Screen.StartSolo + "\nwait 1\nStart\nwait 0.2\n2 DPadRight\n2 DPadRight\n2 A\nwait 0.5");
            Assert.Contains(
                    "guide: sign-in shown with 1 pane\nguide: Gamer2 signed in on pad Two\nguide: marketplace shown for pad Two, nothing bought\n",
                    printed.Replace("\r", ""));
        }

        [Fact]
        public void CheatCodeTogglesTheTileEffectOverTheWholeScreen()
        {
            // The ten buttons must arrive in exactly this order to count.
            const string Code = "DPadUp\nDPadUp\nDPadDown\nDPadDown\nDPadLeft\nDPadRight\nDPadLeft\nDPadRight\nA\nB";
            using (GameProcess game = new GameProcess())
            {
                game.Send(Code);
                string tiled = game.Screen();
                // While the effect is on, the whole screen is drawn into a 1280 by 720 target
                // through Effects/PostTiles, and every sprite line is indented under it, so none
                // starts a line.
                Assert.StartsWith("sprite target 1280x720 through Effects/PostTiles at (0, 0)\n  sprite Textures/Gui/studio_background at (0, 0)\n", tiled.Replace("\r", ""));
                Assert.DoesNotMatch("(?m)^sprite Textures", tiled);

                // Sending the same sequence again turns the effect off, and the background is
                // drawn directly again.
                game.Send(Code);
                Assert.StartsWith("sprite Textures/Gui/studio_background at (0, 0)", game.Screen());
            }
        }

        [Fact]
        public void CheatCodeWithAWrongButtonInItDoesNothing()
        {
            using (GameProcess game = new GameProcess())
            {
                // An X inside the sequence breaks it, and the buttons after it do not start the
                // effect.
                game.Send("DPadUp\nDPadUp\nDPadDown\nX\nDPadDown\nDPadLeft\nDPadRight\nDPadLeft\nDPadRight\nA\nB");
                Assert.StartsWith("sprite Textures/Gui/studio_background at (0, 0)", game.Screen());
            }
        }

        [Fact]
        public void QuitInTheMainMenuEndsTheProgram()
        {
            using (GameProcess game = new GameProcess())
            {
                // From Solo, two presses left reach Quit. A ends the program, so the screen
                // command is never answered and the exit code is 0.
                game.Send(Screen.ToMenu + "\nDPadLeft\nDPadLeft\nA\nscreen");
                Assert.DoesNotContain("end of screen", game.Finish());
                Assert.Equal(0, game.ExitCode);
            }
        }

        [Fact]
        public void PluginsInThePluginsFolderAreLoadedWithTheGameAndUnloadedAtItsEnd()
        {
            // Puts TestPlugin.dll into a Plugins folder beside the test binaries before the game
            // starts.
            string plugins = Path.Combine(AppContext.BaseDirectory, "Plugins");
            Directory.CreateDirectory(plugins);
            File.Copy(Path.Combine(AppContext.BaseDirectory, "TestPlugin.dll"), Path.Combine(plugins, "TestPlugin.dll"), true);
            try
            {
                string printed = GameProcess.Play("wait 0.1\nscreen").Replace("\r", "");
                // The plugin's load line must be printed first and its unload line last, after the
                // screen listing has ended.
                Assert.Matches("^plugin: loaded with Quizocalypse\n(.+\n)*end of screen\nplugin: unloaded\n$", printed);
            }
            finally
            {
                // The folder is removed so later games start without the plugin.
                Directory.Delete(plugins, true);
            }
        }
    }
}
