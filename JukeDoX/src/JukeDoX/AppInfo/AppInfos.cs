using System;
using System.Reflection;


namespace Cydevex.JukeDoX.AppInfo
{
    internal static class AppInfos
    {
        /// <summary>
        /// Folder holding the executing assembly, not the process working directory.
        /// </summary>
        public static string GetAppExeFolder()
        {
            return System.IO.Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName;
        }

        /// <summary>
        /// Throws if the assembly lacks the attribute, because the helper then returns null.
        /// </summary>
        public static string GetAppCompany()
        {
            var c = GetCustomAttribute<AssemblyCompanyAttribute>(Assembly.GetExecutingAssembly());
            return c.Company;
        }

        public static string GetAppCopyright()
        {
            var c = GetCustomAttribute<AssemblyCopyrightAttribute>(Assembly.GetExecutingAssembly());
            return c.Copyright;
        }

        public static string GetAppDescription()
        {
            var c = GetCustomAttribute<AssemblyDescriptionAttribute>(Assembly.GetExecutingAssembly());
            return c.Description;
        }

        public static string GetAppProduct()
        {
            var c = GetCustomAttribute<AssemblyProductAttribute>(Assembly.GetExecutingAssembly());
            return c.Product;
        }
        /// <summary>
        /// Assembly version from the name, not the file or informational version.
        /// </summary>
        public static Version GetAppVer()
        {
            var _assembly = System.Reflection.Assembly.GetExecutingAssembly();
            var name = _assembly.GetName();
            return name.Version;
        }

        /// <summary>
        /// 指定したAssemblyからカスタム属性オブジェクトを取得する
        /// </summary>
        /// <typeparam name="T">取得する属性型</typeparam>
        /// <param name="a">対象Assembly</param>
        /// <returns>指定された型のカスタム属性</returns>
        private static T GetCustomAttribute<T>(Assembly a)
            where T : Attribute
        {
            // Returns null when the attribute is absent or applied more than once throws from the
            // framework call.
            T val = Attribute.GetCustomAttribute(a, typeof(T))
                as T;
            return val;
        }
    }
}
