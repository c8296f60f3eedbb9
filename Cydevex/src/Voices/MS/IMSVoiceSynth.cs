/*
 * Disposable synthesizer that lists its voices, reports language support, and turns tagged text
 * into SynthesizedData for a chosen voice and setting.
 */
using System;

namespace Cydevex.Voices.MS
{
    interface IMSVoiceSynth : IDisposable
    {
        IMSVoice[] Voices { get; }

        bool Supports(VoiceLanguage c);
        SynthesizedData Synth(string taggedText, IMSVoice voice, IMSVoiceSetting setting);
    }

    /// <summary>
    /// Two values, SAPI 0 and MSSP 1, returned by IMSVoice.EngineType.
    /// </summary>
    public enum MSVoiceType
    {
        SAPI, MSSP
    }
}
