using System.Linq;
using System.Text.RegularExpressions;

namespace Cydevex.Voices.FineSpeech.UserDictionary
{
    /// <summary>
    /// Checks a reading for the user dictionary: katakana, ー, the accent mark ’ after the accented
    /// kana and the separator ＿ between accent phrases. Validate gives null for a valid reading,
    /// else the message. The rules follow the engine's reading errors (FSResult -52..-62).
    /// </summary>
    public class ReadingValidator
    {
        public const int MaxLength = 64;
        private readonly string reading;

        public ReadingValidator(string reading)
        {
            this.reading = reading;
        }

        public string Validate()
        {
            if (string.IsNullOrEmpty(reading))
            {
                return "読みを入力してください。";
            }
            if (reading.Length > MaxLength)
            {
                return "読みは" + MaxLength + "文字以内で入力してください。";
            }
            if (!Regex.IsMatch(reading, @"^[\u30A1-\u30FAー’＿]+\z"))
            {
                return "読みはカタカナで入力してください。";
            }
            foreach (var block in reading.Split('＿'))
            {
                if (block.Length == 0)
                {
                    return "区切り（＿）の前後には読みが必要です。";
                }
                if (block[0] == '’')
                {
                    return "アクセント（’）は読みの先頭に置けません。";
                }
                if ("ンッー".IndexOf(block[0]) >= 0)
                {
                    return "読みの先頭に「ン」「ッ」「ー」は置けません。";
                }
                if (block.Count(c => c == '’') > 1)
                {
                    return "アクセント（’）は区切りごとに一つまでです。";
                }
            }
            return null;
        }
    }
}
