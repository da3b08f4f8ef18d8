namespace Bouncy.Engine.Data
{
    /// <summary>
    /// A saved shuriken: its centre, velocity, spin angle and whether it is active.
    /// </summary>
    public class ShurikenData
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float VelocityX { get; set; }
        public float VelocityY { get; set; }
        public float Rotation { get; set; }
        public bool Active { get; set; }
    }
}
