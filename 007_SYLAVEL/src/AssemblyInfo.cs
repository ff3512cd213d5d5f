using System;
using System.IO;
using System.Reflection;

namespace SYLAVEL
{
    public class AssemblyInfo
    {
        public static string AssemblyDirectory
        {
            get
            {
                UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
                return Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path));
            }
        }
    }
}
