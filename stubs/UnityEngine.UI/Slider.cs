// Stand-in for Unity's UI Slider: plain state, no rendering.

namespace UnityEngine.UI
{
    /// <summary>
    /// A slider over 0..1: value and normalizedValue are the same.
    /// </summary>
    public class Slider : Selectable
    {
        private float sliderValue;

        public virtual float value
        {
            get { return sliderValue; }
            set { sliderValue = Mathf.Clamp01(value); }
        }

        public float normalizedValue
        {
            get { return sliderValue; }
            set { this.value = value; }
        }
    }
}
