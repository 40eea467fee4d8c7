// Stand-in for UnityEngine.UI.Text (Unity UI): a text label; keeps its text and works out a plain preferred size.
using System;

namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
        public float lineSpacing = 1f;

        // Plain font metrics: a character is half the font size wide, a line 1.15 font sizes high.
        float CharWidth { get { return fontSize * 0.5f; } }

        public float preferredWidth
        {
            get
            {
                float w = 0f;
                foreach (string line in (text ?? "").Split('\n')) w = Math.Max(w, line.Length * CharWidth);
                return w;
            }
        }

        /// <summary>Height of the text wrapped to the width of its rect (no wrapping when the rect has no width).</summary>
        public float preferredHeight
        {
            get
            {
                if (string.IsNullOrEmpty(text)) return 0f;
                RectTransform rt = rectTransform;
                float width = rt != null ? rt.rect.width : 0f;
                int lines = 0;
                foreach (string line in text.Split('\n'))
                    lines += width > 0f ? Math.Max(1, (int)Math.Ceiling(line.Length * CharWidth / width)) : 1;
                return lines * fontSize * 1.15f * lineSpacing;
            }
        }
    }
}
