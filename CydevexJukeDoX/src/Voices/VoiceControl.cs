/*
 * Turns one chunk of tagged text into audio by picking an engine for it. Blank text gives an empty
 * buffer, a pause chunk gives silence from the null engine, and other text goes to the FineSpeech
 * or Microsoft engine. After synthesis, the chunk's tags are parsed into a new setting, which is
 * handed back by ref so the next chunk starts from it. The constructor gives both speech engines
 * the same mute dictionary, tags and test player. It also sets up the Japanese language on the
 * voice-change tag before building the engines, splitter, selector and parser.
 */
using Cydevex.JukeDoX.Voices.Mute;
using Cydevex.Voices;
using Cydevex.Voices.FineSpeech;
using Cydevex.Voices.MS;
using Cydevex.Voices.SAPI.UserDictionary;
using Cydevex.Voices.Tags;
using Cydevex.Voices.Null;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Cydevex.Voices.Dictionary;
using Cydevex.JukeDoX3Personal.Voice.Utility;

namespace Cydevex.JukeDoX.Voices
{
  public class VoiceControl : IVoiceService, IDisposable
  {
    /// <summary>
    /// The language code is passed to the voice-change tag setup, the engine selector and the tag
    /// parser.
    /// </summary>
    public static readonly string stdJpnLang = "JPN";

    readonly VoiceControlInitInfo init;
    readonly TagParser tagParser;
    readonly EngineSelector selector;

    public VoiceControl(
      VoiceControlInitInfo init,
      VoiceSetting setting
    )
    {


      this.init = init;

      this.Setting = setting;

      // The reader and the writer both use the same mute path.
      this.Mute = new MuteDictionary(
        new MuteDictionaryReader(init.MutePath),
        new MuteDictionaryWriter(init.MutePath));

      this.TestPlayer = new TestPlayer();

      this.Tags = new VoiceTags();


      Tags.SVChange.InitJapanese(stdJpnLang);

      this.FineSpeech = new FineSpeechVoiceControl(
        init,
        Setting,
        this.Mute,
        Tags,
        TestPlayer);

      this.SAPI = new MSVoiceControl(
        init,
        Setting,
        this.Mute,
        Tags,
        TestPlayer);

      this.Null = new NullVoiceControl();

      this.Splitter = new TextSplitter(Tags.SVChange, Tags.SPause);

      this.selector = new EngineSelector(stdJpnLang, Tags.SVChange, Tags.SPause);

      this.tagParser = new TagParser(stdJpnLang, Tags);
    }


    public VoiceSetting Setting { get; }


    public MuteDictionary Mute { get; }


    public ITextSplitter Splitter { get; }
    public VoiceTags Tags { get; }

    public TestPlayer TestPlayer { get; }
    public FineSpeechVoiceControl FineSpeech { get; }
    public MSVoiceControl SAPI { get; }
    public NullVoiceControl Null { get; }


    /// <summary>
    /// Runs on the CloneEx result, so the tag-updated setting ends up in a local variable and the
    /// Setting property keeps its value.
    /// </summary>
    public SynthesizedData Synth(string texttoread)
    {
      VoiceSetting currentSetting = this.Setting.CloneEx();

      return Synth(texttoread, ref currentSetting);
    }

    /// <summary>
    /// When chunks are passed in order with the same variable, each chunk's tags carry forward to
    /// the next one.
    /// </summary>
    public SynthesizedData Synth(string texttoread, ref VoiceSetting currentSetting)
    {
      var sdata = new SynthesizedData();
      sdata.OriginalString = texttoread;
      sdata.WaveBuffer = new byte[0];


      return SynthText(texttoread, ref currentSetting);
    }

    SynthesizedData SynthText(
      string text,
      ref VoiceSetting currentSetting)
    {
      // Returns before engine selection, so currentSetting stays as it was.
      if (string.IsNullOrWhiteSpace(text))
      {
        return new SynthesizedData
        {
          OriginalString = text,
          WaveBuffer = new byte[0]
        };
      }

      // A pause chunk's value is read with int.Parse, so a value of "3" gives three seconds of
      // silence; a value that isn't a whole number throws. The setting is not updated for pause
      // chunks.
      if (selector.IsNull(text))
      {
        var match = Regex.Match(text, this.Tags.SPause.ValueRegex);
        var value = match.Groups[VoiceTags.ValueGroupName].Value;
        var seconds = int.Parse(value);

        return Null.GetNullData(TimeSpan.FromSeconds(seconds));
      }


      // The choice depends on both the text and the current setting, so tags in earlier chunks can
      // change which engine is used.
      if (selector.IsFS(text, currentSetting))
      {
        var d = FineSpeech.Synth(text, currentSetting);

        // Synthesize first, then apply the chunk's tags: the engine reads this text's own tags,
        // and the new settings carry over to the next chunk.
        currentSetting = ParseSetting(
          text,
          currentSetting);

        return d;
      }
      else
      {
        var d = SAPI.Synth(text, currentSetting);
        // The Microsoft engines' 22.05 kHz output goes through the low-pass noise filter.
        SapiNoiseFilter.Apply16(d.WaveBuffer);

        currentSetting = ParseSetting(
          text,
          currentSetting);

        return d;
      }
    }

    public VoiceSetting ParseSetting(string taggedtext, VoiceSetting currentSetting)
    {
      // Parsing works on the CloneEx result, not on the caller's object itself.
      VoiceSetting tempsetting = currentSetting.CloneEx();

      return this.tagParser.Parse(taggedtext, tempsetting);
    }




    public IVoiceDictionary GetDictionary(string context)
    {
      // Applies the context's tags to the stored Setting to find which engine and voice are in
      // effect.
      var setting = ParseSetting(context, this.Setting);

      if (setting.DefaultEngine == VoiceEngine.FineSpeech)
      {
        return this.FineSpeech.Dictionary;
      }

      // For the Microsoft engine, the dictionary is chosen by the language of the named voice; if
      // that language is unknown, the method returns null.
      var lang = this.SAPI.GetLanguage(setting.SAPIName);

      if (lang == null)
      {
        return null;
      }
      else
      {
        return this.SAPI.Dictionaries[lang];
      }
    }

    public IEnumerable<VoiceLanguage> GetSupportedLanguages()
    {
      // Lists only the Microsoft voices' languages, with duplicates removed; FineSpeech is not
      // included.
      return
        SAPI.Voices.Select(v => v.Language).Distinct();
    }




    #region IDisposable Support
    private bool disposedValue = false;

    protected virtual void Dispose(bool disposing)
    {
      // The flag makes any later call do nothing.
      if (!disposedValue)
      {
        disposedValue = true;
      }
    }

    ~VoiceControl()
    {
      Dispose(false);
    }

    public void Dispose()
    {
      Dispose(true);
      // Stops the finalizer from running again once Dispose has been called.
      GC.SuppressFinalize(this);
    }
    #endregion
  }
}
