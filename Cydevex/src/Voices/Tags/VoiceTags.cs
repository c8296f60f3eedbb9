/*
 * Creates one instance of each tag and exposes it both as a typed property and through
 * enumeration, so either route reaches the same objects. The order of the yields fixes the
 * enumeration order.
 */
using System.Collections;
using System.Collections.Generic;
using Cydevex.Voices.FineSpeech.Tags;
using Cydevex.Voices.SAPI.Tags;

namespace Cydevex.Voices.Tags
{
    /// <summary>
    /// The tags there are.
    /// </summary>
    public class VoiceTags : IEnumerable<IVoiceTag>
    {
        /// <summary>
        /// The group in which ValueRegex takes the value
        /// </summary>
        public const string ValueGroupName = "value";

        /// <summary>
        /// Each property is initialised once per VoiceTags, so two VoiceTags objects hold separate
        /// tag instances that still compare equal by TagName.
        /// </summary>
        public Pitch Pitch { get; } = new Pitch();
        public Speed Speed { get; } = new Speed();
        public Volume Volume { get; } = new Volume();
        public Intonation Intonation { get; } = new Intonation();
        public Tone Tone { get; } = new Tone();
        public Kind Kind { get; } = new Kind();
        public SPause SPause { get; } = new SPause();
        public SVChange SVChange { get; } = new SVChange();
        public SVS SVS { get; } = new SVS();
        public SVV SVV { get; } = new SVV();

        public IEnumerator<IVoiceTag> GetEnumerator()
        {
            // 先頭は値を持つタグ (タグ入力パネルが最初のタグの最初の値を選ぶ)
            yield return Pitch;
            yield return Speed;
            yield return Volume;
            yield return Intonation;
            yield return Tone;
            yield return Kind;
            yield return SPause;
            yield return SVChange;
            yield return SVS;
            yield return SVV;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
