/*
 * Checks the screen element tree and the animation classes inside the test process: world
 * position, scale and color taken from parents, re-parenting, rectangle helpers, timed animations,
 * answer indexing and storage failure reporting. Animations are moved on by hand through
 * AnimationManager.Instance in fixed steps built by Elapsed, so every expected time or color can
 * be traced from the step sizes. The class belongs to a named xUnit collection, so its tests do
 * not run in parallel with others of that collection. That matters because they touch process-wide
 * state such as the static animation manager and an environment variable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Torvolia.Quizocalypse;
using Torvolia.Quizocalypse.Animation;
using Torvolia.Quizocalypse.Gameplay;
using Torvolia.Quizocalypse.Graphics;
using Torvolia.Quizocalypse.Gui;
using Torvolia.Quizocalypse.Utility;
using Xunit;

namespace TorvoliaQuizocalypse.Tests
{
    /// <summary>
    /// The screen element tree and the animations that every screen of the game moves by.
    /// </summary>
    [Collection("Game in this process")]
    public class EngineTests
    {
        /// <summary>
        /// Builds a GameTime whose four TimeSpans all equal the step, so whichever elapsed or total
        /// value an Update reads, it advances animations by exactly that many seconds.
        /// </summary>
        static GameTime Elapsed(double seconds)
        {
            TimeSpan step = TimeSpan.FromSeconds(seconds);
            return new GameTime(step, step, step, step);
        }

        [Fact]
        public void WorldLocationCombinesTheParentsScaleRotationPositionAndAlpha()
        {
            ScreenElement parent = new ScreenElement();
            ScreenElement child = new ScreenElement();
            parent.Add(child);
            parent.LocalPosition = new Vector2(100, 50);
            parent.LocalScale = new Vector2(2, 2);
            child.LocalPosition = new Vector2(10, 5);
            child.LocalScale = new Vector2(3, 3);
            // The parent's scale multiplies both the child's offset and its scale: (100 + 10·2, 50
            // + 5·2) = (120, 60), and 2·3 = 6 on each axis.
            Assert.Equal(new Vector2(120, 60), child.WorldPosition);
            Assert.Equal(new Vector2(6, 6), child.WorldScale);

            // A quarter turn of the parent turns the scaled offset (20, 10) into (-10, 20), so the
            // child lands at (90, 70); the child's own rotation, set next, does not move its world
            // position.
            parent.LocalRotation = (float)(Math.PI / 2);
            Assert.Equal(90f, child.WorldPosition.X, 3);
            Assert.Equal(70f, child.WorldPosition.Y, 3);
            child.LocalRotation = -(float)(Math.PI / 2);
            Assert.Equal(90f, child.WorldPosition.X, 3);
            Assert.Equal(70f, child.WorldPosition.Y, 3);

            // World alpha is not a product here but a subtraction of what the parent lacks from
            // 255: 200 - (255 - 155) = 100, and with the child's own alpha set to 155, 155 - 100 =
            // 55, while red, green and blue stay as given.
            parent.LocalAlpha = 155;
            child.LocalColor = new Color(10, 20, 30, 200);
            Assert.Equal(new Color(10, 20, 30, 100), child.WorldColor);
            child.LocalAlpha = 155;
            Assert.Equal(55, child.WorldColor.A);

            // Once removed, the element has no parent to combine with, so its world position falls
            // back to its local (10, 5).
            parent.Remove(child);
            Assert.Equal(new Vector2(10, 5), child.WorldPosition);
        }

        [Fact]
        public void ElementMovedToAnotherParentTakesItsChildrenAlong()
        {
            ScreenElement first = new ScreenElement();
            ScreenElement second = new ScreenElement();
            ScreenElement child = new ScreenElement();
            ScreenElement grandchild = new ScreenElement();
            first.LocalPosition = new Vector2(100, 0);
            second.LocalPosition = new Vector2(0, 200);
            grandchild.LocalPosition = new Vector2(1, 1);
            first.Add(child);
            child.Add(grandchild);
            Assert.Equal(new Vector2(101, 1), grandchild.WorldPosition);

            // Adding an element that already has a parent moves it, and its subtree follows: the
            // grandchild goes from (100 + 1, 0 + 1) to (0 + 1, 200 + 1).
            second.Add(child);
            Assert.Equal(new Vector2(1, 201), grandchild.WorldPosition);
        }

        [Fact]
        public void RectangleHelpersPlaceTheRectangleByTheirArguments()
        {
            Rectangle r = new Rectangle(100, 50, 40, 20);
            // FromLTRB uses only its arguments, not the rectangle it is called on: left 10, top
            // 20, width 30 - 10, height 40 - 20. CenterRectangle keeps the 40 by 20 size and
            // centers it on the point: 500 - 20 = 480 and 360 - 10 = 350.
            Assert.Equal(new Rectangle(10, 20, 20, 20), r.FromLTRB(10, 20, 30, 40));
            Assert.Equal(new Rectangle(480, 350, 40, 20), r.CenterRectangle(500, 360));
        }

        [Fact]
        public void AnimationStopsAtItsEndLoopsOrBouncesBack()
        {
            Game game = new Game();
            // The new manager is not kept; the Update calls below reach it through
            // AnimationManager.Instance.
            new AnimationManager(game);
            AnimationBase once = new AnimationBase(1.0f);
            AnimationBase looped = new AnimationBase(1.0f);
            looped.IsLooped = true;
            AnimationBase bounced = new AnimationBase(1.0f);
            bounced.IsLooped = true;
            bounced.Bounce = true;
            int stops = 0;
            once.OnStop += (sender, e) => stops++;
            once.Play();
            looped.Play();
            bounced.Play();

            // Two steps of 0.6 seconds make 1.2 against a length of 1: the plain animation clamps
            // at 1, stops and raises OnStop once, the looped one wraps to 0.2, and the bouncing
            // one turns at 1 and runs back 0.2 to 0.8.
            AnimationManager.Instance.Update(Elapsed(0.6));
            AnimationManager.Instance.Update(Elapsed(0.6));
            Assert.False(once.Active);
            Assert.Equal(1, stops);
            Assert.Equal(1f, once.CurrentTime);
            Assert.True(looped.Active);
            Assert.Equal(0.2f, looped.CurrentTime, 3);
            Assert.Equal(0.8f, bounced.CurrentTime, 3);

            // Playing a stopped animation again restarts it from time 0.
            once.Play();
            Assert.True(once.Active);
            Assert.Equal(0f, once.CurrentTime);
        }

        [Fact]
        public void FlashPlayedAgainWhileRunningReturnsToTheElementsOwnColor()
        {
            // The element starts White, which the last assertion expects back.
            new AnimationManager(new Game());
            ScreenElement element = new ScreenElement();
            FlashColorAnimation flash = new FlashColorAnimation(1.0f);
            flash.Element = element;
            flash.FleshColor = Color.Red;
            flash.Play();
            AnimationManager.Instance.Update(Elapsed(0.25));
            Assert.NotEqual(Color.White, element.LocalColor);

            // The replay comes a quarter second in, while the element is tinted, and a further
            // full second then runs the flash out. If the replay took the tinted color as the
            // element's own, the color would not return to White at the end.
            flash.Play();
            AnimationManager.Instance.Update(Elapsed(0.5));
            AnimationManager.Instance.Update(Elapsed(0.5));
            Assert.False(flash.Active);
            Assert.Equal(Color.White, element.LocalColor);
        }

        [Fact]
        public void AnswerTakesOnlyTheIndexes1To4()
        {
            // A Quizocalypse instance is kept alive for the whole check and disposed when the
            // block ends.
            using (new Quizocalypse())
            {
                Question question = new Question();
                question.MultibleChoiseAnswers.AnswerTwo = "b";
                DisplayAnswer answer = new DisplayAnswer(0);
                answer.Question = question;
                answer.AnswerIndex = 2;
                // Index 2 selects AnswerTwo, so the index counts from 1.
                Assert.Equal("Answer b", answer.ToString());

                // Index 5, one past the fourth answer, throws and leaves the earlier index of 2 in
                // place.
                Assert.Throws<ArgumentOutOfRangeException>(() => answer.AnswerIndex = 5);
                Assert.Equal(2, answer.AnswerIndex);
            }
        }

        [Fact]
        public void StorageThatCannotOpenItsContainerReportsTheFailure()
        {
            // The earlier value, which may be null, is kept so the finally block can restore it.
            string saves = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            string folder = Directory.CreateTempSubdirectory("quizocalypse").FullName;
            // An empty plain file named SavedGames takes the place where the saved games folder
            // would go under XDG_DATA_HOME, so opening the container fails.
            File.WriteAllText(Path.Combine(folder, "SavedGames"), "");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            try
            {
                StorageManager storage = new StorageManager(new Game());
                List<StorageRequestStatus> statuses = new List<StorageRequestStatus>();
                storage.StatusChange += (sender, e) => statuses.Add(e.Status);
                // The failure shows three ways: a null container, exactly one Faild status event,
                // and no request left running.
                Assert.Null(storage.GetStarageContainer());
                Assert.Equal(new[] { StorageRequestStatus.Faild }, statuses);
                Assert.False(storage.RequestRunning);
            }
            finally
            {
                // Restores the variable; passing null removes it again if it was unset before.
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", saves);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void CharacterPlaysAQueuedSequenceAfterTheActiveOneEndsThenItsDefault()
        {
            using (Quizocalypse game = new Quizocalypse())
            {
                CharacterAnimation zombie = new CharacterAnimation();
                zombie.Character = new Sprite();
                // Each sequence is named by a color and a name plus a frame count. The textures
                // follow Textures/Zombies/{color}/{name}/{color}_{name}{frame}, as the expected
                // list shows.
                zombie.AddSequence("blue", "idle", 2, 0.5f);
                zombie.AddSequence("blue", "munch", 3, 0.5f).IsLooped = false;
                zombie.Play("idle");
                // Passing false queues munch instead of cutting idle off, so idle stays the active
                // sequence.
                zombie.Play("munch", false);
                Assert.Equal("idle", zombie.Active.Name);

                List<string> shown = new List<string>();
                // Two hundred steps of a sixtieth of a second, about 3.3 seconds, are run through
                // whichever sequence is active. A texture is recorded only when it differs from
                // the last one, so the list holds the order of changes rather than every frame.
                for (int frame = 0; frame < 200; frame++)
                {
                    zombie.Active.Animate(Elapsed(1 / 60.0));
                    string texture = zombie.Character.Texture2D.Name;
                    if (shown.Count == 0 || shown[shown.Count - 1] != texture)
                        shown.Add(texture);
                }
                Assert.Equal(new[]
                {
                    "Textures/Zombies/blue/idle/blue_idle0", "Textures/Zombies/blue/idle/blue_idle1",
                    "Textures/Zombies/blue/munch/blue_munch0", "Textures/Zombies/blue/munch/blue_munch1",
                    "Textures/Zombies/blue/munch/blue_munch2", "Textures/Zombies/blue/idle/blue_idle0",
                    "Textures/Zombies/blue/idle/blue_idle1"
                }, shown);
                // Once the non-looping munch has run its three frames, the character is back on
                // idle.
                Assert.Equal("idle", zombie.Active.Name);
            }
        }
    }
}
