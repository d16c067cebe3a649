using System;
using System.IO;

namespace Sage.Logging.UnitTest
{
    internal static class ConfigFolder
    {
        /// <summary>
        /// Points specialpath:// at a new empty folder and returns the logging service's
        /// configuration folder in it, where the library looks for its XML settings.
        /// </summary>
        public static string New()
        {
            string root = Directory.CreateTempSubdirectory().FullName;
            Environment.SetEnvironmentVariable("SAGE_PATH_SPECIALPATH", root);
            return Path.Combine(root, "librarymanager.SharedConfigLocation", "LS1", "LoggingService");
        }
    }
}
