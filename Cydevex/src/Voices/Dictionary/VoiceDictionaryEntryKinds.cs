namespace Cydevex.Voices.Dictionary
{
    /// <summary>
    /// Part of speech. 1 to 16 follow KindParser's order (普通名詞 to 一般記号).
    /// </summary>
    public enum VoiceDictionaryEntryKinds
    {
        Unknown = 0,
        Noun,
        FamilyName,
        FirstName,
        ProperNoun,
        PlaceName,
        SuruNoun,
        Adverb,
        Adnominal,
        Conjunction,
        Interjection,
        GodanVerb,
        IchidanVerb,
        SuruVerb,
        Adjective,
        AdjectivalNoun,
        Symbol,
    }
}
