/*
 * Numeric constants and marshalled structs shared with the native engine through the delegates in
 * DefaultDelegates.cs. The enums cross as integers, so each member's number, not its name, is what
 * the engine sees; renumbering or inserting a member changes what is sent. Several enums rely on
 * automatic numbering from an explicit first value.
 */
using System;
using System.Runtime.InteropServices;

namespace Cydevex.Voices.FineSpeech.Wrapper
{
    public enum PcmType
    {
        ATTS_D_PCM_TYEP_16LINEAR = 1,
        ATTS_D_PCM_TYPE_08MULAW = 2
    }

    /// <summary>
    /// Auto-numbered from 1: NUMERIC 1 through OUTCHAR_WIDTH 5; each kind has a value enum with a
    /// matching name below.
    /// </summary>
    public enum LangPrameterKind
    {
        ATTS_D_MODE_NUMERIC = 1,
        ATTS_D_MODE_SIGN,
        ATTS_D_MODE_PARSE,
        ATTS_D_MODE_TEXTCOMMAND,
        ATTS_D_MODE_OUTCHAR_WIDTH,
    }

    /// <summary>
    /// AUTO 1, KETA 2, BOU 3.
    /// </summary>
    public enum LangPrameterNumeric
    {
        ATTS_D_MODE_NUM_AUTO = 1,
        ATTS_D_MODE_NUM_KETA,
        ATTS_D_MODE_NUM_BOU
    }

    public enum LangPrameterSign
    {
        ATTS_D_MODE_SIGN_OFF = 1,
        ATTS_D_MODE_SIGN_ON
    }

    /// <summary>
    /// Values are single bits that combine with OR; AUTO is 0, no bits set, and ALL is 255, the sum
    /// 1 + 2 + 4 + 8 + 16 + 32 + 64 + 128 of all eight flags.
    /// </summary>
    [Flags]
    public enum LangPrameterParse
    {
        ATTS_D_SPL_AUTO = 0,
        ATTS_D_SPL_KUTEN = 1,
        ATTS_D_SPL_TOUTEN = 2,
        ATTS_D_SPL_COMMA = 4,
        ATTS_D_SPL_PIRIOD = 8,
        ATTS_D_SPL_EXCLAMATION = 16,
        ATTS_D_SPL_QUESTION = 32,
        ATTS_D_SPL_RETURN = 64,
        ATTS_D_SPL_KEISEN = 128,
        ATTS_D_SPL_ALL = 255,
    }

    /// <summary>
    /// Starts at 0, unlike the other language value enums, which start at 1.
    /// </summary>
    public enum LangPrameterTextCommand
    {
        ATTS_D_MODE_TEXTCMD_OFF = 0,
        ATTS_D_MODE_TEXTCMD_ON
    }

    public enum LangPrameterOutCharWidth
    {
        ATTS_D_MODE_OUTCHAR_WIDTH_HALF = 1,
        ATTS_D_MODE_OUTCHAR_WIDTH_FULL
    }

    /// <summary>
    /// Auto-numbered from SPEED 1 to SPEED_RATE 8, with EMPHASIS 6 and WAVEMAKERATIO 7 in between.
    /// </summary>
    public enum WavePrameterKind
    {
        ATTS_D_PARAM_SPEED = 1,
        ATTS_D_PARAM_PITCH,
        ATTS_D_PARAM_VOLUME,
        ATTS_D_PARAM_INTONATION,
        ATTS_D_PARAM_TONE,
        ATTS_D_PARAM_EMPHASIS,
        ATTS_D_PARAM_WAVEMAKERATIO,
        ATTS_D_PARAM_SPEED_RATE,
    }

    /// <summary>
    /// Backed by uint rather than int.
    /// </summary>
    public enum Boundary : uint
    {
        AFS3_BOUNDARY_SENTENCE = 1,
        AFS3_BOUNDARY_WORD = 2,
    }

