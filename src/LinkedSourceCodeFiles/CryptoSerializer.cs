/*
 * Writes a string to a file encrypted with one of four symmetric algorithms and reads such a file
 * back. Both directions build the algorithm through CreateAlgorithm, which maps the enum to a name
 * for SymmetricAlgorithm.Create. Each then chains a file stream, a CryptoStream and a UTF-8 text
 * reader or writer in nested using blocks. Decrypting only recovers the text when the algorithm,
 * key and IV match the ones used to encrypt.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Sage.LinkedSourceCodeFiles
{
    /// <summary>
    /// Writes strings to files encrypted with a symmetric algorithm, and reads them back.
    /// </summary>
    internal static class CryptoSerializer
    {
        /// <summary>
        /// Encrypts the text and writes it to the file, which is replaced if it exists.
        /// </summary>
        public static void EncryptStringToBinaryFile(string text, CryptoAlgorithm algorithm, byte[] key, byte[] iv, string filePath)
        {
            // The using blocks dispose innermost first. The writer flushes into the CryptoStream,
            // whose disposal writes the final padded block, and only then is the file closed.
            // FileMode.Create truncates an existing file, and an unknown algorithm throws before
            // the file is opened.
            using (SymmetricAlgorithm symmetricAlgorithm = CreateAlgorithm(algorithm))
            using (FileStream file = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            using (CryptoStream crypto = new CryptoStream(file, symmetricAlgorithm.CreateEncryptor(key, iv), CryptoStreamMode.Write))
            using (StreamWriter writer = new StreamWriter(crypto, Encoding.UTF8))
            {
                writer.Write(text);
            }
        }

        /// <summary>
        /// Reads the file and returns the text that it holds decrypted.
        /// </summary>
        public static string DecryptBinaryFileToString(string filePath, CryptoAlgorithm algorithm, byte[] key, byte[] iv)
        {
            // FileMode.Open throws if the file is missing. A mismatched key or IV typically ends
            // in a CryptographicException on the final block, or in unreadable text.
            using (SymmetricAlgorithm symmetricAlgorithm = CreateAlgorithm(algorithm))
            using (FileStream file = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            using (CryptoStream crypto = new CryptoStream(file, symmetricAlgorithm.CreateDecryptor(key, iv), CryptoStreamMode.Read))
            using (StreamReader reader = new StreamReader(crypto, Encoding.UTF8))
            {
                // StreamReader skips a UTF-8 byte order mark if the writer emitted one, so the
                // returned text matches what was written.
                return reader.ReadToEnd();
            }
        }

        private static SymmetricAlgorithm CreateAlgorithm(CryptoAlgorithm algorithm)
        {
            string name;
            // Any value outside the four listed cases throws ArgumentOutOfRangeException naming
            // the algorithm parameter.
            switch (algorithm)
            {
                case CryptoAlgorithm.DES:
                    name = CryptoAlgorithmName.DES;
                    break;
                case CryptoAlgorithm.RC2:
                    name = CryptoAlgorithmName.RC2;
                    break;
                case CryptoAlgorithm.Rijndael:
                    name = CryptoAlgorithmName.Rijndael;
                    break;
                case CryptoAlgorithm.TripleDES:
                    name = CryptoAlgorithmName.TripleDES;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("algorithm");
            }
#pragma warning disable SYSLIB0045 // SymmetricAlgorithm.Create takes the names of CryptoAlgorithmName.
            return SymmetricAlgorithm.Create(name);
#pragma warning restore SYSLIB0045
        }
    }
}
