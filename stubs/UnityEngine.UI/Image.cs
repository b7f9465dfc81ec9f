// Stand-in for Unity's UI Image: plain state, no rendering.

namespace UnityEngine.UI
{
    /// <summary>
    /// Shows a sprite. Only the values are kept.
    /// </summary>
    public class Image : MaskableGraphic
    {
        private Sprite imageOverrideSprite;
        private float imageFillAmount = 1f;

        public Sprite sprite { get; set; }

        /// <summary>
        /// The sprite shown: the override when one is set, else sprite (as in Unity).
        /// </summary>
        public Sprite overrideSprite
        {
            get { return imageOverrideSprite != null ? imageOverrideSprite : sprite; }
            set { imageOverrideSprite = value; }
        }

        public bool preserveAspect { get; set; }

        /// <summary>
        /// The filled part, clamped to 0..1.
        /// </summary>
        public float fillAmount
        {
            get { return imageFillAmount; }
            set { imageFillAmount = Mathf.Clamp01(value); }
        }
    }
}
