/*
 * Encodes vowel rounding as 0 or 1 and front-to-back position as an ordered 0–4 scale.
 */
namespace Cydevex.Voices.Phonetic
{
    public enum VowelRounded
    {
        NoRounded = 0,
        Rounded = 1
    }

    public enum VowelFB
    {
        Front = 0,
        NearFront = 1,
        Central = 2,
        NearBack = 3,
        Back = 4
    }
}; // Cydevex.Voices.Phonetic
