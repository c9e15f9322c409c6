/*
 * Hosts the XNA game loop and switches between the menu and a play session. Update reads input and
 * routes it to whichever screen actualScreen selects, and Draw paints that same screen inside one
 * SpriteBatch Begin/End pair. A session ends when the player's alive flag drops, which sends
 * control back to the menu.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace Kasta
{
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        /// <summary>
        /// A value of 0 shows the menu and 1 runs the game.
        /// </summary>
        int actualScreen;
        SpriteBatch spriteBatch;
        Game game;
        Menu menu;
        Song cancion;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.IsFullScreen = false;
            graphics.PreferredBackBufferHeight = 720;
            graphics.PreferredBackBufferWidth = 1280;
            Content.RootDirectory = "Content";
            game = new Game();
            menu = new Menu();
            // Background music starts at construction and loops through both the menu and the
            // game.
            cancion = Content.Load<Song>("fondo");
            MediaPlayer.Play(cancion);
            MediaPlayer.IsRepeating = true;
            actualScreen = 0;
        }
        protected override void Initialize()
        {
            base.Initialize();
        }
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            menu.Load(Content);
            game.Load(Content);
        }
        protected override void UnloadContent()
        {
           
        }
        protected override void Update(GameTime gameTime)
        {
            GamePadState gamePad = GamePad.GetState(PlayerIndex.One);
            if (gamePad.Buttons.Back == ButtonState.Pressed) Exit();
            KeyboardState keyboard = Keyboard.GetState();
            // This is checked first, so the Update right after a death already runs the menu
            // branch.
            if (!game.player.alive) {
                actualScreen = 0;
            }
            if (actualScreen == 0){
                menu.Update();
                // Enter revives the player and rewinds the level; the game itself starts updating
                // on the following call.
                if (keyboard.IsKeyDown(Keys.Enter))
                {
                    actualScreen = 1;
                    game.player.alive = true;
                    game.resetLevel();
                }
            }
            else
            {
                // Elapsed seconds drive only the sprite animation timers; movement happens per
                // call, not per second.
                game.Update((float)(gameTime.ElapsedGameTime.TotalSeconds), keyboard);
            }
            base.Update(gameTime);
        }
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);         
            spriteBatch.Begin();
            
            if (actualScreen == 0) {
                menu.Draw(spriteBatch);
            }else {
                game.Draw(spriteBatch);
            }
            spriteBatch.End();
            
            base.Draw(gameTime);
        }
    }
}
