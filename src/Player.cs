/*
 * Holds the runner's position, jump physics and sprite animation. Each Update first picks and
 * advances the animation frame, then applies gravity and reads input. Status 0 is grounded, 2 is
 * airborne with gravity, and 1 plays a sheet row that ends itself at frame 5. Obstacles end the
 * run through collide, which clears alive, while Platform.Collide reads the cached edges and
 * rewrites status, ySpeed and Y.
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
    class Player
    {
        Texture2D spritesheet;
        public float timePerFrame, totalElapsed;
        /// <summary>
        /// These are cached in each UpdatePos from spriteSize; pBottom and pRight hold the previous
        /// call's values, which Platform.Collide uses to detect a landing.
        /// </summary>
        public float bottom, pBottom, right, pRight;
        public float ySpeed, gravity;
        public int frame, frameCount, framesPerSecond, spriteSize,margin;
        public int status;
        public Vector2 position, prevPosition;
        public Vector2 size;
        Rectangle frameSource;
        public bool alive;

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



        public Player()
        {
            framesPerSecond = 15;            
            frameCount = 7;
            // Update recomputes this from the rate it is given.
            timePerFrame = 1f / framesPerSecond;
            totalElapsed = 0;
            spriteSize = 200;
            size = new Vector2(spriteSize);
            status = 0;
            position = new Vector2(100, 460);
            // Gravity is added to ySpeed on each airborne update; with a jump speed of -18.5, the
            // rise lasts 24 updates and climbs about 223 pixels.
            gravity = 0.8f;
            alive = true;
            margin = 50;
        }

        public void Load(ContentManager content) {
            spritesheet = content.Load<Texture2D>("Images/spritesheet");
        }        
        public void UpdatePos(KeyboardState keyboard) {
            prevPosition = position;
            // Y moves before gravity is added, so a jump speed set below takes effect on the next
            // call.
            if (status == 2)
            {
                position.Y+=ySpeed;
                ySpeed += gravity;
            } 
            // Y 500 is the ground, and reaching it ends a jump; with spriteSize 200 the bottom
            // edge is then at 700.
            if (position.Y > 500)
            {
                position.Y = 500;
                status = 0;
                ySpeed = 0;
            }

            // The edges are cached after the ground clamp and before input, so they match the Y
            // this call ends on.
            pRight = right;
            right = position.X + spriteSize;
            pBottom = bottom;
            bottom = position.Y + spriteSize;
            // Jumping and the P action both start only from status 0, so neither one can repeat in
            // the air or mid-action.
            if (keyboard.IsKeyDown(Keys.Space))
            {
                if (status == 0)
                {
                    status = 2;
                    ySpeed = -18.5f;
                }
            }
            if (keyboard.IsKeyDown(Keys.P))
            {
                if(status == 0){
                    status = 1;
                    frame = 0;
                }
            }
        }

        public void UpdateFrame(float elapsed) {
            // While airborne, row 1 of the sheet shows a pose chosen by ySpeed: above -18.5 and
            // below -12, -12 up to 0, above 0 and below 7, or above 7. When ySpeed is 0 the column
            // is the animated frame and the row is status.
            if (ySpeed < -12 && ySpeed > -18.5f)
            {
                frameSource = new Rectangle(0, spriteSize, spriteSize, spriteSize);
            } else if (ySpeed < 0 && ySpeed >= -12) 
            {
                frameSource = new Rectangle(spriteSize, spriteSize, spriteSize, spriteSize);
            } else if(ySpeed > 0 && ySpeed < 7)
            {
                frameSource = new Rectangle(2 * spriteSize, spriteSize, spriteSize, spriteSize);
            } else if (ySpeed > 7) 
            {
                frameSource = new Rectangle(3 * spriteSize, spriteSize, spriteSize, spriteSize);
            } else 
            {
                frameSource = new Rectangle(frame * spriteSize, status * spriteSize, spriteSize, spriteSize);
            }
            totalElapsed += elapsed;
            if (totalElapsed > timePerFrame)
            {
                frame++;
                frame %= frameCount;
                totalElapsed -= timePerFrame;
            }
            // P reset the frame to 0, so status 1 lasts five frame steps before returning to 0.
            if (status == 1 && frame == 5) {
                status = 0;
            }  
        }
        public void collide(Obstacle obstacle) {
            // The hitbox is the 200-pixel sprite shrunk by margin 50 on each side, plus 20 more on
            // the left while falling. At X 100 it spans 150 to 250, or 170 to 250 while falling.
            // Only this method clears alive, and Game1 sets it back.
            if(ySpeed > 0) {
                if (this.Bottom - margin > obstacle.Top && this.Top + margin < obstacle.Bottom && Right - margin > obstacle.Left && Left + margin + 20 < obstacle.Right) {
                    alive = false;
                }

            }else {
                if (this.Bottom - margin > obstacle.Top && this.Top + margin < obstacle.Bottom && Right - margin > obstacle.Left && Left + margin < obstacle.Right) {
                    alive = false;
                }
            }
        }
        public void Update(float elapsed, KeyboardState keyboard, int framesPerSecond)
        {
            this.framesPerSecond = framesPerSecond;
            timePerFrame = 1f / framesPerSecond;
            // UpdateFrame reads ySpeed and status before UpdatePos changes them, so the pose lags
            // the motion by one call.
            UpdateFrame(elapsed);
            UpdatePos(keyboard);
        }
        public void Draw(SpriteBatch batch) {
            if (alive)
            {
                batch.Draw(spritesheet, new Rectangle((int)position.X, (int)position.Y, spriteSize, spriteSize), frameSource, Color.White);
            }
        }

        public void Run(float speed) {
            position.X += speed;
        }
    }
}
