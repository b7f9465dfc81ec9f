// Small replacement for DOTween: how a tween repeats.

namespace DG.Tweening
{
    /// <summary>
    /// Restart jumps back to the start, Yoyo plays back and forth, Incremental carries on from
    /// where the last loop ended.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }
}
