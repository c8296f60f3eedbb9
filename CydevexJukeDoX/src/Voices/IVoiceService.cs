/*
 * Central speech facade. It exposes the current VoiceSetting, the mute dictionary, a text
 * splitter, voice tags and the two engine controls. It also synthesizes text into SynthesizedData,
 * parses tagged text into a VoiceSetting, and looks up a dictionary by context.
 */
using System.Collections.Generic;
using Cydevex.Voices;
using Cydevex.Voices.FineSpeech;
using Cydevex.Voices.MS;
using Cydevex.JukeDoX.Voices.Mute;
using Cydevex.Voices.Dictionary;
using Cydevex.Voices.Tags;

namespace Cydevex.JukeDoX.Voices
{
    public interface IVoiceService
    {
        VoiceSetting Setting { get; }

        MuteDictionary Mute { get; }

        ITextSplitter Splitter { get; }

        FineSpeechVoiceControl FineSpeech { get; }

        MSVoiceControl SAPI { get; }

        SynthesizedData Synth(string texttoread);

        /// <summary>
        /// The setting is passed by ref, so an implementation can write an updated setting back
        /// into the caller's variable.
        /// </summary>
        SynthesizedData Synth(string texttoread, ref VoiceSetting setting);

        VoiceSetting ParseSetting(string taggedtext, VoiceSetting currentSetting);

        VoiceTags Tags { get; }

        IVoiceDictionary GetDictionary(string context);

        IEnumerable<VoiceLanguage> GetSupportedLanguages();
    }

    public enum VoiceEngine
    {
        FineSpeech = 0x0000,
        SAPI = 0x10000
    }
}
