/*
 * Breaks text into a sequence of SAPISplittedText pieces, each carrying plain text, a rate from an
 * SVS tag or a volume from an SVV tag. Split cuts the text on both tag patterns at once, and
 * Create classifies each piece and parses its number through the tag's ValueRegex.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Cydevex.Voices.Tags;

namespace Cydevex.Voices.SAPI.Tags
{
    /// <summary>
    /// SVS,SVV 태그를 파싱한다.
    /// </summary>
    class TagSplitter
    {
        private readonly SVS svs;
        private readonly SVV svv;

        public TagSplitter(SVS svs, SVV svv)
        {
            this.svs = svs;
            this.svv = svv;
        }

        public IEnumerable<SAPISplittedText> Split(string text)
        {
            // Wrapping each pattern in a capture group makes Regex.Split keep the matched tags as
            // their own items between the text pieces.
            string splitRegex = "(" + svs.TagRegex + ")" + "|" + "(" + svv.TagRegex + ")";
            foreach(var item in Regex.Split(text,splitRegex))
            {
                // Regex.Split로 분리된 문자열안에 태그보다 앞에 공백문자열이 먼저 들어오는 점을 확인하였음.
                if (string.IsNullOrWhiteSpace(item))
                    continue;

                // Regex.Split로 분리된 문자열의 끝부분에 "\0"가 들어옴.
                if (item == "\0")
                      yield break;

                yield return Create(item);
            }
        }

        private SAPISplittedText Create(string item)
        {
            // SVS is tested first, so a piece matching both patterns becomes a rate.
            if (IsSVS(item))
                return new SAPISplittedText() { Text = null, Rate = GetSVSValue(item), Volume = null };

            if (IsSVV(item))
                return new SAPISplittedText() { Text = null, Rate = null, Volume = GetSVVValue(item) };

            return new SAPISplittedText() { Text = item, Rate = null, Volume = null };
        }

        private bool IsSVS(string item)
        {
            return Regex.IsMatch(item, svs.TagRegex);
        }

        private bool IsSVV(string item)
        {
            return Regex.IsMatch(item, svv.TagRegex);
        }

        private int GetSVSValue(string s)
        {
            // If ValueRegex finds no match, the group value is empty and int.Parse throws.
            return int.Parse(Regex.Match(s,svs.ValueRegex).Groups[VoiceTags.ValueGroupName].Value);
        }

        private int GetSVVValue(string s)
        {
            return int.Parse(Regex.Match(s, svv.ValueRegex).Groups[VoiceTags.ValueGroupName].Value);
        }
    }
}
