/*
 * Unit and rendering checks of the game. Any step that loads content or draws goes through
 * fixture.Run, so it happens on the fixture's game thread. Most tests build a fresh level with
 * NewGame and advance it with fixed one-sixtieth-second updates and no keys. They then read
 * private state with Field or sample drawn pixels with Pixel. A few tests drive a bare Player
 * directly, without the fixture thread. The asserted numbers pin exact scroll speeds, wrap
 * positions, jump height and hit edges.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;
using static Kasta.Tests.GameFixture;

namespace Kasta.Tests
{
    /// <summary>
    /// IClassFixture makes xUnit create one GameFixture and pass that same instance to every test
    /// here, so all tests share one Game1 and its content.
    /// </summary>
    public class GameTests : IClassFixture<GameFixture>
    {
        /// <summary>
        /// Exact colours Pixel must return where the runner and the high bird are drawn; Color
        /// equality compares all four channels.
        /// </summary>
        static readonly Color Runner = new Color(240, 200, 40), Bird = new Color(20, 200, 20);
        readonly GameFixture fixture;

        public GameTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void StartIsWindowedAndLoopsSong()
        {
            // Checks the state left by the fixture's startup frame, so it relies on Game1 having
            // already run once.
            fixture.Run(() =>
            {
                Assert.False(fixture.Game1.GraphicsDevice.PresentationParameters.IsFullScreen);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                Assert.True(MediaPlayer.IsRepeating);
            });
        }

        [Fact]
        public void TitleScreenLayersScroll()
        {
            fixture.Run(() =>
            {
                Menu menu = Field<Menu>(fixture.Game1, "menu");
                Background[] layers = { Field<Background>(menu, "layer0"), Field<Background>(menu, "layer1"), Field<Background>(menu, "layer2") };
                // Zeroing the three title layers first makes each result after one Step equal that
                // layer's move per update: 2, 5 and 6.
                layers[0].x = layers[1].x = layers[2].x = 0;
                fixture.Game1.Step();
                Assert.Equal(new float[] { -2, -5, -6 }, new float[] { layers[0].x, layers[1].x, layers[2].x });
            });
        }

        [Fact]
        public void RestartRestoresStartLayout()
        {
            fixture.Run(() =>
            {
                // Loaded without NewGame, so alive is not set and resetLevel is not called before
                // the updates.
                Game game = new Game();
                game.Load(fixture.Game1.Content);
                Platform[] platforms = Field<Platform[]>(game, "platforms");
                Obstacle[] obstacles = Field<Obstacle[]>(game, "obstacles");
                // Obstacles 12 and 13 start at the left edges of platforms 3 and 13.
                Assert.Equal(platforms[3].position.X, obstacles[12].Left);
                Assert.Equal(platforms[13].position.X, obstacles[13].Left);
                float[] start = Array.ConvertAll(platforms, platform => platform.position.X);
                // 100 idle frames and a Space press move the platforms away from their start
                // before resetLevel is checked.
                for (int i = 0; i < 100; i++) game.Update(Frame, None);
                game.Update(Frame, new KeyboardState(Keys.Space));
                game.resetLevel();
                Assert.Equal(start, Array.ConvertAll(platforms, platform => platform.position.X));
                // One update after the reset, the player must be at Y 500 even though Space was
                // pressed before it.
                game.Update(Frame, None);
                Assert.Equal(500, game.player.position.Y);
            });
        }

        [Fact]
        public void HighBirdIsDrawnAndPutBackOnReset()
        {
            fixture.Run(() =>
            {
                Game game = fixture.NewGame();
                for (int i = 0; i < 10; i++) game.Update(Frame, None);
                // Ten frames from a fresh start bring the high bird to the pixel at (1250, 240).
                Assert.Equal(Bird, fixture.Pixel(game, 1250, 240));
                for (int i = 0; i < 100; i++) game.Update(Frame, None);
                // After 110 frames, resetLevel must put the bird back where ten frames from a
                // fresh start show it.
                game.resetLevel();
                for (int i = 0; i < 10; i++) game.Update(Frame, None);
                Assert.Equal(Bird, fixture.Pixel(game, 1250, 240));
            });
        }

        [Fact]
        public void AnimationRateFollowsGivenRate()
        {
            // Runs without fixture.Run on a bare Player: 0.05 seconds at a rate of 30 gives 1.5,
            // and the test expects frame index 1.
            Player player = new Player();
            player.Update(0.05f, None, 30);
            Assert.Equal(1, player.frame);
        }

        [Fact]
        public void LevelScrollsAndSpeedsUp()
        {
            fixture.Run(() =>
            {
                Game game = fixture.NewGame();
                // After one update the layers must be at -1, -3 and -8, platform 0 at 1192, and
                // obstacles 0 and 10 at 2987 and 992.
                game.Update(Frame, None);
                Assert.Equal(-1, Field<Background>(game, "layer0").x);
                Assert.Equal(-3, Field<Background>(game, "layer1").x);
                Background layer2 = Field<Background>(game, "layer2");
                Assert.Equal(-8, layer2.x);
                Assert.Equal(1192, Field<Platform[]>(game, "platforms")[0].position.X);
                Obstacle[] obstacles = Field<Obstacle[]>(game, "obstacles");
                Assert.Equal(2987, obstacles[0].Left);
                Assert.Equal(992, obstacles[10].Left);

                // This loop brings the total to 1250 updates. Zeroing layer2.x before each further
                // update isolates one step: update 1251 still moves it 8, while update 1252 moves
                // it 10.
                for (int i = 1; i < 1250; i++) game.Update(Frame, None);
                layer2.x = 0;
                game.Update(Frame, None);
                Assert.Equal(-8, layer2.x);
                layer2.x = 0;
                game.Update(Frame, None);
                Assert.Equal(-10, layer2.x);
            });
        }

        [Fact]
        public void LayersPlatformsAndObstaclesWrap()
        {
            fixture.Run(() =>
            {
                Game game = fixture.NewGame();
                Background layer2 = Field<Background>(game, "layer2");
                Platform platform = Field<Platform[]>(game, "platforms")[0];
                Obstacle[] obstacles = Field<Obstacle[]>(game, "obstacles");
                // Each value is set far to the left. After one update, layer2 must be exactly 0
                // and the platform and both obstacles exactly 1600, although obstacles 0 and 10
                // start five apart.
                layer2.x = -4085;
                platform.position.X = -9495;
                obstacles[0].Left = -9490;
                obstacles[10].Left = -9495;
                game.Update(Frame, None);
                Assert.Equal(0, layer2.x);
                Assert.Equal(1600, platform.position.X);
                Assert.Equal(1600, obstacles[0].Left);
                Assert.Equal(1600, obstacles[10].Left);
            });
        }

        [Fact]
        public void SpaceJumpsAndRunnerLandsOnGround()
        {
            fixture.Run(() =>
            {
                Game game = fixture.NewGame();
                Player player = game.player;
                // The first update with Space must give status 2 and a vertical speed of -18.5.
                game.Update(Frame, new KeyboardState(Keys.Space));
                Assert.Equal(2, player.status);
                Assert.Equal(-18.5f, player.ySpeed);
                float top = player.position.Y;
                // Loops while status stays 2, at most 100 frames, tracking the smallest Y; the
                // peak must be 210 to 225 above the landing height of 500.
                for (int i = 0; i < 100 && player.status == 2; i++)
                {
                    game.Update(Frame, None);
                    top = Math.Min(top, player.position.Y);
                }
                Assert.Equal(0, player.status);
                Assert.Equal(500, player.position.Y);
                Assert.InRange(500 - top, 210, 225);
            });
        }

        [Fact]
        public void PSlidesUntilFrameFive()
        {
            fixture.Run(() =>
            {
                Game game = fixture.NewGame();
                Player player = game.player;
                // P must give status 1; the loop then waits for status 0 and expects frame 5 at
                // that point.
                game.Update(Frame, new KeyboardState(Keys.P));
                Assert.Equal(1, player.status);
                for (int i = 0; i < 100 && player.status == 1; i++)
                {
                    game.Update(Frame, None);
                }
                Assert.Equal(0, player.status);
                Assert.Equal(5, player.frame);
            });
        }

        [Fact]
        public void NeitherJumpNorSlideStartsMidAir()
        {
            Player player = new Player();
            // The first update starts the jump. The second, with Space and P held in the air, must
            // only add one gravity step to the speed and keep status 2.
            player.Update(Frame, new KeyboardState(Keys.Space), 15);
            player.Update(Frame, new KeyboardState(Keys.Space, Keys.P), 15);
            Assert.Equal(2, player.status);
            Assert.Equal(-18.5f + player.gravity, player.ySpeed);
        }

        [Fact]
        public void RunnerLandsOnPlatformTopAndFallsOffItsEnd()
        {
            fixture.Run(() =>
            {
                Player player = new Player();
                // The player starts in status 2 at Y 300, while platform.Update(0) keeps the
                // platform from moving.
                player.status = 2;
                player.position.Y = 300;
                Platform platform = new Platform(0, 550, 20);
                platform.Load(fixture.Game1.Content, 0);
                for (int i = 0; i < 30 && player.status == 2; i++)
                {
                    player.Update(Frame, None, 15);
                    // Each frame moves the player, then the platform, then runs Collide on the new
                    // positions.
                    platform.Update(0);
                    platform.Collide(player);
                }
                Assert.Equal(0, player.status);
                // Landing must leave status 0 with the player at Y 350.
                Assert.Equal(350, player.position.Y);
                for (int i = 0; i < 100 && player.status == 0; i++)
                {
                    player.Update(Frame, None, 15);
                    // The platform now moves 8 per update; status must return to 2 once it reaches
                    // -256, which is 32 steps of 8.
                    platform.Update(8);
                    platform.Collide(player);
                }
                Assert.Equal(2, player.status);
                Assert.Equal(-256, platform.position.X);
            });
        }

        [Fact]
        public void ObstacleKillsRunnerWhoIsThenNotDrawn()
        {
            fixture.Run(() =>
            {
                Game game = fixture.NewGame();
                // Before any update, the runner is drawn at (200, 520).
                Assert.Equal(Runner, fixture.Pixel(game, 200, 520));
                // Up to 300 idle frames must end in a hit; once alive is false, the same pixel
                // must no longer show the runner colour.
                for (int i = 0; i < 300 && game.player.alive; i++)
                {
                    game.Update(Frame, None);
                }
                Assert.False(game.player.alive);
                Assert.NotEqual(Runner, fixture.Pixel(game, 200, 520));
            });
        }

        [Fact]
        public void HitUsesInsetAndWiderLeftInsetWhileFalling()
        {
            Player player = new Player();
            // With Top at 500, Left 250 gives no hit but Left 249 does, so a one-pixel shift
            // crosses the hit edge.
            player.Top = 500;
            Obstacle obstacle = new Obstacle(new Vector2(250, 600), "spriteshit", 18, 116);
            player.collide(obstacle);
            Assert.True(player.alive);
            obstacle.Left = 249;
            player.collide(obstacle);
            Assert.False(player.alive);

            // alive is set again because the last hit cleared it. With Right at 160, ySpeed 1
            // gives no hit while ySpeed 0 does, so the left edge sits further in when the speed is
            // positive.
            player.alive = true;
            obstacle.Right = 160;
            player.ySpeed = 1;
            player.collide(obstacle);
            Assert.True(player.alive);
            player.ySpeed = 0;
            player.collide(obstacle);
            Assert.False(player.alive);
        }
    }
}
