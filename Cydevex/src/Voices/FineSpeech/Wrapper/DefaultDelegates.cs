/*
 * Delegate signatures for native engine exports called through function pointers with the C
 * calling convention. Most take the engine instance first and return an FSResult status; ref
 * parameters receive handles, counts, sizes and output pointers from the callee. Strings marked
 * LPStr cross as ANSI null-terminated text, and enums marked I4 cross as 32-bit integers. The free
 * delegates take a single pointer of the kind other calls write back by ref, such as DicInfo from
 * ATTS_getLoadingDictionaryA.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace Cydevex.Voices.FineSpeech.Wrapper
{
    /// <summary>
    /// instance is by ref because the callee writes the new handle into it; most other delegates
    /// take that handle as their first argument.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate FSResult ATTS_create(ref IntPtr instance);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate FSResult ATTS_createUserDictionaryA(IntPtr instance, [MarshalAs(UnmanagedType.LPStr)]string userDicName);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate FSResult ATTS_destroy(IntPtr instance);



        /// <summary>
        /// Word is a raw pointer, so the caller marshals the word into unmanaged memory itself and
        /// owns that memory across the call.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate FSResult ATTS_eraseWordA(IntPtr instance, [MarshalAs(UnmanagedType.I4)] UserDictonaryKind udicKind, [MarshalAs(UnmanagedType.LPStr)]string userDicName, IntPtr Word);

        /// <summary>
        /// foundWord and wordNum are written by the callee, giving a pointer and a count for the
        /// caller to read back.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate FSResult ATTS_findWordA(IntPtr instance, [MarshalAs(UnmanagedType.I4)] UserDictonaryKind udicKind, [MarshalAs(UnmanagedType.LPStr)]string userDicName, IntPtr Word, ref IntPtr foundWord, ref int wordNum);

        /// <summary>
        /// Returns void, like freeDictionaryInfoA and freeWordListA, so no status can be checked;
        /// freeDivTextA and freePhoneticStringA do return an FSResult.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void ATTS_freeBoundInfoA(IntPtr BoundaryInfo);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void ATTS_freeDictionaryInfoA(IntPtr DicInfo);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate FSResult ATTS_freeDivTextA(IntPtr DivText);

    
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate FSResult ATTS_freePhoneticStringA(IntPtr phoneme);
     
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void ATTS_freeWordListA(IntPtr word);

        /// <summary>
        /// pcmBuffer is caller memory of bufferSize; generatedSize receives how much was written.
        /// UIntPtr is pointer-sized, so the size width follows the process bitness, matching
        /// SysUInt.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate FSResult ATTS_generate(IntPtr instance, IntPtr pcmBuffer, [MarshalAs(UnmanagedType.SysUInt)] UIntPtr bufferSize, ref UIntPtr generatedSize, IntPtr extension);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate FSResult ATTS_generateA(IntPtr instance, IntPtr pcmBuffer, [MarshalAs(UnmanagedType.SysUInt)] UIntPtr bufferSize, ref UIntPtr generatedSize, IntPtr extension);
      
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate FSResult ATTS_getDictionaryParamA(IntPtr instance, [MarshalAs(UnmanagedType.I4)] DictionaryKind dicKind, [MarshalAs(UnmanagedType.LPStr)]string dicPath, IntPtr DicParam);

        /// <summary>
        /// value is by ref and receives the current setting for the given kind.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate FSResult ATTS_getLngParameter(IntPtr instance, [MarshalAs(UnmanagedType.I4)] LangPrameterKind mode, ref int value);

        /// <summary>
        /// DicInfo and DicListNum receive a pointer and a count; ATTS_freeDictionaryInfoA takes a
        /// DicInfo pointer.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate FSResult ATTS_getLoadingDictionaryA(IntPtr instance, [MarshalAs(UnmanagedType.I4)] DictionaryKind dicKind, ref IntPtr DicInfo, ref int DicListNum);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate FSResult ATTS_getPcmType(IntPtr instance, ref PcmType pcmType);

        /// <summary>
        /// Takes the text as a marshalled string with an explicit size, and writes back a phoneme
        /// pointer with its size and a divided-text pointer; ATTS_freePhoneticStringA and
        /// ATTS_freeDivTextA each take one such pointer.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate FSResult ATTS_getPhoneticStringA(IntPtr instance,[MarshalAs(UnmanagedType.LPStr)]string input,[MarshalAs(UnmanagedType.SysUInt)] UIntPtr inputSize, ref IntPtr phoneme, ref uint phonemeSize, ref IntPtr dividedText);
 
        /// <summary>
        /// Returns the allowed range along with the current value in one call, all as doubles.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate FSResult ATTS_getWaveParameter(IntPtr instance, [MarshalAs(UnmanagedType.I4)] WavePrameterKind mode, ref double min, ref double max, ref double value);

        /// <summary>
        /// priority is passed as a plain int; ATTS_unloadDictionaryA takes the same kind and path
        /// without it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate FSResult ATTS_loadDictionaryA(System.IntPtr instance, [MarshalAs(UnmanagedType.I4)] DictionaryKind dicKind, [MarshalAs(UnmanagedType.LPStr), In] string dicPath, int priority);

        /// <summary>
        /// Unlike ATTS_getPhoneticStringA, input is a raw pointer with its size, so the caller
        /// encodes and places the input itself; inputKind says how it is read.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate FSResult ATTS_prepareA(IntPtr instance, [MarshalAs(UnmanagedType.I4)] InputKind inputKind,  IntPtr input, [MarshalAs(UnmanagedType.SysUInt)] UIntPtr inputSize,  IntPtr extension);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate FSResult ATTS_registWordA(IntPtr instance, [MarshalAs(UnmanagedType.I4)] UserDictonaryKind udicKind, [MarshalAs(UnmanagedType.LPStr)]string userDicName, IntPtr Word);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate FSResult ATTS_resetLngParameter(IntPtr instance);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate FSResult ATTS_resetWaveParameter(IntPtr instance);

        /// <summary>
        /// For parse mode the value can combine LangPrameterParse flags, e.g. KUTEN | COMMA sends 1
        /// + 4 = 5.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate FSResult ATTS_setLngParameter(IntPtr instance, [MarshalAs(UnmanagedType.I4)] LangPrameterKind mode, int value);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate FSResult ATTS_setPcmType(IntPtr instance, [MarshalAs(UnmanagedType.I4)] PcmType pcmType);

        /// <summary>
        /// Takes a double, while IFSSetting holds the wave parameters as ints.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate FSResult ATTS_setWaveParameter(IntPtr instance, [MarshalAs(UnmanagedType.I4)] WavePrameterKind mode, Double value);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate FSResult ATTS_stop(System.IntPtr instance);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate FSResult ATTS_unloadDictionaryA(System.IntPtr instance, [MarshalAs(UnmanagedType.I4)] DictionaryKind dicKind, [MarshalAs(UnmanagedType.LPStr), In] string dicPath);
}
