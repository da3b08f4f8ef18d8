using System;
using System.Collections.Generic;
using Bouncy.ParticleSettings;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bouncy.ParticleEngine
{
    /// <summary>
    /// One generator is shared by every particle system.
    /// </summary>
    public static class ParticleMath
    {
        public static readonly Random Random = new Random();

        public static float RandomBetween(float min, float max)
        {
            // The result is uniform from min up to but not including max. Reversed bounds still
            // give values between them.
            return min + (float)Random.NextDouble() * (max - min);
        }

        public static Vector2 RandomDirection()
        {
            float angle = RandomBetween(0, MathHelper.TwoPi);
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        public static Vector2 RandomDirection(float minimumAngle, float maximumAngle)
        {
            // Angles are in degrees with 0 pointing up, because the quarter-turn shift maps 0 to
            // (0, -1) in y-down screen space. 90 degrees gives (1, 0), pointing right.
            float angle = (RandomBetween(MathHelper.ToRadians(minimumAngle),MathHelper.ToRadians(maximumAngle)));
            angle = angle - MathHelper.PiOver2;
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }
    }

    /// <summary>
    /// Particles are pooled. Initialize resets motion, lifetime, scale, rotation and opacity for each reuse.
    /// </summary>
    public class Particle
    {
        #region defaultFields
        public Vector2 Position;

        public Vector2 Velocity;

        public Vector2 Acceleration;

        float lifetime;
        float timeSinceStart;

        float scale = 1.0f;
        float rotation;
        float rotationSpeed;
        float opacity = 1.0f;

        public float Lifetime
        {
            get
            {
                return lifetime;
            }
            set
            {
                lifetime = value;
            }
        }

        public float TimeSinceStart
        {
            get
            {
                return timeSinceStart;
            }
            set
            {
                timeSinceStart = value;
            }
        }

        public float Scale
        {
            get
            {
                return scale;
            }
            set
            {
                scale = value;
            }
        }

        public float Rotation
        {
            get
            {
                return rotation;
            }
            set
            {
                rotation = value;
            }
        }

        public float RotationSpeed
        {
            get
            {
                return rotationSpeed;
            }
            set
            {
                rotationSpeed = value;
            }
        }

        public float Opacity
        {
            get
            {
                return opacity;
            }
            set
            {
                opacity = value;
            }
        }

        public bool Active
        {
            get
            {
                // A fresh Particle has Lifetime and TimeSinceStart both at 0, so it starts
                // inactive. This is how spare pool entries are skipped.
                return TimeSinceStart < Lifetime;
            }
        }
        #endregion defaultFields

        public void Initialize(Vector2 position, Vector2 velocity, Vector2 acceleration, float lifetime, float scale, float rotationSpeed)
        {
            Position = position;
            Velocity = velocity;
            Acceleration = acceleration;
            Lifetime = lifetime;
            Scale = scale;
            RotationSpeed = rotationSpeed;
            Opacity = 1.0f;

            TimeSinceStart = 0.0f;
            // A random starting angle keeps particles from the same burst from lining up.
            Rotation = ParticleMath.RandomBetween(0.0f, MathHelper.TwoPi);
        }

        public void Update(float elapsedTime)
        {
            // The default rates keep the scale unchanged and raise opacity by 1 per second,
            // clamped to 1.
            Update(elapsedTime, rotationSpeed, 0.0f, 1.0f);
        }

        public void Update(float elapsedTime, float angularVelocity, float scaleDeltaPerSecond, float opacityDeltaPerSecond)
        {
            // Velocity is updated before position, so this step's acceleration already moves the
            // particle. The rates are per second, and elapsedTime is in seconds.
            Velocity += (Acceleration * elapsedTime);
            Position += (Velocity * elapsedTime);
            Rotation += (angularVelocity * elapsedTime);
            Scale += (scaleDeltaPerSecond * elapsedTime);
            // Scale is held at zero, so a shrinking particle stops at nothing instead of going
            // negative.
            if (Scale < 0)
                Scale = 0;
            Opacity = MathHelper.Clamp(Opacity + (opacityDeltaPerSecond * elapsedTime), 0.0f, 1.0f);

            timeSinceStart += elapsedTime;
        }
    }
    /// <summary>
    /// particles holds every particle ever created, and freeParticles queues the ones ready for
    /// reuse. The list only grows.
    /// </summary>
    public class ParticleSystem : DrawableGameComponent
    {
        /// <summary>
        /// Lower DrawOrder draws first, so ordinary particles go beneath additive effects.
        /// </summary>
        public const int AlphaBlendDrawOrder = 100;//for normal particle
        public const int AdditiveDrawOrder = 200;//for effects

        private SpriteBatch spriteBatch;

        private Texture2D texture;
        private Vector2 origin;

        private List<Particle> particles;
        private Queue<Particle> freeParticles;

        public ParticleSystem(Game game, string settingsAssetName)
            : this(game, settingsAssetName, 10) { }

        public ParticleSystem(Game game, string settingsAssetName, int initialParticleCount)
            : base(game)
        {
            settingAssetName = settingsAssetName;

            particles = new List<Particle>(initialParticleCount);
            freeParticles = new Queue<Particle>(initialParticleCount);

            // Every starting particle is free.
            for (int i = 0; i < initialParticleCount; i++)
            {
                particles.Add(new Particle());
                freeParticles.Enqueue(particles[i]);
            }
        }

        #region attribs
        private ParticleSystemSettings settings;
        public ParticleSystemSettings ParticleSettings
        {
            get { return settings; }
        }

        private string settingAssetName;

        /// <summary>
        /// The blend state is what the graphics card  uses to blend the source color and the destination color.
        /// </summary>
        private BlendState currentBlendState;
        public int FreeParticleCount
        {
            get { return freeParticles.Count; }
        }

        private bool paused;
        public bool Pause { 
            get { return paused; }
            set { paused = value; }
        }

        #endregion attribs

        protected override void LoadContent()
        {
            // settings stays null until this runs, so AddParticles and the setters below need
            // LoadContent to have happened first.
            settings = Game.Content.Load<ParticleSystemSettings>(settingAssetName);
            
            //call to hold texture instance and allow destruction
            texture = Game.Content.Load<Texture2D>(settings.TextureFilename);

            //we need to know how far in the pixel offset the texture will be drawn
            //so we can draw the image centered on its position
            origin.X = texture.Width / 2;
            origin.Y = texture.Height / 2;

            spriteBatch = new SpriteBatch(GraphicsDevice);

            // The blend factors come from the settings asset, so the same class can draw
            // alpha-blended or additive effects.
            currentBlendState = new BlendState
            {
                AlphaSourceBlend = settings.SourceBlend,
                ColorSourceBlend = settings.SourceBlend,
                AlphaDestinationBlend = settings.DestinationBlend,
                ColorDestinationBlend = settings.DestinationBlend,
            };


            base.LoadContent();
        }

        /// <summary>
        /// Unlike ParticleMath.RandomDirection, 0 degrees points right here and 90 points down,
        /// with no quarter-turn shift.
        /// </summary>
        private Vector2 GetRandomDirection()
        {
            //this approach restricts the direction to be within a certain range of angles instead 
            //of picking a random direction anywhere
            float angle = ParticleMath.RandomBetween(settings.DirectionAngleMinimum, settings.DirectionAngleMaximum);

            //convert to radians since Math.Cos and Math.Sin use radians
            angle = MathHelper.ToRadians(angle);

            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));            
        }

        /// <summary>
        /// This methods coordinates the various properties of the particle settings.  Create
        /// new specific methods within to create effects that require specific or complex calculations.
        /// </summary>
        /// <param name="where">the position of the particles on screen</param>
        /// <param name="velocity">current velocity</param>
        public void AddParticles(Vector2 where, Vector2 velocity)
        {
            //get particle count from the settings
            int particleCount = ParticleMath.Random.Next(settings.ParticleCountMinimum, settings.ParticleCountMaximum);

            //create particle objects and transfer to queue
            for (int i = 0; i < particleCount; i++)
            {
                // particleCount follows Random.Next, so the maximum is excluded: 5 and 8 emit 5 to
                // 7, equal bounds emit exactly that many, and a maximum below the minimum throws.
                // When the pool is empty it grows by ten, and those particles stay in the list for
                // good.
                if (freeParticles.Count == 0)
                {
                    for (int ii = 0; ii < 10; ii++)
                    {
                        var p = new Particle();
                        particles.Add(p);
                        freeParticles.Enqueue(p);
                    }
                }
                //extract a particle from the queue
                Particle particle = freeParticles.Dequeue();

                //initialize the particle
                InitializeParticle(particle, where, velocity);

            }
        }

        /// <summary>
        /// Initialize the particle.  The direction are velocity must be calculated based on the particle effect.
        /// </summary>
        /// <param name="p"></param>
        /// <param name="where"></param>
        /// <param name="velocity"></param>
        void InitializeParticle(Particle p, Vector2 where, Vector2 velocity)
        {
            Vector2 direction;
            
            //normally, the direction is one of the settings
            //however, for arrow, we will calculate that direction, unique to this effect
            if (settings.ParticleType == ParticleEffectType.ArrowTip)
            {
                // Arrow tips inherit only a share of the emitter's velocity, scaled by
                // EmitterVelocitySensitivity.
                velocity *= settings.EmitterVelocitySensitivity;
                direction = GetRandomDirection();
            }
            else
            {
                //get a random direction
                //this could be the same as the arrow if min and max values are the same
                direction = ParticleMath.RandomDirection(settings.DirectionAngleMinimum, settings.DirectionAngleMaximum);

            }

            //get a random initial speed
            float speed = ParticleMath.RandomBetween(settings.InitialSpeedMinimum, settings.InitialSpeedMaximum);

            //update based on initial speed and velocity
            velocity += direction * speed;

            //get a random particle lifetime
            float lifetime = ParticleMath.RandomBetween(settings.LifetimeMinimum, settings.LifetimeMaximum);

            //get a random scale
            float scale = ParticleMath.RandomBetween(settings.ScaleMinimum, settings.ScaleMaximum);

            //get a random rotation speed
            float rotationSpeed = ParticleMath.RandomBetween(settings.RotationSpeedMinimum, settings.RotationSpeedMaximum);
            //convert to radians for our formula
            rotationSpeed = MathHelper.ToRadians(rotationSpeed);

            //get a random distance from the release
            //method argument
            where += direction * 
                ParticleMath.RandomBetween(settings.ReleaseDistanceMinimum,settings.ReleaseDistanceMaximum);

            // Any mode not matched below leaves acceleration at zero, so only gravity acts on the
            // particle.
            Vector2 acceleration = Vector2.Zero; 
            switch (settings.AccelerationMode)
            {
                //setting acceleration based on direction
                case AccelerationMode.Magnitude:
                    var acc = ParticleMath.RandomBetween(settings.AccelerationMinimum, settings.AccelerationMaximum);
                    acceleration = direction * acc;
                    break;
                //setting acceleration based on how much speed change over time
                case AccelerationMode.EndVelocity:
                    // EndVelocity is a multiplier on the starting velocity, reached by constant
                    // acceleration over the lifetime. Example: velocity 100, EndVelocity 0.5 and
                    // lifetime 2 s give -25 per second squared, so the particle ends at 50. A zero
                    // lifetime divides by zero, but such a particle is never active.
                    acceleration = velocity * ((settings.EndVelocity - 1)/lifetime);
                    break;
                case AccelerationMode.Vector:
                    acceleration = new Vector2(
                        ParticleMath.RandomBetween(settings.AccelerationVectorMinimum.X, settings.AccelerationVectorMaximum.X),
                        ParticleMath.RandomBetween(settings.AccelerationVectorMinimum.Y, settings.AccelerationVectorMaximum.Y)
                        );
                    break;
                default:
                    break;
            }
            
            //now pass it onto the particle initializer
            //at this point, where is position, velocity is initial speed, acceleration is calculated, lifetime is in seconds
            p.Initialize(where, velocity, acceleration, lifetime, scale, rotationSpeed);
        }

        /// <summary>
        /// pause and resume the emitter/system
        /// </summary>
        public void TogglePause()
        {
            paused = !paused;
        }

        /// <summary>
        /// Every particle moves, active or not. With sidesTransfer, X wraps into the screen width, but
        /// only once, so a shift larger than the width can leave a particle outside it.
        /// </summary>
        public void MoveParticles(Vector2 velocity,bool sidesTransfer, int screenWidth)
        {
            foreach (Particle p in particles)
            {
                p.Position += velocity;

                if (sidesTransfer && p.Position.X > screenWidth)
                {
                    p.Position.X -= screenWidth;
                }
                else if (sidesTransfer && p.Position.X < 0)
                {
                    p.Position.X += screenWidth;
                }

            }

        }

        public void MoveParticlesRandom(float x_min,float x_max, float y_min, float y_max, ref Random rnd, bool accel)
        {
            foreach (Particle p in particles)
            {
                //the range within where particles should be moved to
                //important this is calculated this side otherwise particles positions will be skewed giving the effect they are moving together.
                float xVc = (float)rnd.NextDouble() * (-x_min + x_max) + x_min;
                float yVc = (float)rnd.NextDouble() * (-y_min + y_max) + y_min;

                if (accel)
                {
                    p.Velocity += new Vector2(xVc, yVc);
                }
                else
                {
                    p.Position += new Vector2(xVc, yVc);
                }

            }

        }

        /// <summary>
        /// The angles are in degrees and apply to particles added afterwards. settings comes from
        /// the content cache, so systems that loaded the same asset see this change too.
        /// </summary>
        public void SetDirectionAngle(float minAngle, float maxAngle)
        {
            //sets direction in which particles should go
            settings.DirectionAngleMinimum = minAngle;
            settings.DirectionAngleMaximum = maxAngle;

        }

        /// <summary>
        /// Equal bounds make every AddParticles call emit exactly num particles.
        /// </summary>
        public void setParticlesNumberLimits(int num)
        {
            settings.ParticleCountMinimum = num;
            settings.ParticleCountMaximum = num;
        }

        public void setParticlesNumberLimits(int min, int max)
        {
            // A zero or negative value leaves that bound unchanged.
            if (min > 0)
            {
                settings.ParticleCountMinimum = min;

            }
            if (max > 0)
            {
                settings.ParticleCountMaximum = max;
            }

        }
        public override void Update(GameTime gameTime)
        {
            // The time is in seconds, matching Lifetime and the per-second rates in settings.
            var elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            //for physics, optimize by not moving things when not in use
            //for particle animations, same purpose, use to pause and play
            if (!paused)
            {
                //move and update existing particles
                foreach (Particle p in particles)
                {
                    // Inactive particles are skipped here and are already waiting in
                    // freeParticles.
                    if (p.Active)
                    {
                        //can do this too in the initialize, doing it here means its delayed.
                        p.Velocity += (settings.Gravity * elapsedTime);

                        // Arrow tips spin at their own rotation speed with the default scale and
                        // opacity rates. Other effects use the shared rates from settings.
                        if (settings.ParticleType == ParticleEffectType.ArrowTip)
                        {
                            p.Update(elapsedTime);
                        }
                        else
                        {
                            //or pass in gravity
                            p.Update(elapsedTime, settings.AngularVelocity, settings.ScaleDeltaPerSecond, settings.OpacityDeltaPerSecond);
                        }

                        //recycle if particle is inactive
                        if (!p.Active)
                        {
                            // A particle is queued only on the update where it turns inactive.
                            // Inactive ones are skipped above, so no particle is queued twice.
                            freeParticles.Enqueue(p);
                        }
                    }
                }
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
                // Drawing runs even while paused, so paused particles stay on screen, frozen in
                // place.
                spriteBatch.Begin(SpriteSortMode.Deferred, currentBlendState);

                //Alpha of 1 is completely visible, alpha of 0 is completely transparent (invisible)

                foreach (Particle p in particles)
                {
                    if (p.Active)
                    {
                        float normalizedLifetime = p.TimeSinceStart / p.Lifetime;

                        // We want particles to fade in and out, so we'll calculate alpha to
                        // be (normalizedLifetime) * (1-normalizedLifetime). This way, when
                        // normalizedLifetime = 0 or 1, alpha is 0. The maximum value is at
                        // normalzedLifetime = 1/2, and is (1/2) * (1-(1/2)) = 1/4. We want the
                        // maximum value to be 1, so we multiply by 4.
                        float alpha = 4 * normalizedLifetime * (1 - normalizedLifetime);

                        Color color;
                        float drawScale;
                        if (settings.ParticleType == ParticleEffectType.ArrowTip)
                        {
                            // Arrow tips grow from 75% to full size over their lifetime.
                            drawScale = p.Scale * (0.75f + (0.25f * normalizedLifetime));

                            color = Color.White * alpha;
                        }
                        else
                        {                        
                            var drawColor = settings.Color;

                            drawColor.W = p.Opacity;
                            color = new Color(drawColor);

                            color = color * alpha;

                            drawScale = p.Scale;
                        }                                            

                        // The origin is the texture centre, so Position is the particle's centre
                        // and the pivot for rotation and scale.
                        spriteBatch.Draw(texture, p.Position, null, color,
                            p.Rotation, origin, drawScale, SpriteEffects.None, 0.0f);
                    }
                }

                spriteBatch.End();

                base.Draw(gameTime);

        }
    }
}
