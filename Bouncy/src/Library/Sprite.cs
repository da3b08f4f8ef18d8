/*
 * Draws one frame of a texture laid out as a grid of frames, with position, rotation, tint and
 * alpha, and picks that frame from a list of Animation objects. SetCurrentAnimation selects and
 * restarts an animation. Update then copies that animation's frame into the inherited frame field
 * and advances the animation by the elapsed milliseconds. Draw renders the frame centered on
 * Position, mirrored according to the animation's facing. Moving the sprite raises BoundsChanged,
 * so listeners can react to the new BoundingRectangle, which is centered on Position like the
 * drawn frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace Bouncy.Library
{
    public class Sprite : SpriteBase
    {
        List<Animation> animations;
        Color spriteColor;
        /// <summary>
        /// Index into animations; -1 means none is selected, which makes Update do nothing and Draw
        /// take the unmirrored static path.
        /// </summary>
        int currentAnimation;
        Vector2 position;
        float rotation;
        Vector2 scale;

        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public Vector2 Scale
        {
            get { return scale; }
        }

        public int FramesNumber
        {
            get { return totalFrames; }
        }

        public Vector2 Position
        {
            get { return position; }
            // Assigning Position raises BoundsChanged, as Move does; Rotate and SetScale do not.
            set { position = value; OnBoundsChanged(); }
        }

        public event EventHandler BoundsChanged;

        /// <summary>
        /// Frames are laid out in a single row, so each frame is Width / tFrames pixels wide;
        /// origin is set only when a texture is given.
        /// </summary>
        public Sprite(ref Texture2D spriteTexture, Vector2 startposition, int tFrames, float alpha)
        {
            animations = new List<Animation>();

            spriteColor = Color.White;
            currentAnimation = -1;
            scale = Vector2.One;
            position = startposition;
            texSprite = spriteTexture;

            //assignning origin here might be risky
            if (texSprite != null) origin = new Vector2(texSprite.Width / 2f, texSprite.Height / 2f);
            
            totalFrames = tFrames;
            frameColumns = tFrames;
            frameRows = 1;
            Alpha = alpha;
        }

        /// <summary>
        /// Grid layout with col columns and row rows; this constructor reads the texture size
        /// without a null check, so a null texture throws NullReferenceException here.
        /// </summary>
        public Sprite(Texture2D spriteTexture, Vector2 startposition, int tFrames, int col, int row, float alpha)
        {
            animations = new List<Animation>();

            spriteColor = Color.White;
            currentAnimation = -1;
            scale = Vector2.One;
            position = startposition;
            texSprite = spriteTexture;

            origin = new Vector2(texSprite.Width / 2f, texSprite.Height / 2f);

            totalFrames = tFrames;
            frameColumns = col;
            frameRows = row;
            Alpha = alpha;
        }

        public void AddAnimation(Animation newAnimation)
        {
            animations.Add(newAnimation);
        }

        /// <summary>
        /// True when the two bounding rectangles overlap or either one holds the other; only the
        /// current frame's rectangle is compared, with no regard for pixels or rotation.
        /// </summary>
        public bool Collides(Sprite other)
        {
            Rectangle r = other.BoundingRectangle;
            if (r.Intersects(BoundingRectangle))
            {
                return true;
            }
            else if (r.Contains(BoundingRectangle))
            {
                return true;
            }
            else if (BoundingRectangle.Contains(r))
            {
                return true;
            }
            else return false;
        }
        /// <summary>
        /// Euclidean distance between two points, independent of this sprite; for (0,0) and (3,4)
        /// it returns 5.
        /// </summary>
        public float Distance2D(float x1, float y1, float x2, float y2)
        {
            double a = Math.Pow(x2 - x1, 2);
            double b = Math.Pow(y2 - y1, 2);
            return (float)Math.Sqrt(a + b);

        }

        /// <summary>
        /// Flips the facing of every animation, not just the current one; Draw reads the current
        /// animation's facing to choose whether to mirror the frame.
        /// </summary>
        public void FlipAnimations()
        {
            foreach (var a in animations)
            {
                a.ToggleFaceDirection();
            }
        }

        /// <summary>
        /// One frame's size centered on Position, matching where Draw places the frame. Width /
        /// frameColumns is integer division: a 250-pixel texture with 4 columns gives 62-pixel
        /// frames and left = X - 31.
        /// </summary>
        public override Rectangle BoundingRectangle
        {
            get
            {
                int left = (int)(position.X - texSprite.Width / frameColumns / 2f);

                int top = (int)(position.Y - texSprite.Height / frameRows / 2f);

                return new Rectangle(left, top, texSprite.Width / frameColumns, texSprite.Height / frameRows);
            }
        }

        public void Move(Vector2 speed)
        {
            position += speed;
            OnBoundsChanged();
        }

        void OnBoundsChanged()
        {
            if (BoundsChanged != null)
                BoundsChanged(this, new EventArgs());
        }

        public void Rotate(float rotationSpeed)
        {
            rotation += rotationSpeed;
        }

        public float Alpha
        {
            get { return alpha; }
            set { alpha = value; }
        }

        public Color Color
        {
            set { spriteColor = value; }
        }

        /// <summary>
        /// Does no range check, so an index outside the list throws; Reset before Play clears any
        /// start/end swap left by a ViceVersa animation.
        /// </summary>
        public void SetCurrentAnimation(int animationIndex)
        {
            currentAnimation = animationIndex;
            animations[currentAnimation].Reset();
            animations[currentAnimation].Play();

        }

        /// <summary>
        /// Selects the first animation whose Name matches; with no match currentAnimation stays -1
        /// and the sprite falls back to static drawing.
        /// </summary>
        public void SetCurrentAnimation(string animationName)
        {
            currentAnimation = -1;
            //this list has this many elements
            for (int i = 0; i < animations.Count; i++)
            {
                if (animations[i].Name == animationName)
                {
                    currentAnimation = i;
                    //start animation from beginning
                    animations[currentAnimation].Reset();
                    //activate animation
                    animations[currentAnimation].Play();
                    return;
                }
            }
        }

        public void SetScale(float sc)
        {
            scale = new Vector2(sc, sc);
        }

        public void SetScale(float x, float y)
        {
            scale = new Vector2(x, y);
        }

        public void Update(GameTime gameTime)
        {
            if (currentAnimation > -1 && animations.Count - 1 >= currentAnimation)
            {
                if (animations[currentAnimation].IsPlaying)
                {
                    // The frame is copied before the animation advances, so this update draws the
                    // frame current at its start and the newly reached frame shows only after the
                    // next update.
                    int currentFrame = animations[currentAnimation].CurrentFrame;
                    if (currentFrame != frame)
                    {
                        frame = currentFrame;
                    }
                    animations[currentAnimation].Update(gameTime.ElapsedGameTime.Milliseconds);
                }
                else
                {
                    // A stopped animation, such as a Once animation that has finished and reset
                    // itself, draws frame 0 rather than its start frame.
                    frame = 0;
                }
            }
        }
        public void Draw(ref SpriteBatch spriteBatch)
        {
            if (enabled)
            {
                if (currentAnimation > -1)
                {
                    SpriteEffects se = SpriteEffects.None;

                    // A right-facing animation draws the frame mirrored horizontally; a
                    // left-facing one draws it as stored.
                    if (!animations[currentAnimation].IsLookingLeft)
                    {
                        se = SpriteEffects.FlipHorizontally;
                    }

                    Draw(ref spriteBatch, se);

                }
                else
                {
                    if (texSprite != null)
                    {
                        // Without an animation, the frame field is used as last set, unmirrored;
                        // the origin at the frame's center makes Position the frame's center and
                        // the pivot for Rotation.
                        spriteBatch.Draw(texSprite, new Rectangle
                            ((int)position.X, (int)position.Y, texSprite.Width / frameColumns, texSprite.Height / frameRows),
                            new Rectangle(FrameOffsetX(frame), FrameOffsetY(frame), texSprite.Width / frameColumns, texSprite.Height / frameRows)
                            , spriteColor * alpha, Rotation
                            , new Vector2(texSprite.Width / frameColumns / 2f, texSprite.Height / frameRows / 2f),
                            SpriteEffects.None, 0);
                    }
                }
            }
        }

        public void Draw(ref SpriteBatch spriteBatch, SpriteEffects se)
        {
            if (enabled)
            {
                // The source rectangle comes from the inherited frame offsets; the tint is
                // spriteColor scaled by alpha, so an alpha of 0.5 halves every channel.
                spriteBatch.Draw(texSprite, new Rectangle
                    ((int)position.X, (int)position.Y, texSprite.Width / frameColumns, texSprite.Height / frameRows),
                    new Rectangle(FrameOffsetX(frame), FrameOffsetY(frame), texSprite.Width / frameColumns, texSprite.Height / frameRows)
                    , spriteColor * alpha, Rotation
                    , new Vector2(texSprite.Width / frameColumns / 2f, texSprite.Height / frameRows / 2f),
                    se, 0);
            }
        }

        public void Draw(ref SpriteBatch spriteBatch, Vector2 scaleVector)
        {
            if (enabled)
            {
                // Only the destination size is scaled by scaleVector, so (2,1) doubles the width;
                // the origin is still given in source pixels, so Position remains the frame's
                // center.
                spriteBatch.Draw(texSprite, new Rectangle
                    ((int)position.X, (int)position.Y, (int)(scaleVector.X * texSprite.Width / frameColumns), (int)(scaleVector.Y * texSprite.Height / frameRows)),
                    new Rectangle(FrameOffsetX(frame), FrameOffsetY(frame), texSprite.Width / frameColumns, texSprite.Height / frameRows)
                    , spriteColor * alpha, Rotation
                    , new Vector2(texSprite.Width / frameColumns / 2f, texSprite.Height / frameRows / 2f),
                    SpriteEffects.None, 0);
            }
        }
    }
}
