/*
 * Normalizes a user-dictionary word and its reading into forms the validators accept, or gives
 * null when that fails. Each public method returns its input unchanged if the validator already
 * passes. Otherwise it applies one fixed conversion and validates once more. A validator passes
 * when Validate returns null.
 */
using System;
using Microsoft.VisualBasic;
using System.Text.RegularExpressions;
using Cydevex.Voices.FineSpeech.UserDictionary;

namespace Cydevex.JukeDoX.Voices.FineSpeech.UserDictionary
{
    public class FSUserDicConverter
    {
        /// <summary>
        /// Matches any single character outside the katakana block U+30A1–U+30FA and the marks ー, ’
        /// and ＿; ConvertReading deletes every match.
        /// </summary>
        private static readonly string ptn = @"[^\u30A1-\u30FAー’＿]|||";

        public string ConvertWord(string word)
        {
            if (word == null)
            {
                return null;
            }

            if (IsWordNoNeedToConvert(word))
            {
                return word;
            }
            // 全角・大文字小文字
            string converted = Strings.StrConv(Strings.StrConv(word, VbStrConv.Uppercase, 0), VbStrConv.Wide, 0);
            if (IsWordNoNeedToConvert(converted))
            {
                return converted;
            }
            return null;
        }

        private bool IsWordNoNeedToConvert(string word)
        {
            return new WordValidator(word).Validate() == null;
        }

        public string ConvertReading(string reading)
        {
            if (reading == null)
            {
                return null;
            }
            if (NoNeedToConvert(reading))
            {
                return reading;
            }
            // カタカナ
            // 全角
            // ※すでにカタカナに正規化されている場合は以下の処理は特に影響しない
            // 「ヰ」　→　「イ」　「ヱ」　→　「エ」に変更
            string converted = Strings.StrConv(Strings.StrConv(reading, VbStrConv.Katakana, 0), VbStrConv.Wide, 0)
                .Replace("ヰ", "イ").Replace("ヱ", "エ");
            // Drops whatever is still not katakana after the conversion, such as kanji or spaces,
            // before the final check decides.
            converted = Regex.Replace(converted, ptn, "");
            if (NoNeedToConvert(converted))
            {
                return converted;
            }
            return null;
        }

        private bool NoNeedToConvert(string reading)
        {
            return new ReadingValidator(reading).Validate() == null;
        }
    }
}
