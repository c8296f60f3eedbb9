/*
 * Drives one native engine instance through the delegates bound by AFS3AT3. The constructor
 * creates the instance, loads the voice's language and wave dictionaries, and fixes the output to
 * 16-bit linear PCM. The other methods set or read speech parameters, synthesize text, and manage
 * user dictionary files. Results pass through Check, except those of destroy and of the word-list
 * free. Native buffers are allocated per call in co-task memory and held in using blocks. The
 * wrapper shares the AFS3AT3 object without owning it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Cydevex.Voices.Dictionary;
using Cydevex.Voices.FineSpeech.UserDictionary;

namespace Cydevex.Voices.FineSpeech.Wrapper
{
    /// <summary>
    /// One engine instance with the language and wave dictionaries of its voice loaded. A call
    /// the engine does not accept throws with the engine's result code. Text goes to the engine
    /// in Encoding.Default, the encoding its ANSI strings are marshalled in (the system code page
    /// on Windows, UTF-8 under Mono on Unix).
    /// </summary>
    public class FineSpeechWrapper : IDisposable
    {
        /// <summary>
        /// 0x10000 is 65536 bytes, the most PCM requested per generate call; at 16 bits a sample
        /// that is 32768 samples a round.
        /// </summary>
        private const int BufferSize = 0x10000;
        private readonly AFS3AT3 dll;
        private IntPtr instance;

        public FineSpeechWrapper(AFS3AT3 dll, FineSpeechVoice voice)
        {
            this.dll = dll;
            Voice = voice;
            // ATTS_create writes the new handle into instance through ref. If it fails, Check
            // throws before the try block, and Dispose is not called.
            Check(dll.ATTS_create(ref instance));
            try
            {
                Check(dll.ATTS_loadDictionaryA(instance, DictionaryKind.ATTS_D_DIC_KIND_LNG, voice.LangDictionaryFile, 0));
                Check(dll.ATTS_loadDictionaryA(instance, DictionaryKind.ATTS_D_DIC_KIND_WAVE, voice.WaveDictionaryFile, 0));
                Check(dll.ATTS_setPcmType(instance, PcmType.ATTS_D_PCM_TYEP_16LINEAR));
            }
            catch
            {
                // A failed dictionary load or PCM setting destroys the half-built instance before
                // rethrowing, because the caller never receives an object to dispose.
                Dispose();
                throw;
            }
        }

        public FineSpeechVoice Voice { get; }

        private static FSResult Check(FSResult r)
        {
            // Only results below ATTS_RESULT_SUCCEED throw. Any other result is returned unchanged
            // so the caller can test it, as SynthText does for ATTS_RESULT_CONTINUE.
            if (r < FSResult.ATTS_RESULT_SUCCEED)
            {
                throw new InvalidOperationException("FineSpeech: " + r);
            }
            return r;
        }

        /// <summary>
        /// Prepares the text, then collects the PCM the engine generates while it answers CONTINUE.
        /// </summary>
        public byte[] SynthText(string text)
        {
            // Prepare receives the encoded byte count, not the character count: "あい" is 4 bytes
            // under a Shift-JIS code page and 6 under UTF-8. No terminating zero is added.
            var bytes = Encoding.Default.GetBytes(text);
            using (var input = new DisposableCoTaskMemory(Marshal.AllocCoTaskMem(bytes.Length)))
            using (var pcm = new DisposableCoTaskMemory(Marshal.AllocCoTaskMem(BufferSize)))
            using (var ms = new MemoryStream())
            {
                Marshal.Copy(bytes, 0, input.Ptr, bytes.Length);
                Check(dll.ATTS_prepareA(instance, InputKind.ATTS_D_INPUT_KIND_TEXT, input.Ptr, (UIntPtr)bytes.Length, IntPtr.Zero));
                // One managed buffer is reused for every round; each round copies only the bytes
                // generated out of native memory and appends them to the stream.
                var buffer = new byte[BufferSize];
                FSResult r;
                do
                {
                    var generated = UIntPtr.Zero;
                    // generated is zeroed before each round and receives how many bytes were
                    // written into pcm. If the engine filled each buffer, 200000 bytes of speech
                    // would arrive in four rounds: three of 65536 and one of 3392.
                    r = Check(dll.ATTS_generateA(instance, pcm.Ptr, (UIntPtr)BufferSize, ref generated, IntPtr.Zero));
                    Marshal.Copy(pcm.Ptr, buffer, 0, (int)generated);
                    ms.Write(buffer, 0, (int)generated);
                } while (r == FSResult.ATTS_RESULT_CONTINUE);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Each setter below passes its enum argument to the engine as an int under its parameter
        /// kind; an error result becomes an exception through Check.
        /// </summary>
        private void SetLang(LangPrameterKind kind, int value) => Check(dll.ATTS_setLngParameter(instance, kind, value));
        public void SetNumericLangParameter(LangPrameterNumeric value) => SetLang(LangPrameterKind.ATTS_D_MODE_NUMERIC, (int)value);
        public void SetSignLangParameter(LangPrameterSign value) => SetLang(LangPrameterKind.ATTS_D_MODE_SIGN, (int)value);
        public void SetParseLangParameter(LangPrameterParse value) => SetLang(LangPrameterKind.ATTS_D_MODE_PARSE, (int)value);
        public void SetTextCommandLangParameter(LangPrameterTextCommand value) => SetLang(LangPrameterKind.ATTS_D_MODE_TEXTCOMMAND, (int)value);
        public void SetCharWidthLangParameter(LangPrameterOutCharWidth value) => SetLang(LangPrameterKind.ATTS_D_MODE_OUTCHAR_WIDTH, (int)value);

        /// <summary>
        /// Wave parameters are doubles; the matching getter reports the minimum, maximum and
        /// current value, so a caller can read the range before setting.
        /// </summary>
        private void SetWave(WavePrameterKind kind, double value) => Check(dll.ATTS_setWaveParameter(instance, kind, value));
        public void SetSpeedWavePrameter(double value) => SetWave(WavePrameterKind.ATTS_D_PARAM_SPEED, value);
        public void SetPitchWavePrameter(double value) => SetWave(WavePrameterKind.ATTS_D_PARAM_PITCH, value);
        public void SetVolumeWavePrameter(double value) => SetWave(WavePrameterKind.ATTS_D_PARAM_VOLUME, value);
        public void SetIntonationWavePrameter(double value) => SetWave(WavePrameterKind.ATTS_D_PARAM_INTONATION, value);
        public void SetToneWavePrameter(double value) => SetWave(WavePrameterKind.ATTS_D_PARAM_TONE, value);
        public void SetSpeedRateWavePrameter(double value) => SetWave(WavePrameterKind.ATTS_D_PARAM_SPEED_RATE, value);
        [Obsolete]
        public void SetEmphasisWavePrameter(double value) => SetWave(WavePrameterKind.ATTS_D_PARAM_EMPHASIS, value);
        [Obsolete]
        public void SetWaveMakeRatioWavePrameter(double value) => SetWave(WavePrameterKind.ATTS_D_PARAM_WAVEMAKERATIO, value);

        private WaveParameterValue GetWave(WavePrameterKind kind)
        {
            double min = 0, max = 0, value = 0;
            Check(dll.ATTS_getWaveParameter(instance, kind, ref min, ref max, ref value));
            return new WaveParameterValue(min, max, value);
        }
        public WaveParameterValue GetSpeedWavePrameter() => GetWave(WavePrameterKind.ATTS_D_PARAM_SPEED);
        public WaveParameterValue GetPitchWavePrameter() => GetWave(WavePrameterKind.ATTS_D_PARAM_PITCH);
        public WaveParameterValue GetVolumeWavePrameter() => GetWave(WavePrameterKind.ATTS_D_PARAM_VOLUME);
        public WaveParameterValue GetIntonationWavePrameter() => GetWave(WavePrameterKind.ATTS_D_PARAM_INTONATION);
        public WaveParameterValue GetToneWavePrameter() => GetWave(WavePrameterKind.ATTS_D_PARAM_TONE);
        public WaveParameterValue GetSpeedRateWavePrameter() => GetWave(WavePrameterKind.ATTS_D_PARAM_SPEED_RATE);
        [Obsolete]
        public WaveParameterValue GetEmphasisWavePrameter() => GetWave(WavePrameterKind.ATTS_D_PARAM_EMPHASIS);
        [Obsolete]
        public WaveParameterValue GetWaveMakeRatioWavePrameter() => GetWave(WavePrameterKind.ATTS_D_PARAM_WAVEMAKERATIO);

        /// <summary>
        /// Creates the folder, and the file only when it is missing: the engine's create empties a
        /// file, and LoadUserDictonary calls this on every start.
        /// </summary>
        public void CreateUserDictionary(string file)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            if (!File.Exists(file))
            {
                Check(dll.ATTS_createUserDictionaryA(instance, file));
            }
        }

        public void LoadUserDictionary(string file) => Check(dll.ATTS_loadDictionaryA(instance, DictionaryKind.ATTS_D_DIC_KIND_USER, file, 0));

        public void UnloadUserDictionary(string file) => Check(dll.ATTS_unloadDictionaryA(instance, DictionaryKind.ATTS_D_DIC_KIND_USER, file));

        public void RegisterWordToFile(VoiceDictionaryEntry entry, string file)
        {
            // The entry is marshalled into a TATTSUserWord that exists only for this call.
            // GetFSKind supplies the engine's word kind. The entry's Option is not sent.
            using (var word = ToNative(entry.Word, entry.Reading, entry.GetFSKind()))
            {
                Check(dll.ATTS_registWordA(instance, UserDictonaryKind.ATTS_D_USERDIC_KIND_FILE, file, word.Ptr));
            }
        }

        /// <summary>
        /// Every word of the file: an empty word of kind FIND_ALL matches all. The engine's list is
        /// freed here.
        /// </summary>
        public IEnumerable<VoiceDictionaryEntry> EnumEntriesInFile(string file)
        {
            var found = IntPtr.Zero;
            var num = 0;
            using (var key = ToNative("", "", UserDicWordKind.ATTS_D_POS_FIND_ALL))
            {
                // found and num receive the address and count of an engine-allocated array of
                // TATTSUserWord, released below with ATTS_freeWordListA.
                var r = dll.ATTS_findWordA(instance, UserDictonaryKind.ATTS_D_USERDIC_KIND_FILE, file, key.Ptr, ref found, ref num);
                if (r == FSResult.ATTS_RESULT_ERR_NOTFOUND)
                {
                    return new VoiceDictionaryEntry[0];
                }
                Check(r);
            }
            try
            {
                var size = Marshal.SizeOf(typeof(TATTSUserWord));
                // ToList forces every structure to be read before the finally block frees the
                // native list. A lazy sequence enumerated later would read freed memory.
                return Enumerable.Range(0, num).Select(i =>
                {
                    // The structures lie back to back, so element i starts i * size bytes after
                    // found; with a size of 100, element 3 is at found + 300.
                    var w = (TATTSUserWord)Marshal.PtrToStructure(found + i * size, typeof(TATTSUserWord));
                    var e = new VoiceDictionaryEntry { Word = w.word, Reading = w.reading };
                    // Option keeps its default, because only word, reading and kind are read back.
                    e.SetFSKind(w.kind);
                    return e;
                }).ToList();
            }
            finally
            {
                dll.ATTS_freeWordListA(found);
            }
        }

        private static DisposableCoTaskMemory ToNative(string word, string reading, UserDicWordKind kind)
        {
            var w = new TATTSUserWord { word = word, reading = reading, kind = kind };
            // false tells StructureToPtr there is no earlier structure in the block to free, since
            // the memory is fresh; callers hold the returned wrapper in using blocks.
            var p = new DisposableCoTaskMemory(Marshal.AllocCoTaskMem(Marshal.SizeOf(w)));
            Marshal.StructureToPtr(w, p.Ptr, false);
            return p;
        }

        public void Dispose()
        {
            // Destroys the engine instance once and zeroes the handle; the shared AFS3AT3 library
            // stays loaded.
            if (instance != IntPtr.Zero)
            {
                dll.ATTS_destroy(instance);
                instance = IntPtr.Zero;
            }
        }
    }
}
