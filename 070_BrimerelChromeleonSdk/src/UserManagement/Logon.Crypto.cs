using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Brimerel.Torrerix.Sdk.UserManagement
{
  /// <summary>
  /// The encryption of the logon tokens: AES (Rijndael, 256-bit key, random IV ahead of the cipher text) with a
  /// key derived from the salt and the key material.
  /// </summary>
  internal partial class Logon
  {
    private const int KeyDerivationIterations = 1000;

    /// <summary>
    /// The 256-bit key derived (PBKDF2) from <paramref name="keyMaterial"/> and <paramref name="salt"/>.
    /// </summary>
    private static byte[] GetRijndaelManaged( string salt, int keyMaterial)
    {
      using ( var derivation = new Rfc2898DeriveBytes( BitConverter.GetBytes( keyMaterial), Encoding.UTF8.GetBytes( salt), KeyDerivationIterations))
      {
        return derivation.GetBytes( 32);
      }
    }

    private static byte[] Encrypt( byte[] data, byte[] key)
    {
      using ( var rijndael = new RijndaelManaged { Key = key })
      {
        rijndael.GenerateIV();
        using ( var output = new MemoryStream())
        {
          output.Write( rijndael.IV, 0, rijndael.IV.Length);
          using ( var crypto = new CryptoStream( output, rijndael.CreateEncryptor(), CryptoStreamMode.Write))
          {
            crypto.Write( data, 0, data.Length);
          }
          return output.ToArray();
        }
      }
    }

    /// <exception cref="CryptographicException">The data was not encrypted with <paramref name="key"/>.</exception>
    private static byte[] Decrypt( byte[] data, byte[] key)
    {
      using ( var rijndael = new RijndaelManaged { Key = key })
      {
        var iv = new byte[rijndael.BlockSize / 8];
        if ( data.Length < iv.Length)
          throw new CryptographicException( "The data is too short.");
        Array.Copy( data, iv, iv.Length);
        rijndael.IV = iv;
        using ( var output = new MemoryStream())
        {
          using ( var crypto = new CryptoStream( output, rijndael.CreateDecryptor(), CryptoStreamMode.Write))
          {
            crypto.Write( data, iv.Length, data.Length - iv.Length);
          }
          return output.ToArray();
        }
      }
    }
  }
}
