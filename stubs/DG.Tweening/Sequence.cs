// Small replacement for DOTween: a sequence plays tweens, intervals and callbacks on one timeline.

using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens placed on a timeline. Append puts a tween at the current end, Join at the start of the
    /// last one placed, Insert at a given time; a tween's own delay moves it later on the timeline.
    /// The sequence lasts until its last part ends. Loops replay the timeline (Yoyo plays it
    /// backwards every other time). The parts are driven by the sequence only.
    /// </summary>
    public sealed class Sequence : Tween
    {
        internal readonly List<Tween> children = new List<Tween>();
        internal float lastInsertTime;
        private float timeline;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        /// <summary>
        /// Places the tween at the time (plus its delay). Its infinite loops become one loop, as
        /// in DOTween.
        /// </summary>
        internal void InsertTween(float _atPosition, Tween _tween)
        {
            if (_tween == null || !_tween.active || _tween.sequenceParent != null || _tween == this)
            {
                return;
            }
            _atPosition += _tween.delay;
            lastInsertTime = _atPosition;
            _tween.sequenceParent = this;
            if (_tween.loops < 0)
            {
                _tween.loops = 1;
            }
            _tween.delay = 0f;
            _tween.elapsedDelay = 0f;
            _tween.sequencedPosition = _atPosition;
            float end = _atPosition + _tween.FullDuration();
            if (end > duration)
            {
                duration = end;
            }
            children.Add(_tween);
        }

        internal override void ApplyCycle(float _cyclePosition, int _cycleIndex, bool _silent)
        {
            float progress = duration > 0f ? _cyclePosition / duration : 1f;
            if (loopType == LoopType.Yoyo && _cycleIndex % 2 == 1)
            {
                progress = 1f - progress;
            }
            MoveTo(Evaluate(ease, progress) * duration, _silent);
        }

        /// <summary>
        /// Restart (and Incremental) loops rewind the timeline before playing it again.
        /// </summary>
        internal override void StartCycle(int _cycleIndex)
        {
            if (loopType != LoopType.Yoyo)
            {
                RewindChildren();
            }
        }

        internal override void Rewind()
        {
            if (!active || !started)
            {
                return;
            }
            completedLoops = 0;
            isComplete = false;
            position = 0f;
            RewindChildren();
        }

        /// <summary>
        /// Puts every part that was reached back to its start, last part first, and the timeline
        /// at 0, so that the parts (and callbacks) play again.
        /// </summary>
        private void RewindChildren()
        {
            for (int i = children.Count - 1; i >= 0; i--)
            {
                Tween child = children[i];
                if (child.active && child.lastLocal >= 0f)
                {
                    child.lastLocal = -1f;
                    child.Rewind();
                }
            }
            timeline = 0f;
        }

        internal override void Die()
        {
            for (int i = 0; i < children.Count; i++)
            {
                children[i].active = false;
                children[i].isPlaying = false;
            }
            base.Die();
        }

        /// <summary>
        /// Moves the timeline. Going forward the parts are visited in the order they were added,
        /// going back in reverse. Only parts whose time range the move crosses are touched.
        /// </summary>
        private void MoveTo(float _time, bool _silent)
        {
            bool forward = _time >= timeline;
            timeline = _time;
            if (forward)
            {
                for (int i = 0; i < children.Count; i++)
                {
                    MoveChild(children[i], _time, _silent);
                    if (!active)
                    {
                        return;
                    }
                }
            }
            else
            {
                for (int i = children.Count - 1; i >= 0; i--)
                {
                    MoveChild(children[i], _time, _silent);
                }
            }
        }

        private void MoveChild(Tween _child, float _time, bool _silent)
        {
            if (!_child.active)
            {
                return;
            }
            if (_child.TargetDestroyed())
            {
                _child.active = false;
                return;
            }
            float local = _time - _child.sequencedPosition;
            if (local < 0f)
            {
                if (_child.lastLocal >= 0f)
                {
                    _child.lastLocal = -1f;
                    _child.Rewind();
                }
                return;
            }
            float full = _child.FullDuration();
            if (local > full - TimeEpsilon)
            {
                local = full;
            }
            if (local == _child.lastLocal)
            {
                return;
            }
            bool childForward = local > _child.lastLocal;
            _child.lastLocal = local;
            if (childForward && !_silent)
            {
                _child.GotoPosition(local);
            }
            else
            {
                _child.SetPositionSilently(local);
            }
        }
    }
}
