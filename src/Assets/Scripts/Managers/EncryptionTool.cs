/*
 * Encrypts a string to Base64 text with Triple DES and decrypts it back. Both directions derive
 * the cipher key the same way from a key string: UTF-8 bytes hashed with MD5, which gives the
 * 16-byte key Triple DES accepts. ECB mode with PKCS7 padding needs no IV, so the key string alone
 * is enough to decrypt. Encryption lets errors propagate, while decryption logs them and returns
 * an empty string.
 */
using System.Text;
using System.Security.Cryptography;
using System;
using UnityEngine;

public class EncryptionTool
{
    public static string EncryptString(string str, string key)
    {
        byte[] keyArray;
        UTF8Encoding utf8 = new UTF8Encoding();
        byte[] toEncryptArray = utf8.GetBytes(str);
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        keyArray = md5.ComputeHash(utf8.GetBytes(key));
        TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
        tdes.Key = keyArray;
        tdes.Mode = CipherMode.ECB;
        tdes.Padding = PaddingMode.PKCS7;
        ICryptoTransform cTransform = tdes.CreateEncryptor();
        try
        {

            // PKCS7 pads to a multiple of 8 bytes, so a 5-byte string becomes 8 cipher bytes and
            // then 12 Base64 characters.
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }
        finally
        {
            // Runs whether or not the transform succeeded.
            tdes.Clear();
            md5.Clear();
        }
    }

    /// 解密字符串
    /// 待解密字符串
    /// 解密秘钥
    /// 解密后的字符串
    public static string DecryptString(string str, string key)
    {
        byte[] keyArray;
        UTF8Encoding utf8 = new UTF8Encoding();
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        keyArray = md5.ComputeHash(utf8.GetBytes(key));
        TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
        tdes.Key = keyArray;
        tdes.Mode = CipherMode.ECB;
        tdes.Padding = PaddingMode.PKCS7;
        ICryptoTransform cTransform = tdes.CreateDecryptor();
        try
        {
            byte[] toEncryptArray = Convert.FromBase64String(str);
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            
            return utf8.GetString(resultArray);
        }
        catch(Exception e)
        {
            // Bad Base64, a different key or broken padding all end here, so an empty result may
            // mean either an empty plaintext or a failure.
            Debug.LogError("DecryptString failed. return empty string." + e.Message);

            return "";

        }
        finally
        {
            tdes.Clear();
            md5.Clear();
        }
    }
}
