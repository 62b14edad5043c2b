// Stand-in for TMPro (TextMeshPro): text components holding their text; sizes are measured from the text itself.
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject { }

    public abstract class TMP_Text : MaskableGraphic
    {
        static readonly Regex s_Tags = new Regex("<[^>]*>");
        public virtual string text { get; set; } = "";
        public float fontSize { get; set; } = 36;
        public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
        public void ForceMeshUpdate() { }

        // Measured as glyphs half as wide as the font size, lines as high as it; rich-text tags take no room.
        string[] Lines { get { return string.IsNullOrEmpty(text) ? new string[0] : s_Tags.Replace(text, "").Split('\n'); } }
        public float renderedWidth { get { float w = 0; foreach (string l in Lines) w = Math.Max(w, l.TrimEnd('\r').Length * fontSize * 0.5f); return w; } }
        public float renderedHeight { get { return Lines.Length * fontSize; } }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }
}
