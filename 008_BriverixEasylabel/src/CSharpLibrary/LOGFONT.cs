/*
 * Defines enums that name GDI font attribute values, and ManagedLOGFONT, a class whose sequential
 * layout lets the marshaler copy it field by field into a native font description and back. Most
 * of the enums are backed by byte, so each occupies one byte in the marshaled structure, matching
 * the one-byte native fields it stands for. ToString only dumps every field for diagnostics.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

// Fields offsets are like in a native C or C++ structure.

namespace Briverix.Easylabel.CSharpLibrary
{
    /// <summary>
    /// The low four bits, selected by CLIP_MASK, hold one precision value (0 to 2 here). The
    /// remaining members are single bits above that nibble and are ORed on, e.g. CLIP_STROKE_PRECIS
    /// | CLIP_LH_ANGLES = 0x12.
    /// </summary>
    public enum FontClipPrecision : byte
    {
        CLIP_DEFAULT_PRECIS = 0,
        CLIP_CHARACTER_PRECIS = 1,
        CLIP_STROKE_PRECIS = 2,
        CLIP_MASK = 0xf,
        CLIP_LH_ANGLES = (1 << 4),
        CLIP_TT_ALWAYS = (2 << 4),
        CLIP_DFA_DISABLE = (4 << 4),
        CLIP_EMBEDDED = (8 << 4)
    }

    public enum FontPrecision : byte
    {
        OUT_DEFAULT_PRECIS = 0,
        OUT_STRING_PRECIS = 1,
        OUT_CHARACTER_PRECIS = 2,
        OUT_STROKE_PRECIS = 3,
        OUT_TT_PRECIS = 4,
        OUT_DEVICE_PRECIS = 5,
        OUT_RASTER_PRECIS = 6,
        OUT_TT_ONLY_PRECIS = 7,
        OUT_OUTLINE_PRECIS = 8,
        OUT_SCREEN_OUTLINE_PRECIS = 9,
        OUT_PS_ONLY_PRECIS = 10
    }

    /// <summary>
    /// Several names share a value, e.g. FW_NORMAL and FW_REGULAR are both 400, so formatting a
    /// weight (as ToString does) may print either name. A weight with no name, such as 450, prints
    /// as the number.
    /// </summary>
    public enum FontWeight : int
    {
        FW_DONTCARE = 0,
        FW_THIN = 100,
        FW_EXTRALIGHT = 200,
        FW_ULTRALIGHT = 200,
        FW_LIGHT = 300,
        FW_NORMAL = 400,
        FW_REGULAR = 400,
        FW_MEDIUM = 500,
        FW_SEMIBOLD = 600,
        FW_DEMIBOLD = 600,
        FW_BOLD = 700,
        FW_EXTRABOLD = 800,
        FW_ULTRABOLD = 800,
        FW_HEAVY = 900,
        FW_BLACK = 900
    }

    public enum FontQuality : byte
    {
        DEFAULT_QUALITY = 0,
        DRAFT_QUALITY = 1,
        PROOF_QUALITY = 2,
        NONANTIALIASED_QUALITY = 3,
        ANTIALIASED_QUALITY = 4,
        CLEARTYPE_QUALITY = 5,
        CLEARTYPE_NATURAL_QUALITY = 6
    }

    public enum FontCharSet : byte
    {
        ANSI_CHARSET = 0,
        DEFAULT_CHARSET = 1,
        SYMBOL_CHARSET = 2,
        SHIFTJIS_CHARSET = 128,
        HANGEUL_CHARSET = 129,
        HANGUL_CHARSET = 129,
        GB2312_CHARSET = 134,
        CHINESEBIG5_CHARSET = 136,
        GREEK_CHARSET = 161,
        TURKISH_CHARSET = 162,
        HEBREW_CHARSET = 177,
        ARABIC_CHARSET = 178,
        BALTIC_CHARSET = 186,
        RUSSIAN_CHARSET = 204,
        THAI_CHARSET = 222,
        EASTEUROPE_CHARSET = 238,
        OEM_CHARSET = 255
    }


    /// <summary>
    /// Pitch sits in the low bits and family in the high nibble, with one of each ORed into the
    /// byte, e.g. VARIABLE_PITCH | FF_SWISS = 0x22. Family members are counts shifted left by four,
    /// not single bits, so FF_MODERN (0x30) equals FF_ROMAN | FF_SWISS. A family has to be compared
    /// after masking the high nibble, not tested bit by bit.
    /// </summary>
    [Flags]
    public enum FontPitchAndFamily : byte
    {
        /// <summary>
        /// This was introduced to make some of the other enum values nicer.
        /// </summary>
        DEFAULT_PITCH = 0,

        FIXED_PITCH = 1,
        VARIABLE_PITCH = 2,

        FF_DONTCARE = 0,
        FF_ROMAN = (1 << 4),
        FF_SWISS = (2 << 4),
        FF_MODERN = (3 << 4),
        FF_SCRIPT = (4 << 4),
        FF_DECORATIVE = (5 << 4)
    }

    /// <summary>
    /// Because this is a class, an instance goes to a native call by reference, as a pointer to
    /// these fields in declared order. CharSet.Auto chooses the character width of lfFaceName at
    /// run time, and that width also decides the structure's total size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    public class ManagedLOGFONT
    {
        public int lfHeight;
        public int lfWidth;
        public int lfEscapement;
        public int lfOrientation;
        /// <summary>
        /// FontWeight is int-backed, so this field keeps the four-byte width of the native weight
        /// field.
        /// </summary>
        public FontWeight lfWeight;

        /// <summary>
        /// U1 marshals each bool as a single byte. Without it, the default four-byte BOOL
        /// marshaling would shift the offset of every later field.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public bool lfItalic;

        [MarshalAs(UnmanagedType.U1)]
        public bool lfUnderline;

        [MarshalAs(UnmanagedType.U1)]
        public bool lfStrikeOut;

        public FontCharSet lfCharSet;
        public FontPrecision lfOutPrecision;
        public FontClipPrecision lfClipPrecision;
        public FontQuality lfQuality;
        public FontPitchAndFamily lfPitchAndFamily;

        /// <summary>
        /// ByValTStr embeds a fixed 32-character buffer inside the structure rather than a pointer.
        /// The name and its terminating null must both fit, so at most 31 characters survive
        /// marshaling.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string lfFaceName;

        /// <summary>
        /// Writes one field per line with '\n' endings. Enum fields print by name, so a combined
        /// FontPitchAndFamily such as 0x22 appears as its flag names separated by commas.
        /// </summary>
        override public string ToString()
        {
            System.Text.StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.Append("LOGFONT\n");
            stringBuilder.AppendFormat("   lfHeight: {0}\n", lfHeight);
            stringBuilder.AppendFormat("   lfWidth: {0}\n", lfWidth);
            stringBuilder.AppendFormat("   lfEscapement: {0}\n", lfEscapement);
            stringBuilder.AppendFormat("   lfOrientation: {0}\n", lfOrientation);
            stringBuilder.AppendFormat("   lfWeight: {0}\n", lfWeight);
            stringBuilder.AppendFormat("   lfItalic: {0}\n", lfItalic);
            stringBuilder.AppendFormat("   lfUnderline: {0}\n", lfUnderline);
            stringBuilder.AppendFormat("   lfStrikeOut: {0}\n", lfStrikeOut);
            stringBuilder.AppendFormat("   lfCharSet: {0}\n", lfCharSet);
            stringBuilder.AppendFormat("   lfOutPrecision: {0}\n", lfOutPrecision);
            stringBuilder.AppendFormat("   lfClipPrecision: {0}\n", lfClipPrecision);
            stringBuilder.AppendFormat("   lfQuality: {0}\n", lfQuality);
            stringBuilder.AppendFormat("   lfPitchAndFamily: {0}\n", lfPitchAndFamily);
            stringBuilder.AppendFormat("   lfFaceName: {0}\n", lfFaceName);

            return stringBuilder.ToString();
        }
    }
}
