namespace Cydevex.Voices.FineSpeech.Wrapper
{
    /// <summary>
    /// Language parameters of a new setting: the modes ApplySetting forces, and signs not read.
    /// </summary>
    public static class DefaultParams
    {
        public const LangPrameterNumeric LangNumelic = LangPrameterNumeric.ATTS_D_MODE_NUM_AUTO;
        public const LangPrameterSign LangSign = LangPrameterSign.ATTS_D_MODE_SIGN_OFF;
        public const LangPrameterTextCommand LangTextCommand = LangPrameterTextCommand.ATTS_D_MODE_TEXTCMD_ON;
        public const LangPrameterOutCharWidth LangCharWiwdth = LangPrameterOutCharWidth.ATTS_D_MODE_OUTCHAR_WIDTH_HALF;
    }
}
