using System.Security.Cryptography;

namespace Sage.LinkedSourceCodeFiles
{
    /// <summary>
    /// Names of encryption services.
    /// It is intended that each assembly that needs one or more of the encryption services
    /// link directly to this source code file instead of using a separate NuGet 
    /// package.  
    /// This makes it easier to ensure that the same names are used everywhere.
    /// </summary>
    internal static class CryptoAlgorithmName
    {
        /// <summary>
        /// A name that can be used to indicate no encryption.
        /// </summary>
        public static string None
        {
            get { return string.Empty; }
        }

        public static string DES
        {
            // The names come from the abstract algorithm types' Type.Name, so they are "DES",
            // "RC2", "Rijndael" and "TripleDES". SymmetricAlgorithm.Create accepts these names.
            get { return typeof(DES).Name;}
        }

        public static string RC2
        {
            get { return typeof(RC2).Name; }
        }

        public static string Rijndael
        {
            get { return typeof(Rijndael).Name; }
        }

        public static string TripleDES
        {
            get { return typeof(TripleDES).Name; }
        }    
    }
}
