// Small replacement for DOTween: the ease curves it offers (the ones the game uses).

namespace DG.Tweening
{
    /// <summary>
    /// The shape of a tween's progress. Tweens default to OutQuad, sequences to Linear.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        OutQuart,
        OutQuint,
        InExpo,
        InBack,
        OutBack,
        OutBounce
    }
}
