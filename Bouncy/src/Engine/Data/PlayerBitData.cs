namespace Bouncy.Engine.Data
{
    /// <summary>
    /// A saved hero: its body centre and velocity, the world's sideways gravity, its wall and whether it died.
    /// </summary>
    public class PlayerBitData
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float VelocityX { get; set; }
        public float VelocityY { get; set; }
        public float Gravity { get; set; }
        public MoveDirection Direction { get; set; }
        public bool IsDead { get; set; }
    }
}
