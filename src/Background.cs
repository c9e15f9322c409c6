/*
 * Scrolls one background texture to the left and draws it as an endless loop: Update shifts it by
 * the given speed each call, and Draw fills the gap behind it with a second copy.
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
    class Background
    {
        public float x;
        
        Texture2D backgroundImage;
        
        public int backgroundSize;
        
        public Background(int width)
        {
            x = 0;

        }
        public void Load(ContentManager content, int layerNumber) {
            backgroundImage = content.Load<Texture2D>("Images/layer" + layerNumber);
            backgroundSize = backgroundImage.Width;
        }

        public bool Update(float speed) {
            x -= speed;
            // Once a full texture width has scrolled off, x snaps back to 0. For example, a
            // 1000-wide image resets when x passes -1000.
            if (x < -backgroundImage.Width) {
                x = 0;
                return true;
            }
            return false;
        }

        public void Draw(SpriteBatch batch) {
            batch.Draw(backgroundImage, new Vector2(x, 0), Color.White);
            if (x < 0) {
                // The second copy starts where the first one ends. For example, x = -300 with a
                // 1000-wide image draws it at 700.
                batch.Draw(backgroundImage, new Vector2(x + backgroundSize, 0), Color.White);
            }
        }
    }
}
