/*
 * Shows the title screen, where its own three background layers scroll behind a splash image drawn
 * on top. Load must run before Update or Draw, since both use the layer textures.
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
    class Menu
    {
        Texture2D splash;
        Background layer0;
        Background layer1;
        Background layer2;

        public Menu() {
            layer0 = new Background(4090);
            layer1 = new Background(4090);
            layer2 = new Background(4090);
        }

        public void Load(ContentManager content) {
            layer0.Load(content,0);
            layer1.Load(content, 1);
            layer2.Load(content, 2);
            splash = content.Load<Texture2D>("Images/splash");
        }

        /// <summary>
        /// Scrolls the layers at fixed speeds, independent of game speed.
        /// </summary>
        public void Update() {
            // The layers move 2, 5 and 6 pixels per call, from far to near.
            layer0.Update(2);
            layer1.Update(5);
            layer2.Update(6);
        }
        public void Draw(SpriteBatch batch) {
            layer0.Draw(batch);
            layer1.Draw(batch);
            layer2.Draw(batch);
            // The splash is drawn last at the origin so it covers the layers.
            batch.Draw(splash, new Vector2(), Color.White);
        }
    }
}
