/*
 * Defines a voice's identity and a generic, disposable voice control.
 */
using System;
using System.Globalization;
using Cydevex.Audio;
using System.Media;
using System.ComponentModel;
using Cydevex.Voices;

namespace Cydevex.Voices
{
    public interface IVoice
    {
        /// <summary>
        /// Speech 言語
        /// </summary>
        CultureInfo Culture { get; }
        /// <summary>
        /// UI,Saveで使用されます
        /// </summary>
        string DisplayName { get; }
        /// <summary>
        /// 各機能で定義されたIDNAMEを設定してください。ここではこのエンジンで一意であることのみを保証します。
        /// </summary>
        string IDName { get; }
    }
  
 
   
    /// <summary>
    /// The control synthesizes text into SynthesizedData, either with its own Setting or with
    /// tagged text and an explicit setting, and exposes its voices and a test player; the
    /// constraints tie each control to one setting type and one voice type.
    /// </summary>
    public interface IVoiceControl<TSetting,TVoice  > :IDisposable
        where  TSetting : IVoiceSetting
        where TVoice :IVoice
    {
        SynthesizedData Synth(string text);
        SynthesizedData Synth(string taggedText,TSetting setting);
        TSetting Setting { get; }
        VoiceCollection<TVoice> Voices { get; }
        TestPlayer TestPlayer { get; }
    }


}
