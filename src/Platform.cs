/*
 * Scrolls a platform left with the level and resolves the player's contact with it, either landing
 * on its top or starting a fall after walking past its right end.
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
    class Platform
    {
        /// <summary>
        /// This is X before the latest Update move, and Collide reads it.
        /// </summary>
        float pX;
        public Vector2 position;
        Texture2D image;
        int margin;
        public Platform(int x, int y, int margin) {
            position.X = x;
            position.Y = y;
            this.margin = margin;
        }
        public void Load(ContentManager content, int levelNumber)
        {
            image = content.Load<Texture2D>("Images/platform" + levelNumber);
        }
        public void Update(float speed){
            pX = position.X;
            position.X -= speed;
            if (position.X < -9500)
            {
                position.X = 1600;
            }
        }
        public void Collide(Player player)
        {
            // This is a landing: the player's bottom crossed the platform's Y since the last frame
            // while overlapping its width. For example, a platform at Y 550 snaps the player's Y
            // to 350.
            if (player.pBottom < position.Y && player.bottom > position.Y && player.right > position.X && player.position.X < position.X + image.Width)
            {
                player.status = 0;
                player.ySpeed = 0;
                player.position.Y = position.Y - player.spriteSize;
            }
            // The player's left X lies between 50 pixels inside the right edge and that edge's
            // previous spot while the player is at or above the top, so status 2 lets gravity
            // apply.
            if ((pX + image.Width >= player.position.X && position.X + image.Width - 50 < player.position.X) && player.bottom <= position.Y) { 
                player.status = 2;
            }
        }
        public void draw(SpriteBatch batch) {
            batch.Draw(image, new Rectangle((int)position.X, (int)position.Y - margin, image.Width, image.Height), Color.White);
        }
    }
}
