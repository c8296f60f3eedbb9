/*
 * Voice setting for the speech engine: language parameters typed by the enums in Define.cs, a kind
 * string, and integer wave parameters.
 */
using System;
using Cydevex.Voices.FineSpeech.Wrapper;

namespace Cydevex.Voices.FineSpeech
{
    public interface IFSSetting : IVoiceSetting
    {
        string FSKind { get; set; }
        LangPrameterNumeric FSLangNumelic { get; set; }
        LangPrameterSign FSLangSign { get; set; }
        LangPrameterParse FSLangParse { get; set; }
        LangPrameterTextCommand FSLangTextCommand { get; set; }
        LangPrameterOutCharWidth FSLangCharWidth { get; set; }
        int FSSpeed { get; set; }
        int FSPitch { get; set; }
        int FSVolume { get; set; }
        int FSIntonation { get; set; }
        int FSTone { get; set; }
        /// <summary>
        /// Kept in the contract but marked Obsolete, so implementers still have to provide them.
        /// </summary>
        [Obsolete] int FSEmphasis { get; set; }
        [Obsolete] int FSWaveMakeRatio { get; set; }
        int FSSpeedRate { get; set; }
    }
}
