using System.Collections.Generic;
using Cydevex.Voices.Tags;

namespace Cydevex.Voices.FineSpeech.Tags
{
    /// <summary>
    /// Switches the FineSpeech voice; the value is the voice's IDName.
    /// </summary>
    public class Kind : VoiceTag
    {
        public Kind() : base("話者", "話者", "ここから読み上げる話者を切り替えます。", "[^＞]+")
        {
        }

        public void Init(IEnumerable<IVoice> voices)
        {
            Values.Clear();
            foreach (var v in voices)
            {
                Values.Add(new VoiceTagValue(v.IDName, v.DisplayName));
            }
        }
    }
}
