/*
 * Describes a voice tag by its names, description, value collection and regex patterns, and
 * requires implementers to compare equality against any other tag.
 */
using Cydevex.Voices.Phonetic;
using System;
using System.CodeDom;

namespace Cydevex.Voices.Tags
{
    public interface IVoiceTag : IEquatable<IVoiceTag>
    {
        string TagName { get; }
        string Label { get; }
        string Description { get; }
        VoiceTagValueCollection Values { get; }
        string TagRegex { get; }
        string ValueRegex { get;  }
    }
}
