namespace Cydevex.Voices.Dictionary
{
    /// <summary>
    /// 品詞。1～16 は KindParser の並び (普通名詞～一般記号) と同じ番号です。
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
