// Stand-in for the suite's Sage.Configuration assembly: only the members that Sage.Logging uses.
using System;
using System.IO;

namespace Sage.Configuration
{
    /// <summary>
    /// Marks an assembly as the licensed output of a product; the stand-in is a marker only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class LicensedOutputAssemblyAttribute : Attribute
    {
        public LicensedOutputAssemblyAttribute(string product)
        {
        }
    }

    /// <summary>
    /// Resolves the suite's path URLs to folders on this machine.
    /// </summary>
    public static class PathRegistrar
    {
        /// <summary>
        /// Resolves "scheme://rest" to rest under the root folder of that scheme, which the
        /// environment variable SAGE_PATH_{SCHEME} names (the application's folder when it is not
        /// set). A plain path is returned unchanged.
        /// </summary>
        public static string ResolveUrl(string url)
        {
            int separator = url.IndexOf("://", StringComparison.Ordinal);
            if (separator < 0)
            {
                return url;
            }

            string scheme = url.Substring(0, separator);
            string root = Environment.GetEnvironmentVariable("SAGE_PATH_" + scheme.ToUpperInvariant());
            if (string.IsNullOrEmpty(root))
            {
                root = AppContext.BaseDirectory;
            }

            return Path.Combine(root, url.Substring(separator + 3));
        }
    }
}
