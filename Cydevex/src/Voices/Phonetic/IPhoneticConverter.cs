/*
 * Contract that converts one source string into another string.
 */
using System;

namespace Cydevex.Voices.Phonetic
{
    interface IPhoneticConverter
    {
        string Convert(string source);
    }
}
