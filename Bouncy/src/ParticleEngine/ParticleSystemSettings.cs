/*
 * Plain public fields describing a particle effect, filled when loaded as content. Each
 * Minimum/Maximum pair bounds one value. The class itself checks nothing, so a minimum above its
 * maximum is not rejected here.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bouncy.ParticleSettings
{
    public enum ParticleEffectType
    {
        ArrowTip,
        Explosion
    }

    public enum AccelerationMode
    {
        None,
        Magnitude,
        EndVelocity,
        Vector
    }

    /// <summary>
    /// What a ParticleSystem emits, loaded as content. Angles are in degrees, times in seconds.
    /// </summary>
    public class ParticleSystemSettings
    {
        public string TextureFilename;
        /// <summary>
        /// One as source and InverseSourceAlpha as destination is premultiplied-alpha blending,
        /// which matches SpriteBatch's default, so textures drawn this way are expected to have
        /// their color already scaled by alpha.
        /// </summary>
        public Blend SourceBlend = Blend.One;
        public Blend DestinationBlend = Blend.InverseSourceAlpha;
        public ParticleEffectType ParticleType;

        public int ParticleCountMinimum;
        public int ParticleCountMaximum;

        public float DirectionAngleMinimum;
        public float DirectionAngleMaximum;
        public float EmitterVelocitySensitivity;

        public float InitialSpeedMinimum;
        public float InitialSpeedMaximum;
        public float LifetimeMinimum;
        public float LifetimeMaximum;
        public float ScaleMinimum;
        public float ScaleMaximum;
        public float RotationSpeedMinimum;
        public float RotationSpeedMaximum;
        public float ReleaseDistanceMinimum;
        public float ReleaseDistanceMaximum;

        public AccelerationMode AccelerationMode;
        public float AccelerationMinimum;
        public float AccelerationMaximum;
        public Vector2 AccelerationVectorMinimum;
        public Vector2 AccelerationVectorMaximum;
        public float EndVelocity;

        public Vector2 Gravity;
        public float AngularVelocity;
        public float ScaleDeltaPerSecond;
        public float OpacityDeltaPerSecond;
        /// <summary>
        /// Color is kept as a Vector4 of red, green, blue and alpha components.
        /// </summary>
        public Vector4 Color;
    }
}
