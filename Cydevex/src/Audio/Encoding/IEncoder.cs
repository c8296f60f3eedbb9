/*
 * Contract for audio encoders: each gives its file extension, the bit rates it offers, and a Save
 * that writes wave data to a path using encode settings.
 */
using System.Text;
using NAudio;
using NAudio.Wave;


namespace Cydevex.Audio.Encoding
{
    interface IEncoder
    {
        string Extension { get; }
        BitRate[] SupportedBitRates { get; }
        void Save(IWaveProvider wave,string path,IEncodeSetting setting);

    }
}
