// Stand-in for DOTween (DG.Tweening): the enums the game's scripts name (ease curves, loop kinds, rotate and path modes).
namespace DG.Tweening
{
    /// <summary>Ease curves. Each is evaluated by the stand-in's runner (see TweenRunner.Evaluate).</summary>
    public enum Ease
    {
        Linear,
        OutSine,
        InOutSine,
        OutQuad,
        OutQuart,
        InBack,
        OutBack,
        OutBounce,
    }

    /// <summary>How a looping tween starts each new pass.</summary>
    public enum LoopType
    {
        /// <summary>Each pass starts again from the start value.</summary>
        Restart,
        /// <summary>Passes alternate forward and backward.</summary>
        Yoyo,
    }

    public enum RotateMode
    {
        /// <summary>Goes the shortest way round (at most 180 degrees per axis).</summary>
        Fast,
        /// <summary>Goes straight from the start angles to the end angles, beyond 360 if asked.</summary>
        FastBeyond360,
    }

    public enum PathType
    {
        /// <summary>Straight segments between the waypoints.</summary>
        Linear,
        /// <summary>A smooth curve through the waypoints.</summary>
        CatmullRom,
    }

    /// <summary>Orientation mode of a path tween; the stand-in moves the same way in every mode.</summary>
    public enum PathMode
    {
        Full3D,
        TopDown2D,
    }
}
