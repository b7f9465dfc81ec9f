// Stand-in for Unity's UI Slider: plain state, no rendering.

namespace UnityEngine.UI
{
    /// <summary>
    /// A slider. value stays within minValue..maxValue.
    /// </summary>
    public class Slider : Selectable
    {
        private float sliderMin;
        private float sliderMax = 1f;
        private float sliderValue;

        public float minValue
        {
            get { return sliderMin; }
            set
            {
                sliderMin = value;
                this.value = sliderValue;
            }
        }

        public float maxValue
        {
            get { return sliderMax; }
            set
            {
                sliderMax = value;
                this.value = sliderValue;
            }
        }

        public virtual float value
        {
            get { return sliderValue; }
            set { sliderValue = Mathf.Clamp(value, sliderMin, sliderMax); }
        }

        /// <summary>
        /// value mapped to 0..1 over minValue..maxValue (0 when they are equal).
        /// </summary>
        public float normalizedValue
        {
            get
            {
                if (sliderMax == sliderMin)
                {
                    return 0f;
                }
                return (sliderValue - sliderMin) / (sliderMax - sliderMin);
            }
            set { this.value = sliderMin + (sliderMax - sliderMin) * Mathf.Clamp01(value); }
        }
    }
}
