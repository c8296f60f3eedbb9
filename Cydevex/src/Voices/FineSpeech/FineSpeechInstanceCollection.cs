/*
 * Holds one FineSpeechWrapper per FineSpeechVoice, keyed by the wrapper's Voice, and passes each
 * parameter setter on to every wrapper so that all wrappers share the same language and wave
 * settings. Getters and dictionary reads go only to the first wrapper, which works because the
 * setters keep all wrappers alike. Synthesis picks the wrapper by voice. The user dictionary lives
 * in one file named by the init info: UpdateDictionary rebuilds that file through the first
 * wrapper and then reloads it into all wrappers. Disposing the collection disposes every wrapper.
 */
using System.Collections.Generic;
using System;
using System.Collections.ObjectModel;
using Cydevex.Voices.FineSpeech.Wrapper;
using Cydevex.Voices.Dictionary;

namespace Cydevex.Voices.FineSpeech
{
    internal class FineSpeechInstanceCollection : KeyedCollection<FineSpeechVoice, FineSpeechWrapper>, IDisposable
    {
        private readonly IFSInitInfo init;
        private bool disposedValue;

        public FineSpeechInstanceCollection(IFSInitInfo init)
        {
            this.init = init;
        }

        /// <summary>
        /// Lets Add and this[voice] find wrappers by their voice; adding a second wrapper for the
        /// same voice throws ArgumentException.
        /// </summary>
        protected override FineSpeechVoice GetKeyForItem(FineSpeechWrapper item)
        {
            return item.Voice;
        }

        /// <summary>
        /// this[voice] throws KeyNotFoundException when no wrapper was added for that voice.
        /// </summary>
        public byte[] SynthText(FineSpeechVoice voice, string text)
        {
            return this[voice].SynthText(text);
        }

        /// <summary>
        /// Each setter below writes the same value to every wrapper in insertion order, so the
        /// getters can read it back from any one of them.
        /// </summary>
        public void SetNumericLangParameter(LangPrameterNumeric fSLangNumelic)
        {
            foreach (var dll in this)
                dll.SetNumericLangParameter(fSLangNumelic);
        }

        public void SetSignLangParameter(LangPrameterSign fSLangSign)
        {
            foreach (var dll in this)
                dll.SetSignLangParameter(fSLangSign);
        }

        public void SetParseLangParameter(LangPrameterParse fSLangParse)
        {
            foreach (var dll in this)
                dll.SetParseLangParameter(fSLangParse);
        }

        public void SetTextCommandLangParameter(LangPrameterTextCommand fSLangTextCommand)
        {
            foreach (var dll in this)
                dll.SetTextCommandLangParameter(fSLangTextCommand);
        }

        public void SetCharWidthLangParameter(LangPrameterOutCharWidth fSLangCharWidth)
        {
            foreach (var dll in this)
                dll.SetCharWidthLangParameter(fSLangCharWidth);
        }

        public void SetSpeedWavePrameter(double fSSpeed)
        {
            foreach (var dll in this)
                dll.SetSpeedWavePrameter(fSSpeed);
        }

        public void SetPitchWavePrameter(double fSPitch)
        {
            foreach (var dll in this)
                dll.SetPitchWavePrameter(fSPitch);
        }


        public void SetVolumeWavePrameter(double fSVolume)
        {
            foreach (var dll in this)
                dll.SetVolumeWavePrameter(fSVolume);
        }


        public void SetIntonationWavePrameter(double fSIntonation)
        {
            foreach (var dll in this)
                dll.SetIntonationWavePrameter(fSIntonation);
        }

        [Obsolete]
        public void SetWaveMakeRatioWavePrameter(double fSWaveMakeRatio)
        {
            foreach (var dll in this)
                dll.SetWaveMakeRatioWavePrameter(fSWaveMakeRatio);
        }

        public void SetSpeedRateWavePrameter(double fSSpeedRate)
        {
            foreach (var dll in this)
                dll.SetSpeedRateWavePrameter(fSSpeedRate);
        }

