/*
 * Moves an animated sprite leftward across the level and exposes its bounding box for collision.
 * Update first advances the animation clock, then saves the old position and shifts X by the given
 * speed, wrapping it back to the right once it is far enough left. Draw shows the frame chosen by
 * the most recent UpdateFrame.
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
    class Obstacle
    {
        /// <summary>
        /// size holds the frame width given to the constructor and a fixed height of 80.
        /// </summary>
        Vector2 position, prevPosition, size;
        Texture2D texture;
        Rectangle frameSource;
        int frame, frameCount, framesPerSecond;
        float totalElapsed, timePerFrame;
        string fileName;

        // Propiedades laterales del objeto
        public float Left
        {
            get { return position.X; }
            set { position.X = value; }
        }

        public float Right
        {
            get { return position.X + size.X; }
            set { position.X = value - size.X; }
        }

        // Propiedades de arriba y abajo del objeto
        public float Top
        {
            get { return position.Y; }
            set { position.Y = value; }
        }

        public float Bottom
        {
            get { return position.Y + size.Y; }
            set { position.Y = value - size.Y; }
        }

        // Propiedades centrales del objeto
        public Vector2 Center
        {
            get { return new Vector2(position.X + size.X / 2, position.Y + size.Y / 2); }
            set { position = new Vector2(value.X - size.X / 2, value.Y - size.Y / 2); }
        }

        public float CenterX
        {
            get { return position.X + size.X / 2; }
            set { position.X = value - size.X / 2; }
        }

        public float CenterY
        {
            get { return position.Y + size.Y / 2; }
            set { position.Y = value - size.Y / 2; }
        }

        // Propiedades anteriores del objeto
        public float PrevLeft
        {
            // prevPosition is saved in Update just before the move, so these properties give the
            // box from the previous call.
            get { return prevPosition.X; }
        }

        public float PrevRight
        {
            get { return prevPosition.X + size.X; }
        }

        public float PrevTop
        {
            get { return prevPosition.Y; }
        }

        public float PrevBottom
        {
            get { return prevPosition.Y + size.Y; }
        }

        // Propiedades ancho y alto
        public int Width
        {
            get { return (int)size.X; }
        }

        public int Height
        {
            get { return (int)size.Y; }
        }
        public Obstacle(Vector2 initPosition, string fileName, int cantFrames, int width)
        {
            this.fileName = fileName;
            position = initPosition;
            size = new Vector2(width, 80);
            framesPerSecond = 15;
            frameCount = cantFrames;
            // At 15 frames per second, each frame lasts 1/15, about 0.067 seconds.
            timePerFrame = 1f / framesPerSecond;
            totalElapsed = 0;
        }

        public void Load(ContentManager content) {
            texture = content.Load<Texture2D>("Images/" +fileName);
        }

        public void UpdateFrame(float elapsed)
        {
            // Frames sit side by side in one row; for example, frame 2 of a 130-wide sheet starts
            // at X 260. The rectangle is built before the frame advances.
            frameSource = new Rectangle(frame * (int)size.X, 0, (int)size.X, (int)size.Y);
            totalElapsed += elapsed;
            // The frame steps at most once per call, and subtracting keeps the leftover time so
            // the average rate holds.
            if (totalElapsed > timePerFrame)
            {
                frame++;
                frame %= frameCount;
                totalElapsed -= timePerFrame;
            }
        }

        public void Update(float speed, float elapsed) {
            UpdateFrame(elapsed);
            prevPosition = position;
            position.X -= speed;
            // Past -9500 the obstacle reappears at X 1600, the same bounds Platform uses, and any
            // overshoot beyond -9500 is dropped.
            if (position.X < -9500)
            {
                position.X = 1600;
            }
        }
        public void Draw(SpriteBatch batch)
        {
            // The destination rectangle has the frame's own size, so the sprite is drawn unscaled.
            batch.Draw(texture, new Rectangle((int)position.X, (int)position.Y, (int)size.X, (int)size.Y), frameSource, Color.White);
        }
    }
}
