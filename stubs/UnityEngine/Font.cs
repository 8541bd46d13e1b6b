// Stand-in for the Unity engine: fonts and glyph metrics. Not Unity's code.

namespace UnityEngine
{
    public enum TextAlignment { Left = 0 }

    public struct CharacterInfo
    {
        public int index;     // the character
        public float width;   // advance, in font units
        public Rect vert;     // glyph quad relative to the caret; y goes down from the caret line
        public Rect uv;       // glyph in the font texture
        public bool flipped;  // glyph stored rotated in the texture
    }

    /// <summary>A font with fixed made-up metrics: every character has a glyph, 20 units tall,
    /// hanging below the caret line. Advance: 5 for narrow characters (space, i, l ...), 14 for
    /// m/w, 20 for CJK and other wide scripts (U+2E80 and up), 10 otherwise.</summary>
    public sealed class Font : Object
    {
        public delegate void FontTextureRebuildCallback();

        public FontTextureRebuildCallback textureRebuildCallback { get; set; }

        public Font(string name) { this.name = name; }

        internal static float Advance(char ch)
        {
            if (ch >= 0x2E80) return 20f;
            switch (ch)
            {
                case ' ': case 'i': case 'l': case 'I': case 'j': case '.': case ',': case '\'':
                case '!': case ':': case ';': case '|':
                    return 5f;
                case 'm': case 'w': case 'M': case 'W':
                    return 14f;
                default:
                    return 10f;
            }
        }

        public bool GetCharacterInfo(char ch, out CharacterInfo info)
        {
            float w = Advance(ch);
            info = new CharacterInfo();
            info.index = ch;
            info.width = w;
            info.vert = new Rect(0f, 0f, w, -20f); // xMin 0, xMax w, yMin 0, yMax -20
            // a cell of a 16x16 grid picked by the low byte of the code
            int cell = ch & 0xFF;
            info.uv = new Rect((cell % 16) / 16f, (15 - cell / 16) / 16f, 1f / 16f, 1f / 16f);
            info.flipped = false;
            return true;
        }

        /// <summary>Every glyph is always available, so this does nothing.</summary>
        public void RequestCharactersInTexture(string characters) { }
    }
}
