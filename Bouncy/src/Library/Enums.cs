namespace Bouncy.Library
{
    /// <summary>
    /// Facing direction
    /// </summary>
    public enum FaceDirection
    {
        /// <summary>
        /// Sprite will be looking left.
        /// </summary>
        Left=0,
        /// <summary>
        /// Sprite will be looking right.
        /// </summary>
        Right=1
    }
    /// <summary>
    /// Animation.Update acts on each of these when a run passes its end frame.
    /// </summary>
    public enum AnimationType
    {
        /// <summary>
        /// Animation is looped. At the end of animation the first frame is
        /// displayed again, and the animation starts playing again.
        /// </summary>
        Loop = 0,

        /// <summary>
        /// Animation is played once. When the last frame has been displayed,
        /// the animation will stop.
        /// </summary>
        Once = 1,

        /// <summary>
        /// AnimationType::loop but animation is played forward, then
        /// reverse, over and over.
        /// </summary>
        ViceVersa = 2,

        /// <summary>
        /// Similar to Once, but the facing direction is flipped when the animation ends.
        /// </summary>
        OnceThenFlip = 3,

        Repeat = Loop,
        PlayOnce = Once
    }
    /// <summary>
    /// None is 0, so an unset TransitionDirection field means no transition.
    /// </summary>
    public enum TransitionDirection
    {
        None = 0,
        Left = 1,
        Right = 2,
        Up = 3,
        Down = 4,

        Top = Up,
        Bottom = Down,
        DOWN = Down
    }

    /// <summary>
    /// An unset GameMode field defaults to Classic, the first value.
    /// </summary>
    public enum GameMode
    {
        Classic,
        Shuriken,

        Basic = Classic,
        CLASSIC = Classic,
        ARCADE = Shuriken,
        ShurikenOnly = Shuriken,
        Camouflage = Shuriken,
    }

    /// <summary>
    /// An unset GameStatus field defaults to Playing, the first value.
    /// </summary>
    public enum GameStatus
    {
        Playing,
        Pause,
        GameOver,
        Ready,

        STARTED = Playing,
        PAUSED = Pause,
        GAMEOVER = GameOver,
        READY = Ready,
        Start = Ready,
    }

    public enum MinorScoreFormat
    {
        Time,
        Numeric,
        None,
    }
}
