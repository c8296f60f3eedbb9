/*
 * Maps the sixteen part-of-speech names in fskind to the numbers 1 to 16 by their position, and
 * back again.
 */
using System;


namespace Cydevex.JukeDoX.Voices.FineSpeech.UserDictionary
{
    static class KindParser
    {
        //普通名詞(1),姓(2),名(3),固有名詞(4),地名(5),サ変名詞(6),副詞(7),連体詞(8),
        //接続詞(9),感動詞(10),五段動詞(11),一段動詞(12),サ変動詞(13),形容詞(14),形容動詞(15),一般記号(16)

        static readonly string[] fskind = new string[]
        {
            "普通名詞",
            "姓",
            "名",
            "固有名詞",
            "地名",
            "サ変名詞",
            "副詞",
            "連体詞",
            "接続詞",
            "感動詞",
            "五段動詞",
            "一段動詞",
            "サ変動詞",
            "形容詞",
            "形容動詞",
            "一般記号"
        };


        public static int Parse(string str)
        {
            // Position i holds kind i + 1, so "姓" at index 1 parses to 2; an unknown name or null
            // falls through to 0.
            for (var i = 0; i < fskind.Length; i++)
            {
                if (StringComparer.OrdinalIgnoreCase.Equals(str, fskind[i]))
                {
                    return i + 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// The inverse of Parse; 0 or a number out of range gives an empty string.
        /// </summary>
        public static string GetName(int kind)
        {
            // Subtracts one to undo the offset Parse adds, so 16 gives "一般記号".
            return kind >= 1 && kind <= fskind.Length ? fskind[kind - 1] : "";
        }
    }
}
