using System.Linq;

namespace Cydevex.Voices.FineSpeech.UserDictionary
{
    /// <summary>
    /// Checks a word for the user dictionary. Validate gives null for a valid word, else the
    /// message. The engine takes full-width words with upper-case Latin letters, the form
    /// FSUserDicConverter.ConvertWord makes; the length fits TATTSUserWord.word.
    /// </summary>
    public class WordValidator
    {
        public const int MaxLength = 32;
        private readonly string word;

        public WordValidator(string word)
        {
            this.word = word;
        }

        public string Validate()
        {
            if (string.IsNullOrEmpty(word))
            {
                return "単語を入力してください。";
            }
            if (word.Length > MaxLength)
            {
                return "単語は" + MaxLength + "文字以内で入力してください。";
            }
            if (word.Any(c => c < 0x7F || (c >= 0xFF61 && c <= 0xFF9F)))
            {
                return "単語は全角で入力してください。";
            }
            if (word.Any(c => c >= 'ａ' && c <= 'ｚ'))
            {
                return "英字は大文字で入力してください。";
            }
            return null;
        }
    }
}
