// Stand-in for UnityEngine.UI.Image (Unity UI): shows a sprite; keeps sprite, colour and fill amount.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;
        float m_FillAmount = 1f;

        /// <summary>Fraction shown of a filled image, kept within 0..1.</summary>
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }
}
