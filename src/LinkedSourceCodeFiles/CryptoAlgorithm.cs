/*
 * Lists the symmetric ciphers a caller can pick, with None as zero.
 */
using System.Security;
using System.Security.Cryptography;

namespace Sage.LinkedSourceCodeFiles
{
    enum CryptoAlgorithm
    {
        None = 0,
        DES = 1,
        RC2 = 2,
        Rijndael = 3,
        TripleDES = 4
    }
}