    /// <summary>
    /// 0 is success and 1 is continue; every other value is negative. The numbering has gaps (no
    /// -15, nothing from -18 to -49 or from -69 to -79), and the LICENSE group runs from -80 to
    /// -98, so values must be kept exactly as listed.
    /// </summary>
    public enum FSResult
    {
        ATTS_RESULT_SUCCEED = 0,
        ATTS_RESULT_CONTINUE = 1,
        ATTS_RESULT_ERR_INVALIDHANDLE = -1,
        ATTS_RESULT_ERR_INVALIDPARAM = -2,
        ATTS_RESULT_ERR_SEQUENCE = -3,
        ATTS_RESULT_ERR_NOMEM = -4,
        ATTS_RESULT_ERR_LNG_DIC = -5,
        ATTS_RESULT_ERR_USER_DIC = -6,
        ATTS_RESULT_ERR_WAVE_DIC = -7,
        ATTS_RESULT_ERR_EXP_DIC = -8,
        ATTS_RESULT_ERR_DIC_MAX = -9,
        ATTS_RESULT_ERR_SYSTEM = -10,
        ATTS_RESULT_ERR_UNKNOWN = -11,
        ATTS_RESULT_ERR_OPENFILE = -12,
        ATTS_RESULT_ERR_INVALMODE = -13,
        ATTS_RESULT_ERR_ILLIEGAL = -14,
        ATTS_RESULT_ERR_NOTSUPPORTED = -16,
        ATTS_RESULT_ERR_EXCEPTION = -17,
        ATTS_RESULT_ERR_INVALUSERDIC = -50,
        ATTS_RESULT_ERR_LARGEDIC = -51,
        ATTS_RESULT_ERR_WRITESTRLEN = -52,
        ATTS_RESULT_ERR_READSTRLEN = -53,
        ATTS_RESULT_ERR_READSTRFORM = -54,
        ATTS_RESULT_ERR_MISSMUCH = -55,
        ATTS_RESULT_ERR_KIND = -56,
        ATTS_RESULT_ERR_ACCENTTOP = -57,
        ATTS_RESULT_ERR_ACCENTMULTI = -58,
        ATTS_RESULT_ERR_NOTKANA = -59,
        ATTS_RESULT_ERR_CONSONANTTOP = -60,
        ATTS_RESULT_ERR_MACRONTOP = -61,
        ATTS_RESULT_ERR_CONSONANTMACRON = -62,
        ATTS_RESULT_ERR_WRITEFILE = -63,
        ATTS_RESULT_ERR_NOTFOUND = -64,
        ATTS_RESULT_ERR_ALREADYREG = -65,
        ATTS_RESULT_ERR_ANALYZING = -66,
        ATTS_RESULT_ERR_CHGINGUSR = -67,
        ATTS_RESULT_ERR_INVALPHONETIC = -68,
        ATTS_RESULT_LICENSE_APPNAME = -80,
        ATTS_RESULT_LICENSE_MACADDR = -81,
        ATTS_RESULT_LICENSE_HOSTNAME = -82,
        ATTS_RESULT_LICENSE_TRIALTERM = -83,
        ATTS_RESULT_LICENSE_FILEOPEN = -84,
        ATTS_RESULT_LICENSE_INSNUM = -85,
        ATTS_RESULT_LICENSE_MNGVER = -86,
        ATTS_RESULT_LICENSE_FILENAME = -87,
        ATTS_RESULT_LICENSE_MEMALOOC = -88,
        ATTS_RESULT_LICENSE_CHECKSUM = -89,
        ATTS_RESULT_LICENSE_GETMACADDER = -90,
        ATTS_RESULT_LICENSE_GETHOSTNAME = -91,
        ATTS_RESULT_LICENSE_CONVERT = -92,
        ATTS_RESULT_LICENSE_SHASIZE = -93,
        ATTS_RESULT_LICENSE_GETRSAKEY = -94,
        ATTS_RESULT_LICENSE_RSAENC = -95,
        ATTS_RESULT_LICENSE_RSADEC = -96,
        ATTS_RESULT_LICENSE_GETCHECKSUM = -97,
        ATTS_RESULT_LICENSE_ILLIEGAL = -98,
    }

    /// <summary>
    /// Auto-numbered from LNG 1 to PROS 5.
    /// </summary>
    public enum DictionaryKind
    {
        ATTS_D_DIC_KIND_LNG = 1,

        ATTS_D_DIC_KIND_USER,

        ATTS_D_DIC_KIND_WAVE,

        ATTS_D_DIC_KIND_EXP,

        ATTS_D_DIC_KIND_PROS,
    }

    /// <summary>
    /// Pack = 1 with two 4-byte ints gives an 8-byte block with no padding.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TATTSWaveDictionaryParameter
    {
        [MarshalAs(UnmanagedType.I4)]
        public int voiceType;
        [MarshalAs(UnmanagedType.I4)]
        public int sampleFreq;
    }

    /// <summary>
    /// FIND_ALL is 0; the parts of speech follow as 1 through 16, ending with KIGOU.
    /// </summary>
    public enum UserDicWordKind : uint
    {
        ATTS_D_POS_FIND_ALL = 0,
        ATTS_D_POS_MEI_SI,
        ATTS_D_POS_SEI,
        ATTS_D_POS_MEI,
        ATTS_D_POS_KOYU_MEISI,
        ATTS_D_POS_CHIMEI,
        ATTS_D_POS_SAHEN_MEISI,
        ATTS_D_POS_FUKU_SI,
        ATTS_D_POS_RENTAI_SI,
        ATTS_D_POS_SETUZOKU_SI,
        ATTS_D_POS_KANDOU_SI,
        ATTS_D_POS_GODAN_DOUSI,
        ATTS_D_POS_ICHIDAN_DOUSI,
        ATTS_D_POS_SAHEN_DOUSI,
        ATTS_D_POS_KEIYOU_SI,
        ATTS_D_POS_KEIYOU_DOUSI,
        ATTS_D_POS_KIGOU,
    }

