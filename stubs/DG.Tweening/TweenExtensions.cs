// Small replacement for DOTween: controlling and asking about a tween once it exists.

namespace DG.Tweening
{
    /// <summary>
    /// Control and queries. Tweens inside a sequence are controlled through the sequence only.
    /// </summary>
    public static class TweenExtensions
    {
        public static T Play<T>(this T _tween) where T : Tween
        {
            if (_tween != null && _tween.active)
            {
                _tween.isPlaying = true;
            }
            return _tween;
        }

        /// <summary>
        /// Kills the tween; with _complete it first jumps to the end and calls OnComplete.
        /// </summary>
        public static void Kill(this Tween _tween, bool _complete = false)
        {
            if (_tween != null)
            {
                _tween.DoKill(_complete);
            }
        }

        /// <summary>
        /// Jumps to the end and calls the callbacks (not for infinite loops).
        /// </summary>
        public static void Complete(this Tween _tween)
        {
            if (_tween != null)
            {
                _tween.DoComplete();
            }
        }

        public static int CompletedLoops(this Tween _tween)
        {
            return _tween != null && _tween.active ? _tween.completedLoops : 0;
        }

        /// <summary>
        /// Length without the delay: one loop, or all of them (infinity for infinite loops).
        /// The parameter keeps DOTween's name because the game passes it by name.
        /// </summary>
        public static float Duration(this Tween _tween, bool includeLoops = true)
        {
            if (_tween == null || !_tween.active)
            {
                return 0f;
            }
            return includeLoops ? _tween.FullDuration() : _tween.duration;
        }
    }
}