        [Obsolete]
        public void SetEmphasisWavePrameter(double fSEmphasis)
        {
            foreach (var dll in this)
                dll.SetEmphasisWavePrameter(fSEmphasis);
        }


        public void SetToneWavePrameter(double fSTone)
        {
            foreach (var dll in this)
                dll.SetToneWavePrameter(fSTone);
        }

        /// <summary>
        /// Each getter reads from the wrapper at index 0, the first one added; on an empty
        /// collection that index throws ArgumentOutOfRangeException.
        /// </summary>
        public WaveParameterValue GetPitchWavePrameter()
        {
            return this[0].GetPitchWavePrameter();
        }

        public WaveParameterValue GetToneWavePrameter()
        {
            return this[0].GetToneWavePrameter();
        }

        [Obsolete]
        public WaveParameterValue GetWaveMakeRatioWavePrameter()
        {
            return this[0].GetWaveMakeRatioWavePrameter();
        }

        public WaveParameterValue GetSpeedRateWavePrameter()
        {
            return this[0].GetSpeedRateWavePrameter();
        }

        [Obsolete]
        public WaveParameterValue GetEmphasisWavePrameter()
        {
            return this[0].GetEmphasisWavePrameter();
        }

        public WaveParameterValue GetIntonationWavePrameter()
        {
            return this[0].GetIntonationWavePrameter();
        }

        public WaveParameterValue GetVolumeWavePrameter()
        {
            return this[0].GetVolumeWavePrameter();
        }

        public WaveParameterValue GetSpeedWavePrameter()
        {
            return this[0].GetSpeedWavePrameter();
        }

        /// <summary>
        /// Lists the entries stored in the shared user dictionary file, read through the first
        /// wrapper.
        /// </summary>
        public IEnumerable<VoiceDictionaryEntry> EnumEntries()
        {
            return this[0].EnumEntriesInFile(init.FSUserDictionaryFile);
        }

        /// <summary>
        /// The file is created once through the first wrapper, and then every wrapper loads that
        /// same file.
        /// </summary>
        public void LoadUserDictonary()
        {
            this[0].CreateUserDictionary(init.FSUserDictionaryFile);
            foreach (var item in this)
            {
                item.LoadUserDictionary(init.FSUserDictionaryFile);
            }
        }

        /// <summary>
        /// UpdateDictionary calls this so that no wrapper still has the file loaded when the file
        /// is deleted.
        /// </summary>
        public void UnloadUserDictonary()
        {
            foreach (var item in this)
            {
                item.UnloadUserDictionary(init.FSUserDictionaryFile);
            }
        }

        /// <summary>
        /// Rebuilds the user dictionary from es. Every wrapper unloads the file and the file is
        /// deleted. The first wrapper then creates a fresh file, loads it, registers each entry
        /// into it and unloads it. Finally LoadUserDictonary loads the new file into all wrappers.
        /// Entries that are not in es are gone after the call, so an empty es leaves only what
        /// CreateUserDictionary writes.
        /// </summary>
        public void UpdateDictionary(IEnumerable<VoiceDictionaryEntry> es)
        {
            UnloadUserDictonary();
            // File.Delete does not throw when the file is missing, so an update with no existing
            // file still goes ahead.
            System.IO.File.Delete(init.FSUserDictionaryFile);

            this[0].CreateUserDictionary(init.FSUserDictionaryFile);
            this[0].LoadUserDictionary(init.FSUserDictionaryFile);
            foreach (var item in es)
            {
                this[0].RegisterWordToFile(item, init.FSUserDictionaryFile);
            }
            this[0].UnloadUserDictionary(init.FSUserDictionaryFile);
            LoadUserDictonary();
        }

        /// <summary>
        /// Wrappers are disposed only on the Dispose() path; the finalizer path sets the flag
        /// without touching them.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    foreach (var item in this)
                    {
                        item?.Dispose();
                    }
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~FineSpeechInstanceCollection()
        {
            Dispose(false);
        }
    }
}
