/*
 * Vowel openness ranked from Close 0 to Open 6 in single steps, and a sound type in which
 * NuanceAdditional stands apart at 11 after Suprasegmentals at 3.
 */
using System;

namespace Cydevex.Voices.Phonetic
{
    #region Enum

    public enum VowelCO
    {
        Close = 0,
        NearClose = 1,
        CloseMid = 2,
        Mid = 3,
        OpenMid = 4,
        NearOpen = 5,
        Open = 6,
    }

    public enum Type
    {
        Vowels = 0,
        Diphthongs = 1,
        Consonants = 2,
        Suprasegmentals = 3,

        NuanceAdditional = 11,
    }
    #endregion
}
