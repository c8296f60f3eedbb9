/*
 * Builds the FineSpeech voice engine from init info and turns tagged text into one wave buffer.
 * The constructor loads the engine library, creates the voice list and registers it with the tag
 * kinds. It then gives each voice a wrapper in a shared collection and builds the dictionary and
 * the text splitter on top of them. Each Synth call first pushes a setting to every wrapper. The
 * splitter then cuts the text into voice and text pieces, each piece is synthesized by its voice's
 * wrapper, and the raw bytes are joined in order. Disposal releases the wrappers first and then
 * the library.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Cydevex.Voices.FineSpeech.Wrapper;
using Cydevex.Voices.FineSpeech.UserDictionary;
using Cydevex.JukeDoX.Voices.Mute;
using Cydevex.Voices.Dictionary;
using Cydevex.Voices.Tags;
using System.IO;

namespace Cydevex.Voices.FineSpeech
{
    public class FineSpeechVoiceControl : IVoiceControl<IFSSetting, FineSpeechVoice>, IDisposable
    {
        private readonly AFS3AT3 dll;
        private readonly IFSInitInfo init;
        private readonly VoiceTags tags;
        private readonly FineSpeechInstanceCollection instances;

        private readonly FineSpeechSplitter splitter;

        public FineSpeechVoiceControl(IFSInitInfo init, IFSSetting set, MuteDictionary mute, VoiceTags tags, TestPlayer tp)
        {
            Setting = set;
            this.init = init;
            this.tags = tags;

            dll = new AFS3AT3(init.FSDllPath);
            Voices = new FSVoiceFactory(init).Create();

            // tags.Kind is initialised with the voice list before the splitter below receives that
            // same Kind.
            tags.Kind.Init(Voices);

            instances = new FineSpeechInstanceCollection(init);
            foreach (var item in Voices) 
            {
                // Add throws ArgumentException if two voices from the factory count as the same
                // key.
                instances.Add(new FineSpeechWrapper(dll, item));
            }
            Dictionary = new FineSpeechDictionary(instances);
            this.splitter = new FineSpeechSplitter(Voices, mute, this.tags.Kind, this.tags.SVChange);
            TestPlayer = tp;
            // Reads the wave parameters through the first wrapper; if there are no voices, the
            // collection is empty and this throws.
            CheckSetting();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The wrappers, which were built from dll, are disposed before dll itself.
                    instances?.Dispose();
                    dll?.Dispose();
                }
                disposedValue = true;
            }
        }

        ~FineSpeechVoiceControl()
        {
            Dispose(false);
        }

        #region Property Zone
        private bool disposedValue;

        #region IVoiceControl<IFSSetting,FineSpeechVoice> Member

        public IFSSetting Setting { get; private set; }

        public VoiceCollection<FineSpeechVoice> Voices { get; private set; }

        public FineSpeechDictionary Dictionary
        {
            get;
            private set;
        }

        public TestPlayer TestPlayer
        {
            get;
            private set;
        }
        #endregion
        #endregion

        #region --- design public ---
        #region private void ApplySetting(IFSSetting set)

        /// <summary>
        /// Numeric mode, parse mode, text commands and half-width output are always set to fixed
        /// values. Sign mode and the wave parameters come from set, and speed rate is always
        /// written as 0. Every call goes to all wrappers.
        /// </summary>
        private void ApplySetting(IFSSetting set)
        {
            instances.SetNumericLangParameter(LangPrameterNumeric.ATTS_D_MODE_NUM_AUTO);
            instances.SetSignLangParameter(set.FSLangSign);
            instances.SetParseLangParameter(LangPrameterParse.ATTS_D_SPL_AUTO);
            instances.SetTextCommandLangParameter(LangPrameterTextCommand.ATTS_D_MODE_TEXTCMD_ON);
            instances.SetCharWidthLangParameter(LangPrameterOutCharWidth.ATTS_D_MODE_OUTCHAR_WIDTH_HALF);

            instances.SetSpeedWavePrameter(set.FSSpeed);
            instances.SetPitchWavePrameter(set.FSPitch);
            instances.SetVolumeWavePrameter(set.FSVolume);
            instances.SetIntonationWavePrameter(set.FSIntonation);
            instances.SetToneWavePrameter(set.FSTone);
            instances.SetSpeedRateWavePrameter(0);
        }
        #endregion

        #region public void CheckSetting()

        /// <summary>
        /// Reads the six wave parameters from the first wrapper and discards the values.
        /// </summary>
        public void CheckSetting()
        {
            instances.GetSpeedWavePrameter();
            instances.GetPitchWavePrameter();
            instances.GetVolumeWavePrameter();
            instances.GetIntonationWavePrameter();
            instances.GetToneWavePrameter();
            instances.GetSpeedRateWavePrameter();
        }
        #endregion

        #region public SynthesizedData Synth(string taggedText)

        public SynthesizedData Synth(string taggedText)
        {
            // The setting is applied again on every call, because the overload below or
            // SynthReading may have left other values in the wrappers.
            ApplySetting(Setting);
            using (var ms = new MemoryStream())
            {
                // The voice named by Setting.FSKind is passed to the splitter along with the text.
                // Each piece's bytes are appended in order, so two pieces that return 100 and 60
                // bytes give a 160-byte WaveBuffer.
                foreach (var item in splitter.Split(taggedText, GetVoice(Setting.FSKind)))
                {
                    var r = instances.SynthText(item.Voice, item.Text);
                    ms.Write(r, 0, r.Length);
                }

                return new SynthesizedData()
                {
                    OriginalString = taggedText,
                    WaveBuffer = ms.ToArray()
                };
            }
        }

        #endregion

        #region public SynthesizedData Synth(string taggedText, IFSSetting setting)

        /// <summary>
        /// Works like Synth(taggedText) but with a setting given by the caller, which stays applied
        /// in the wrappers after the call; the Setting property itself is not changed.
        /// </summary>
        public SynthesizedData Synth(string taggedText, IFSSetting setting)
        {
            ApplySetting(setting);
            using (var ms = new MemoryStream())
            {
                foreach (var item in splitter.Split(taggedText, GetVoice(setting.FSKind)))
                {
                    var r = instances.SynthText(item.Voice, item.Text);
                    ms.Write(r, 0, r.Length);
                }
                return new SynthesizedData()
                {
                    OriginalString = taggedText,
                    WaveBuffer = ms.ToArray(),
                };
            }
        }

        #endregion

        #region public SynthesizedData SynthReading(string reading)

        /// <summary>
        /// Wraps the reading in the ＜発音：：…＞ tag string and synthesizes it as one piece with the
        /// Setting voice, without using the splitter. Sign mode is switched off in every wrapper
        /// and stays off until the next ApplySetting; all other parameters keep whatever was last
        /// applied.
        /// </summary>
        public SynthesizedData SynthReading(string reading)
        {
            var t = "＜発音：：" + reading + "＞";
            instances.SetSignLangParameter(LangPrameterSign.ATTS_D_MODE_SIGN_OFF);

            var r = instances.SynthText(GetVoice(Setting.FSKind), t);
            return new SynthesizedData()
            {
                OriginalString = reading,
                WaveBuffer = r,
            };
        }
        #endregion

        private FineSpeechVoice GetVoice(string fSKind)
        {
            return Voices[fSKind];
        }
        #endregion


    }
}
