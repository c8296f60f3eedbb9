/*
 * Base class for tags written as ＜name：：value＞. The constructor builds two regular expression
 * strings from the escaped tag name and a value pattern: one matches a whole tag, the other
 * captures its value. It also fills Values with the choices offered. Tags are equal when their
 * TagName matches, whatever their other fields.
 */
using System.Linq;
using System.Text.RegularExpressions;

namespace Cydevex.Voices.Tags
{
    /// <summary>
    /// A tag of the form ＜名前：：値＞. TagRegex has no capturing group; ValueRegex takes the value
    /// in the group VoiceTags.ValueGroupName.
    /// </summary>
    public abstract class VoiceTag : IVoiceTag
    {
        protected VoiceTag(string tagName, string label, string description, string valuePattern, params string[] values)
        {
            TagName = tagName;
            Label = label;
            Description = description;
            // Escaping makes metacharacters in the name match literally; for Pitch, TagRegex
            // becomes ＜高さ：：(?:\d+)＞.
            var name = Regex.Escape(tagName);
            TagRegex = "＜" + name + "：：(?:" + valuePattern + ")＞";
            ValueRegex = "＜" + name + "：：(?<" + VoiceTags.ValueGroupName + ">" + valuePattern + ")＞";
            foreach (var v in values)
            {
                Values.Add(new VoiceTagValue(v));
            }
        }

        /// <summary>
        /// The integers from min to max, as strings
        /// </summary>
        protected static string[] Range(int min, int max, int step = 1)
        {
            // The count is (max - min) / step + 1. Range(1, 9) gives nine strings, "1" to "9";
            // Range(0, 9) gives ten; Range(1, 9, 2) gives "1", "3", "5", "7" and "9".
            return Enumerable.Range(0, (max - min) / step + 1).Select(i => (min + i * step).ToString()).ToArray();
        }

        public string TagName { get; }
        public string Label { get; }
        public string Description { get; }
        public VoiceTagValueCollection Values { get; } = new VoiceTagValueCollection();
        public string TagRegex { get; }
        public string ValueRegex { get; }

        public bool Equals(IVoiceTag other)
        {
            return other != null && other.TagName == TagName;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IVoiceTag);
        }

        public override int GetHashCode()
        {
            return TagName.GetHashCode();
        }

        public override string ToString()
        {
            return Label;
        }
    }
}
