/*
 * Binds a native speech engine library at run time rather than through static imports. The
 * constructor loads the library from the given path. It then looks up each required export by the
 * name of its delegate type and keeps the resulting delegates as read-only properties. A missing
 * library or any missing export fails the whole construction with an exception. The module handle
 * is the only state, and the delegates cannot be used once Dispose has released it.
 */
using System;
using System.Runtime.InteropServices;

namespace Cydevex.Voices.FineSpeech.Wrapper
{
    /// <summary>
    /// Loads the engine library from its path and binds each export the wrappers call to the
    /// delegate of the same name in DefaultDelegates.cs. LoadLibrary on Windows, dlopen on Unix
    /// (Mono). Dispose frees the library, so it must come after the wrappers' Dispose.
    /// </summary>
    public class AFS3AT3 : IDisposable
    {
        /// <summary>
        /// Checked once per process; every platform other than Unix takes the kernel32 path.
        /// </summary>
        private static readonly bool unix = Environment.OSVersion.Platform == PlatformID.Unix;
        private IntPtr module;

        public AFS3AT3(string dllPath)
        {
            // Both loaders signal failure with a zero handle, which the check below turns into a
            // DllNotFoundException carrying the path.
            module = unix ? dlopen(dllPath, 2) : LoadLibrary(dllPath);
            if (module == IntPtr.Zero)
            {
                throw new DllNotFoundException(dllPath);
            }
            // Every export is bound up front, so a library that lacks any one of them is rejected
            // here rather than at its first call.
            ATTS_create = Bind<ATTS_create>();
            ATTS_destroy = Bind<ATTS_destroy>();
            ATTS_loadDictionaryA = Bind<ATTS_loadDictionaryA>();
            ATTS_unloadDictionaryA = Bind<ATTS_unloadDictionaryA>();
            ATTS_setPcmType = Bind<ATTS_setPcmType>();
            ATTS_setLngParameter = Bind<ATTS_setLngParameter>();
            ATTS_setWaveParameter = Bind<ATTS_setWaveParameter>();
            ATTS_getWaveParameter = Bind<ATTS_getWaveParameter>();
            ATTS_prepareA = Bind<ATTS_prepareA>();
            ATTS_generateA = Bind<ATTS_generateA>();
            ATTS_createUserDictionaryA = Bind<ATTS_createUserDictionaryA>();
            ATTS_registWordA = Bind<ATTS_registWordA>();
            ATTS_findWordA = Bind<ATTS_findWordA>();
            ATTS_freeWordListA = Bind<ATTS_freeWordListA>();
        }

        public ATTS_create ATTS_create { get; }
        public ATTS_destroy ATTS_destroy { get; }
        public ATTS_loadDictionaryA ATTS_loadDictionaryA { get; }
        public ATTS_unloadDictionaryA ATTS_unloadDictionaryA { get; }
        public ATTS_setPcmType ATTS_setPcmType { get; }
        public ATTS_setLngParameter ATTS_setLngParameter { get; }
        public ATTS_setWaveParameter ATTS_setWaveParameter { get; }
        public ATTS_getWaveParameter ATTS_getWaveParameter { get; }
        public ATTS_prepareA ATTS_prepareA { get; }
        public ATTS_generateA ATTS_generateA { get; }
        public ATTS_createUserDictionaryA ATTS_createUserDictionaryA { get; }
        public ATTS_registWordA ATTS_registWordA { get; }
        public ATTS_findWordA ATTS_findWordA { get; }
        public ATTS_freeWordListA ATTS_freeWordListA { get; }

        private T Bind<T>() where T : Delegate
        {
            // The delegate type's name is the export name, so renaming a delegate type changes
            // which symbol is looked up. GetProcAddress takes the ANSI name exactly as spelled.
            var name = typeof(T).Name;
            var p = unix ? dlsym(module, name) : GetProcAddress(module, name);
            if (p == IntPtr.Zero)
            {
                throw new EntryPointNotFoundException(name);
            }
            // Marshal wraps the raw function pointer in a callable delegate of type T and marshals
            // arguments by that delegate's declared signature.
            return Marshal.GetDelegateForFunctionPointer<T>(p);
        }

        public void Dispose()
        {
            // The handle is checked here and zeroed afterwards, so a second Dispose frees nothing.
            if (module != IntPtr.Zero)
            {
                if (unix)
                {
                    dlclose(module);
                }
                else
                {
                    FreeLibrary(module);
                }
                module = IntPtr.Zero;
            }
        }

        [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr LoadLibrary(string path);

        [DllImport("kernel32", CharSet = CharSet.Ansi, ExactSpelling = true)]
        private static extern IntPtr GetProcAddress(IntPtr module, string name);

        [DllImport("kernel32")]
        private static extern bool FreeLibrary(IntPtr module);

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(string path, int flags);

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlsym(IntPtr module, string name);

        [DllImport("libdl.so.2")]
        private static extern int dlclose(IntPtr module);
    }
}
