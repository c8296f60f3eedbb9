using System;
using System.Reflection;


namespace Cydevex.JukeDoX.AppInfo
{
    internal static class AppInfos
    {
        public static string GetAppExeFolder()
        {
            // Takes the parent directory of the assembly file path, which is the folder that holds
            // the loaded DLL or EXE.
            return System.IO.Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName;
        }

        public static string GetAppCompany()
        {
            // Each attribute getter reads its property directly from the lookup result, so the
            // matching assembly attribute has to be declared.
            return GetCustomAttribute<AssemblyCompanyAttribute>(Assembly.GetExecutingAssembly()).Company;
        }

        public static string GetAppCopyright()
        {
            return GetCustomAttribute<AssemblyCopyrightAttribute>(Assembly.GetExecutingAssembly()).Copyright;
        }

        public static string GetAppDescription()
        {
            return GetCustomAttribute<AssemblyDescriptionAttribute>(Assembly.GetExecutingAssembly()).Description;
        }

        public static string GetAppProduct()
        {
            return GetCustomAttribute<AssemblyProductAttribute>(Assembly.GetExecutingAssembly()).Product;
        }
        public static Version GetAppVer()
        {
            // This is the AssemblyVersion from the assembly name, not the file version or the
            // informational version.
            return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
        }

        /// <summary>
        /// 指定したAssemblyからカスタム属性オブジェクトを取得する
        /// </summary>
        /// <typeparam name="T">取得する属性型</typeparam>
        /// <param name="assembly">対象Assembly</param>
        /// <returns>指定された型のカスタム属性</returns>
        private static T GetCustomAttribute<T>(Assembly assembly)
            where T : Attribute
        {
            // Returns null when the assembly declares no attribute of type T, because the as cast
            // yields null on a missing result.
            return Attribute.GetCustomAttribute(assembly, typeof(T)) as T;
        }
    }
}
