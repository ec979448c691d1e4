// Stand-in for TextMesh Pro, plain: text components that hold their text, with the link tags in
// it found and laid out on one line of fixed-width characters so a point can be tested against
// them.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>
    /// Setting text reparses it at once: a regex splits it into link elements, other tags and plain
    /// runs, and link bodies and plain text become characters numbered from zero, four vertex slots
    /// each, which FindIntersectingLink finds by dividing a screen x by half the font size.
    /// </summary>
    public enum TMP_VertexDataUpdateFlags
    {
        None = 0,
        Colors32 = 16,
        All = 255
    }

    public struct TMP_LinkInfo
    {
        internal string Id;

        public int linkTextfirstCharacterIndex;
        public int linkTextLength;

        public string GetLinkID() { return Id; }
    }

    public struct TMP_CharacterInfo
    {
        public char character;
        public int materialReferenceIndex;
        public int vertexIndex;
        public bool isVisible;
    }

    public struct TMP_MeshInfo
    {
        public Color32[] colors32;
    }

    public class TMP_TextInfo
    {
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_MeshInfo[] meshInfo = new TMP_MeshInfo[0];
        public int linkCount;
        public int characterCount;
    }

    public class TMP_Text : MaskableGraphic
    {
        private string _text = "";

        public virtual string text
        {
            get { return _text; }
            set
            {
                _text = value ?? "";
                Parse();
            }
        }

        public float fontSize { get; set; } = 36f;
        public float fontSizeMax { get; set; } = 72f;
        public TMP_TextInfo textInfo { get; private set; } = new TMP_TextInfo();

        /// <summary>
        /// The width of one character on screen.
        /// </summary>
        internal float CharacterWidth { get { return fontSize * .5f; } }

        /// <summary>
        /// Empty here, where TextMesh Pro pushes the changed vertex data to the mesh, so colours
        /// set in meshInfo show nowhere.
        /// </summary>
        public void UpdateVertexData(TMP_VertexDataUpdateFlags flags) { }

        private void Parse()
        {
            var links = new List<TMP_LinkInfo>();
            var characters = new List<TMP_CharacterInfo>();
            var position = 0;
            foreach (Match match in Regex.Matches(_text, "<link=\"?([^\">]*)\"?>(.*?)</link>|<[^>]+>|[^<]+|<"))
            {
                var visible = match.Groups[1].Success ? match.Groups[2].Value : match.Value.StartsWith("<") && match.Value.Length > 1 ? "" : match.Value;
                if (match.Groups[1].Success)
                    links.Add(new TMP_LinkInfo { Id = match.Groups[1].Value, linkTextfirstCharacterIndex = position, linkTextLength = visible.Length });
                foreach (var c in visible)
                {
                    characters.Add(new TMP_CharacterInfo { character = c, vertexIndex = position * 4, isVisible = !char.IsWhiteSpace(c) });
                    position++;
                }
            }
            textInfo = new TMP_TextInfo
            {
                linkInfo = links.ToArray(), linkCount = links.Count, characterInfo = characters.ToArray(), characterCount = characters.Count,
                meshInfo = new[] { new TMP_MeshInfo { colors32 = new Color32[characters.Count * 4] } }
            };
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public static class TMP_TextUtilities
    {
        /// <summary>
        /// The link under a screen point: characters run left to right from the text's screen
        /// position, one line of the font's height.
        /// </summary>
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            Vector3 origin = camera != null ? camera.WorldToScreenPoint(text.transform.position) : text.transform.position;
            if (Mathf.Abs(position.y - origin.y) > text.fontSize / 2f)
                return -1;
            var index = Mathf.FloorToInt((position.x - origin.x) / text.CharacterWidth);
            var links = text.textInfo.linkInfo;
            for (var i = 0; i < links.Length; i++)
                if (index >= links[i].linkTextfirstCharacterIndex && index < links[i].linkTextfirstCharacterIndex + links[i].linkTextLength)
                    return i;
            return -1;
        }
    }
}
