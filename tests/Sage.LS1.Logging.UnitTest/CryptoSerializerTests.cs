/*
 * Round-trips a text through CryptoSerializer with DES. The written file must not show a plain
 * word of the text, and decrypting with the same algorithm, key and IV must return the text
 * exactly, accented character included.
 */
using System.IO;
using System.Text;
using Sage.LinkedSourceCodeFiles;
using Xunit;

namespace Sage.Logging.UnitTest
{
    public class CryptoSerializerTests
    {
        [Fact]
        public void EncryptedFile_HidesTheTextAndDecryptsBackToIt()
        {
            string path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "text.details");
            // DES takes an eight-byte key and IV, so both ASCII strings are eight characters long.
            byte[] key = Encoding.ASCII.GetBytes("12345678");
            byte[] iv = Encoding.ASCII.GetBytes("abcdefgh");
            string text = "Details of the entry, façade included.";

            CryptoSerializer.EncryptStringToBinaryFile(text, CryptoAlgorithm.DES, key, iv, path);

            Assert.DoesNotContain("Details", File.ReadAllText(path));
            Assert.Equal(text, CryptoSerializer.DecryptBinaryFileToString(path, CryptoAlgorithm.DES, key, iv));
        }
    }
}