    /// <summary>
    /// One user dictionary word, passed to ATTS_registWordA and ATTS_findWordA and returned in
    /// arrays by ATTS_findWordA: fixed ANSI buffers, then the part of speech. The buffer sizes
    /// bound the lengths WordValidator and ReadingValidator accept.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct TATTSUserWord
    {
        /// <summary>
        /// Marshalled as an inline 128-byte ANSI buffer; the marshaler writes a terminating null
        /// into it, so at most 127 bytes of text fit and longer strings are cut short.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string word;
        /// <summary>
        /// Inline 256-byte ANSI buffer, holding at most 255 bytes of text plus the null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string reading;
        /// <summary>
        /// A 4-byte uint after the buffers: 128 + 256 bytes end at offset 384, already 4-aligned,
        /// so the struct is 388 bytes.
        /// </summary>
        public UserDicWordKind kind;
    }

    /// <summary>
    /// Auto-numbered from TEXT 1 to EXP 5.
    /// </summary>
    public enum InputKind
    {
        ATTS_D_INPUT_KIND_TEXT = 1,
        ATTS_D_INPUT_KIND_PHONETIC,
        ATTS_D_INPUT_KIND_DP,
        ATTS_D_INPUT_KIND_MML,
        ATTS_D_INPUT_KIND_EXP,
    }

    /// <summary>
    /// FILE 1, MEMORY 2.
    /// </summary>
    public enum UserDictonaryKind
    {
        ATTS_D_USERDIC_KIND_FILE = 1,
        ATTS_D_USERDIC_KIND_MEMORY,
    }

    /// <summary>
    /// Auto-numbered from A at 0 up to UNKNOWN at 55. Names differing only in case, such as I (1)
    /// and i (5), are distinct members because C# is case-sensitive; inserting a member shifts
    /// every later value.
    /// </summary>
    public enum Phone
    {
        ATTS_D_PHONE_A =0,
        ATTS_D_PHONE_I,
        ATTS_D_PHONE_U,
        ATTS_D_PHONE_E,
        ATTS_D_PHONE_O,
        ATTS_D_PHONE_i,
        ATTS_D_PHONE_u,
        ATTS_D_PHONE_r,
        ATTS_D_PHONE_rY,
        ATTS_D_PHONE_w,
        ATTS_D_PHONE_y,
        ATTS_D_PHONE_n,
        ATTS_D_PHONE_nY,
        ATTS_D_PHONE_m,
        ATTS_D_PHONE_mY,
        ATTS_D_PHONE_x,
        ATTS_D_PHONE_xY,
        ATTS_D_PHONE_z,
        ATTS_D_PHONE_j,
        ATTS_D_PHONE_b,
        ATTS_D_PHONE_bY,
        ATTS_D_PHONE_d,
        ATTS_D_PHONE_dY,
        ATTS_D_PHONE_g,
        ATTS_D_PHONE_gY,
        ATTS_D_PHONE_f,
        ATTS_D_PHONE_fY,
        ATTS_D_PHONE_kY,
        ATTS_D_PHONE_t,
        ATTS_D_PHONE_pY,
        ATTS_D_PHONE_h,
        ATTS_D_PHONE_s,
        ATTS_D_PHONE_sH,
        ATTS_D_PHONE_cH,
        ATTS_D_PHONE_tS,
        ATTS_D_PHONE_k,
        ATTS_D_PHONE_p,
        ATTS_D_PHONE_N,
        ATTS_D_PHONE_q,
        ATTS_D_PHONE_CON,
        ATTS_D_PHONE_Q,
        ATTS_D_PHONE_AT0,
        ATTS_D_PHONE_AT1,
        ATTS_D_PHONE_WT0,
        ATTS_D_PHONE_WT1,
        ATTS_D_PHONE_ST0,
        ATTS_D_PHONE_ST1,
        ATTS_D_PHONE_PH0,
        ATTS_D_PHONE_PH1,
        ATTS_D_PHONE_BP0,
        ATTS_D_PHONE_BP1,
        ATTS_D_PHONE_BP2,
        ATTS_D_PHONE_BP3,
        ATTS_D_PHONE_TK,
        ATTS_D_PHONE_QQ,
        ATTS_D_PHONE_UNKNOWN,
    }


}
