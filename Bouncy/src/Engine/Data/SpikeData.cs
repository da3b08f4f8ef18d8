namespace Bouncy.Engine.Data
{
    /// <summary>
    /// A saved spike: its top-left corner and whether it is hidden.
    /// </summary>
    public class SpikeData
    {
        public float X { get; set; }
        public float Y { get; set; }
        public bool Hidden { get; set; }
    }
}
