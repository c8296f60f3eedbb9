/*
 * Turns voice audio, given as raw 16-bit mono PCM bytes or as a list of WAV files, into one output
 * file in the codec chosen by the settings. The constructor builds an encoder for each enabled
 * codec, keeping a compressed one only when Media Foundation offers a matching bitrate. Save and
 * MergeAndSave pad short input with silence up to 1024 samples, pick the encoder for Setting.Codec
 * and pass it a stream and a path with that encoder's extension. LoopStream separately replays a
 * source stream endlessly.
 */
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using Cydevex.Audio.Encoding;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace Cydevex.Audio
{
    public class VoiceEncoder
    {
        /// <summary>
        /// All raw byte input is read in this format, whatever Setting says; the encoders convert
        /// from it to WaveFormat. BlockAlign is 2 bytes, so 1024 samples take 2048 bytes.
        /// </summary>
        private static readonly WaveFormat wf = new WaveFormat(22050, 16, 1);
        private static readonly int MinumumSampleSize = 1024;

        public VoiceEncoder(IEncodeSetting set)
        {
            Setting = set;
            // This must be set before InitEncoders, which passes it to each encoder.
            WaveFormat = new WaveFormat(set.SamplingRate, set.BitDepth, set.ChannelCount);
            InitEncoders(set);
        }

        /// <summary>
        /// An entry stays even when its encoder is later dropped, and it then holds an empty array.
        /// </summary>
        public IDictionary<Codec, BitRate[]> BitRates { get; } = new Dictionary<Codec, BitRate[]>();
        private AACEncoder AAC;
        private MP3Encoder MP3;
        private WaveEncoder Wave;
        private WMAEncoder WMA;

        public IEncodeSetting Setting { get; private set; }
        public WaveFormat WaveFormat { get; private set; }

        public bool IsWaveAvailable => Wave != null;
        public bool IsAacAvailable => AAC != null;
        public bool IsMP3Available => MP3 != null;
        public bool IsWmaAvailable => WMA != null;

        public void Save(byte[] wavedata, string path)
        {
            wavedata = Expand(wavedata);
            var encoder = SelectEngine();

            // SelectEngine returns null for a codec whose encoder was not built, and reading
            // Extension then throws NullReferenceException.
            var outpath = GetOutPath(path, encoder.Extension);

            using (var stream = new RawSourceWaveStream(wavedata, 0, wavedata.Length, wf))
            {
                stream.Seek(0, SeekOrigin.Begin);
                encoder.Save(stream, outpath, Setting);
            }
        }

        private byte[] Expand(byte[] wavedata)
        {
            var required = wf.BlockAlign * MinumumSampleSize;
            if (wavedata.Length < required)
            {
                // Array.Resize copies into a new zero-filled array, so the caller's array is
                // untouched; 500 bytes become 2048, and the last 1548 are silence.
                Array.Resize(ref wavedata, required);
            }
            return wavedata;
        }

        /// <summary>
        /// Entries are WAV file paths. The files are opened, padded to 1024 samples in total,
        /// concatenated as sample providers and converted back to 16-bit for encoding; an empty
        /// list gives a silent file of minimum length instead.
        /// </summary>
        public void MergeAndSave(IList<string> wavedata, string path)
        {
            if (wavedata.Any())
            {
                IEncoder encoder = SelectEngine();
                var outpath = GetOutPath(path, encoder.Extension);
                var streams = new List<WaveFileReader>();
                try
                {
                    foreach (var i in wavedata)
                        streams.Add(new WaveFileReader(i));

                    // GetStreams is lazy, and ToArray runs it here so that the padding stream
                    // exists before concatenation.
                    var paddedStreams = GetStreams(streams.ToArray()).ToArray();

                    var concatenated = new ConcatenatingSampleProvider(paddedStreams.Select(ws => ws.ToSampleProvider()))
                        .ToWaveProvider16();

                    encoder.Save(concatenated, outpath, Setting);
                }
                finally
                {
                    // Disposed after Save has read every stream, and also when a file fails to
                    // open or Save throws.
                    foreach (var s in streams)
                        s.Dispose();
                }
            }
            else
            {
                // Same size as the padding in Expand.
                var buffer = new byte[wf.BlockAlign * MinumumSampleSize];
                {
                    // This is 1024 samples at 22050 Hz, about 46 ms of silence.
                    var encoder = SelectEngine();
                    {
                        var outpath = GetOutPath(path, encoder.Extension);
                        using (var stream = new RawSourceWaveStream(buffer, 0, buffer.Length, wf))
                        {
                            stream.Seek(0, SeekOrigin.Begin);
                            encoder.Save(stream, outpath, Setting);
                        }
                    }
                }
            }
        }

        private IEnumerable<WaveStream> GetStreams(WaveFileReader[] waveReaders)
        {
            if (waveReaders.Any())
            {
                // add in a buffer if the samples are less than required for the minimum size
                var samples = waveReaders.Sum(wr => wr.SampleCount);
                foreach (var wr in waveReaders)
                    yield return wr;

                // With files of 300 and 400 samples the total is 700, so the difference is 324 and
                // the buffer is 648 bytes.
                if (samples < MinumumSampleSize)
                {
                    var difference = MinumumSampleSize - samples;
                    var buffer = new byte[wf.BlockAlign * difference];
                    yield return new RawSourceWaveStream(buffer, 0, buffer.Length, wf);
                }
            }
            else
            {
                var buffer = new byte[wf.BlockAlign * MinumumSampleSize];
                yield return new RawSourceWaveStream(buffer, 0, buffer.Length, wf);
            }
        }

        /// <summary>
        /// This always writes WAV through the Wave encoder, whatever Setting.Codec is, without
        /// padding, and returns the full path written. If WAV encoding is disabled, Wave is null
        /// and Extension throws.
        /// </summary>
        public string SaveWave(byte[] wavedata, string path)
        {
            var encoder = Wave;
            var outpath = GetOutPath(path, encoder.Extension);

            using (var stream = new RawSourceWaveStream(wavedata, 0, wavedata.Length, wf))
            {
                encoder.Save(stream, outpath, Setting);
            }
            return outpath;
        }

        private static string GetOutPath(string path, string ex)
        {
            // CreateDirectory does nothing when the folder already exists. For example,
            // "out/clip.raw" with ".mp3" gives clip.mp3 inside the full path of out. A bare file
            // name gives an empty directory name, which CreateDirectory rejects with
            // ArgumentException.
            var dir = Directory.CreateDirectory(Path.GetDirectoryName(path));
            var file = Path.GetFileNameWithoutExtension(path) + ex;
            return Path.Combine(dir.FullName, file);
        }

        /// <summary>
        /// Codecs come in the order WAV, MP3, WMA, AAC, and any codec without an encoder is
        /// skipped.
        /// </summary>
        public IEnumerable<Codec> SupportedEndcoders()
        {
            if (Wave != null)
                yield return Codec.WAV;
            if (MP3 != null)
                yield return Codec.MP3;
            if (WMA != null)
                yield return Codec.WMA;
            if (AAC != null)
                yield return Codec.AAC;
        }

        private void InitEncoders(IEncodeSetting init)
        {
            if (init.WaveEncodingEnabled)
            {
                Wave = new WaveEncoder(WaveFormat);
                BitRates[Codec.WAV] = Wave.SupportedBitRates;
            }
            // A compressed encoder with no usable bitrate is set back to null, so the availability
            // flags and SelectEngine treat it as absent.
            if (init.AACEncodingEnabled)
            {
                AAC = new AACEncoder(WaveFormat);
                BitRates[Codec.AAC] = AAC.SupportedBitRates;
                if (!AAC.SupportedBitRates.Any())
                    AAC = null;
            }
            if (init.WMAEncodingEnabled)
            {
                WMA = new WMAEncoder(WaveFormat);
                BitRates[Codec.WMA] = WMA.SupportedBitRates;
                if (!WMA.SupportedBitRates.Any())
                    WMA = null;
            }
            if (init.MP3EncodingEnabled)
            {
                MP3 = new MP3Encoder(WaveFormat);
                BitRates[Codec.MP3] = MP3.SupportedBitRates;
                if (!MP3.SupportedBitRates.Any())
                    MP3 = null;
            }
        }

        private IEncoder SelectEngine()
        {
            // This returns null when the chosen codec's encoder was not built; a value outside the
            // four codecs throws.
            switch (Setting.Codec)
            {
                case Codec.WAV:
                    return Wave;
                case Codec.MP3:
                    return MP3;
                case Codec.WMA:
                    return WMA;
                case Codec.AAC:
                    return AAC;
                default:
                    throw new InvalidOperationException();
            }
        }
    }

    /// <summary>
    /// Replays the wrapped stream without end and owns it: disposing the loop also disposes the
    /// source.
    /// </summary>
    internal class LoopStream : WaveStream
    {
        private WaveStream sourceStream;

        public LoopStream(WaveStream source)
        {
            this.sourceStream = source;
        }

        public override long Length => long.MaxValue / 32;

        public override long Position
        {
            get { return sourceStream.Position; }
            set { sourceStream.Position = value; }
        }

        public override WaveFormat WaveFormat => sourceStream.WaveFormat;

        public override bool HasData(int count)
        {
            return true;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            int totalBytesRead = 0;

            // For a 1000-byte source at position 900 and a count of 300, the first read gets 100
            // bytes, which is short, so the source rewinds; the second read gets the other 200
            // from the start.
            while (totalBytesRead < count)
            {
                int bytesRequired = count - totalBytesRead;
                int bytesRead = sourceStream.Read(buffer, offset + totalBytesRead, bytesRequired);
                if (bytesRead < bytesRequired)
                {
                    sourceStream.Position = 0; // loop!
                }
                // A read that ends exactly at the end is not short, so the source is rewound here
                // too, and the next call starts at zero.
                if (sourceStream.Position >= sourceStream.Length)
                {
                    sourceStream.Position = 0;
                }
                totalBytesRead += bytesRead;
            }
            return totalBytesRead;
        }
        protected override void Dispose(bool disposing)
        {
            sourceStream.Dispose();
            base.Dispose(disposing);
        }

    }
}
