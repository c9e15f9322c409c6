/*
 * Builds and runs one play session made of a fixed level of platforms and obstacles, three
 * parallax background layers and the player. The constructor fills the arrays through initLevel,
 * and Load must then give every object its texture. Each frame, Update scrolls everything left at
 * gameSpeed, raises that speed over time and runs the collision checks, while Draw paints the
 * scene from back to front. resetLevel rewinds positions and speed so the same objects can be
 * replayed without being rebuilt.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace Kasta
{
    class Game
    {
        Background layer0;
        Background layer1;
        Background layer2;
        public Player player;
        Obstacle highBird;
        Platform[] platforms;
        Obstacle[] obstacles;
        /// <summary>
        /// This is the number of obstacle slots that Load, Update and Draw walk; it equals the
        /// array length of 20.
        /// </summary>
        int cantObstaculos;
        int dist;
        /// <summary>
        /// Pixels per Update that platforms and ground obstacles move left, starting at 8. dist
        /// counts the Update calls since the last increase.
        /// </summary>
        int gameSpeed;

        public Game()
        {
            layer0 = new Background(4090);
            layer1 = new Background(4090);
            layer2 = new Background(4090);
            player = new Player();
            // The bird is kept outside the obstacles array and checked on its own; it starts at X
            // 1280, the back buffer width set by Game1.
            highBird = new Obstacle(new Vector2(1280, 200), "bird", 3,130);
            platforms = new Platform[21];
            obstacles = new Obstacle[20];
            cantObstaculos = 20;
            gameSpeed = 8;
            dist = 0;
            initLevel();
        }
        /// <summary>
        /// Puts every object back at its starting X. These values must match initLevel.
        /// </summary>
        public void resetLevel() {
            layer0.x = 0;
            layer1.x = 0;
            layer2.x = 0;
            // 500 is the largest Y that Player.UpdatePos allows, so the player restarts standing
            // on the ground.
            player.Top = 500;
            player.status = 0;
            player.ySpeed = 0;
            dist = 0;
            gameSpeed = 8;
            //platforms
            platforms[0].position.X = 1200;
            // Only X is restored, because Platform and Obstacle Update change only X, so the Y
            // values set in initLevel still hold.
            platforms[1].position.X = 2400;
            platforms[2].position.X = 3000;
            platforms[3].position.X = 3250;
            platforms[4].position.X = 3800;
            platforms[5].position.X = 4100;
            platforms[6].position.X = 4600;
            platforms[7].position.X = 5200;
            platforms[8].position.X = 5400;
            platforms[9].position.X = 6000;
            platforms[10].position.X = 6200;
            platforms[11].position.X = 6700;
            platforms[12].position.X = 7000;
            platforms[13].position.X = 7300;
            platforms[14].position.X = 7500;
            platforms[15].position.X = 7800;
            platforms[16].position.X = 8100;
            platforms[17].position.X = 8300;
            platforms[18].position.X = 8800;
            platforms[19].position.X = 9000;
            platforms[20].position.X = 9300;

            //obs
            obstacles[0].Left = 3000;
            obstacles[1].Left = 3000;
            obstacles[2].Left = 9000;
            obstacles[3].Left = 10000;
            obstacles[4].Left = 1600;
            obstacles[5].Left = 1600;
            obstacles[6].Left = 1600;
            obstacles[7].Left = 1600;
            obstacles[8].Left = 1600;
            obstacles[9].Left = 1600;
            obstacles[10].Left = 1000;
            obstacles[11].Left = 6400;
            obstacles[12].Left = 3250;
            obstacles[13].Left = 7300;
            obstacles[14].Left = 4300;
            highBird.Left = 1280;

        }
        public void initLevel() {
            // Each platform takes (x, y, margin): x and y form the landing surface used by
            // Collide, and margin only lifts the drawn image above it.
            platforms[0] = new Platform(1200, 610, 20);
            platforms[1] = new Platform(2400, 550, 20);
            platforms[2] = new Platform(3000, 625, 50);
            platforms[3] = new Platform(3250, 550, 20);
            platforms[4] = new Platform(3800, 625, 50);
            platforms[5] = new Platform(4100, 550, 20);
            platforms[6] = new Platform(4600, 550, 20);
            platforms[7] = new Platform(5200, 625, 50);
            platforms[8] = new Platform(5400, 550, 20);
            platforms[9] = new Platform(6000, 550, 20);
            platforms[10] = new Platform(6200, 400, 20);
            platforms[11] = new Platform(6700, 550, 20);
            platforms[12] = new Platform(7000, 625, 20);
            platforms[13] = new Platform(7300, 550, 20);
            platforms[14] = new Platform(7500, 550, 20);
            platforms[15] = new Platform(7800, 400, 20);
            platforms[16] = new Platform(8100, 550, 20);
            platforms[17] = new Platform(8300, 400, 20);
            platforms[18] = new Platform(8800, 550, 20);
            platforms[19] = new Platform(9000, 625, 20);
            platforms[20] = new Platform(9300, 550, 20);

            // Bird obstacles use a 3-frame sheet that is 130 pixels wide per frame; slots 0 to 9
            // are the ones Update moves faster.
            obstacles[0] = new Obstacle(new Vector2(3000, 200), "bird", 3,130);
            obstacles[1] = new Obstacle(new Vector2(3000, 600), "bird", 3, 130);
            obstacles[2] = new Obstacle(new Vector2(9000, 400), "bird", 3, 130);
            obstacles[3] = new Obstacle(new Vector2(10000, 200), "bird", 3, 130);
            obstacles[4] = new Obstacle(new Vector2(1600, 600), "bird", 3, 130);
            obstacles[5] = new Obstacle(new Vector2(1600, 600), "bird", 3, 130);
            obstacles[6] = new Obstacle(new Vector2(1600, 600), "bird", 3, 130);
            obstacles[7] = new Obstacle(new Vector2(1600, 600), "bird", 3, 130);
            obstacles[8] = new Obstacle(new Vector2(1600, 600), "bird", 3, 130);
            obstacles[9] = new Obstacle(new Vector2(1600, 600), "bird", 3, 130);
            // These use an 18-frame sheet that is 116 wide per frame and move at platform speed,
            // so slots 12 and 13 stay on the platforms placed at the same X (3250 and 7300).
            obstacles[10] = new Obstacle(new Vector2(1000, 600), "spriteshit", 18, 116);
            obstacles[11] = new Obstacle(new Vector2(6400, 600), "spriteshit", 18, 116);
            obstacles[12] = new Obstacle(new Vector2(3250, 475), "spriteshit", 18, 116);
            obstacles[13] = new Obstacle(new Vector2(7300, 475), "spriteshit", 18, 116);
            obstacles[14] = new Obstacle(new Vector2(4300, 600), "spriteshit", 18, 116);
            // Slots 15 to 19 sit at Y 777, below the 720-pixel screen. Because the player's Y
            // never exceeds 500, Player.collide's Bottom - margin is at most 650 and never reaches
            // them.
            obstacles[15] = new Obstacle(new Vector2(12, 777), "spriteshit", 18, 116);
            obstacles[16] = new Obstacle(new Vector2(12, 777), "spriteshit", 18, 116);
            obstacles[17] = new Obstacle(new Vector2(12, 777), "spriteshit", 18, 116);
            obstacles[18] = new Obstacle(new Vector2(12, 777), "spriteshit", 18, 116);
            obstacles[19] = new Obstacle(new Vector2(12, 777), "spriteshit", 18, 116);

        }

        /// <summary>
        /// This must run after initLevel, since it calls into every array entry, and before the
        /// first Update, since Platform.Collide reads the texture width.
        /// </summary>
        public void Load(ContentManager content) {
            layer0.Load(content, 0);
            layer1.Load(content, 1);
            layer2.Load(content, 2);
            player.Load(content);
            highBird.Load(content);
            // The texture index follows each platform's Y from initLevel: 550 uses 0, 610 and 625
            // use 1, and 400 uses 2.
            platforms[0].Load(content, 1);
            platforms[1].Load(content, 0);
            platforms[2].Load(content, 1);
            platforms[3].Load(content, 0);
            platforms[4].Load(content, 1);
            platforms[5].Load(content, 0);
            platforms[6].Load(content, 0);
            platforms[7].Load(content, 1);
            platforms[8].Load(content, 0);
            platforms[9].Load(content, 0);
            platforms[10].Load(content, 2);
            platforms[11].Load(content, 0);
            platforms[12].Load(content, 1);
            platforms[13].Load(content, 0);
            platforms[14].Load(content, 0);
            platforms[15].Load(content, 2);
            platforms[16].Load(content, 0);
            platforms[17].Load(content, 2);
            platforms[18].Load(content, 0);
            platforms[19].Load(content, 1);
            platforms[20].Load(content, 0);
            
            for(int i = 0; i < cantObstaculos; i++) {
                obstacles[i].Load(content);
            }
        }
        public void Update(float elapsed, KeyboardState keyboard) {
            // The farther layers move slower than the ground; for example, at gameSpeed 8 the
            // layers shift 1, 3 and 8 pixels.
            layer0.Update(gameSpeed-7);
            layer1.Update(gameSpeed-5);
            layer2.Update(gameSpeed);
            // The animation rate follows the scroll speed: 8 + 7 gives the 15 frames per second
            // set in Player's constructor, and 10 + 7 gives 17.
            player.Update(elapsed,keyboard,gameSpeed+7);           
            // The bird is tested before it moves, so this check uses its position from the
            // previous Update.
            player.collide(highBird);
            highBird.Update(gameSpeed, elapsed);
            dist++;
            // dist passes 1250 on the 1251st call, so the speed rises by 2 every 1251 Updates.
            if (dist > 1250) {
                dist = 0;
                gameSpeed+=2;
            }
            
            // Birds in slots 0 to 9 fly 5 pixels per Update faster than the ground.
            for (int i = 0; i < 10; i++)
            {
                obstacles[i].Update(gameSpeed+5, elapsed);
                player.collide(obstacles[i]);
            }
            // The remaining obstacles move at platform speed and wrap at the same bounds, which
            // keeps their spacing to the platforms.
            for (int i = 10; i < cantObstaculos; i++) 
            {
                obstacles[i].Update(gameSpeed, elapsed);
                player.collide(obstacles[i]);
            }
            for (int i = 0; i < platforms.Length; i++)
            {
                // Update must come first, because Collide compares the X before and after this
                // move; its result also overrides the status and Y that Player.Update set this
                // frame.
                platforms[i].Update(gameSpeed);
                platforms[i].Collide(player);
            }
            
        }
        public void Draw(SpriteBatch batch) {
            // The draw order sets the layering: background layers from far to near, then
            // platforms, obstacles, the bird and finally the player on top.
            layer0.Draw(batch);
            layer1.Draw(batch);
            layer2.Draw(batch);
            for (int i = 0; i < platforms.Length; i++)
            {
                platforms[i].draw(batch);
            }
            for(int i = 0; i < cantObstaculos; i++) {
                obstacles[i].Draw(batch);
            }
            highBird.Draw(batch);
            player.Draw(batch);
        }
    }
}
