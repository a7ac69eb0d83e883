/*
 * Encrypts and decrypts strings with TripleDES in ECB mode with PKCS7 padding, exchanging
 * ciphertext as Base64. Both methods derive the key the same way, so text only round-trips when
 * useHashing matches on both sides.
 */
using System;
using System.Security.Cryptography;
using System.Configuration;
using System.Text;

namespace UC_Dynamic
{
  public class CryptorEngine
  {
    /// <summary>
    /// With useHashing, the key is the 16-byte MD5 digest of the key string's UTF-8 bytes. Without
    /// it, the raw UTF-8 bytes are used and must be a valid TripleDES key length, or setting Key
    /// throws. Padding rounds output up to whole 8-byte blocks: a 5-byte input becomes 8 bytes, or
    /// 12 Base64 characters. Unlike in Decrypt, errors here reach the caller.
    /// </summary>
    public static string Encrypt(string toEncrypt, bool useHashing)
    {
      byte[] keyArray;
      byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);
      System.Configuration.AppSettingsReader settingsReader = new AppSettingsReader();
      string key = ("CRYPTOR_KEY_PLACEHOLDER");
      if (useHashing)
      {
        MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
        keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));
        hashmd5.Clear();
      }
      else
        keyArray = UTF8Encoding.UTF8.GetBytes(key);

      TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
      tdes.Key = keyArray;
      tdes.Mode = CipherMode.ECB;
      tdes.Padding = PaddingMode.PKCS7;

      ICryptoTransform cTransform = tdes.CreateEncryptor();
      byte[] resultArray =
        cTransform.TransformFinalBlock(toEncryptArray, 0,
        toEncryptArray.Length);
      tdes.Clear();
      return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }


    /// <summary>
    /// Any failure, such as invalid Base64, a mismatched key or bad padding, is caught and returned
    /// as an empty string.
    /// </summary>
    public static string Decrypt(string cipherString, bool useHashing)
    {
      try
      {
        byte[] keyArray;
        byte[] toEncryptArray = Convert.FromBase64String(cipherString);
        System.Configuration.AppSettingsReader settingsReader = new AppSettingsReader();
        string key = ("CRYPTOR_KEY_PLACEHOLDER");
               if (useHashing)
        {
          MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
          keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));
          hashmd5.Clear();
        }
        else
          keyArray = UTF8Encoding.UTF8.GetBytes(key);

        TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
        tdes.Key = keyArray;
        tdes.Mode = CipherMode.ECB;
        tdes.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = tdes.CreateDecryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        tdes.Clear();
        return UTF8Encoding.UTF8.GetString(resultArray);
      }
      catch
      {
        return "";
      }
    }
  }
}
