/*
 * Turns an int, float, array or string into text, with arrays joined by commas. It encrypts that
 * text with DES in CBC mode, using a key derived from the password by Rfc2898DeriveBytes, salted
 * with the random IV. The output is Base64 of the IV followed by the ciphertext. TryDecrypt reads
 * the IV back, derives the same key and returns the text, or false on any failure.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using UnityEngine;

public class Encryption : MonoBehaviour
{
    const int iterations = 1000;

    public static string Encrypt(int data, string password)
    {
        return Encrypt(data.ToString(), password);
    }

    public static string Encrypt(int[] data, string password)
    {
        return Encrypt(string.Join(",", new List<int>(data).ConvertAll<string>(delegate (int i) { return i.ToString(); }).ToArray()), password);
    }

    public static string Encrypt(float data, string password)
    {
        return Encrypt(data.ToString(), password);
    }

    public static string Encrypt(float[] data, string password)
    {
        return Encrypt(string.Join(",", new List<float>(data).ConvertAll<string>(delegate (float i) { return i.ToString(System.Globalization.CultureInfo.InvariantCulture); }).ToArray()), password);
    }

    public static string Encrypt(string[] data, string password)
    {
        return Encrypt(string.Join(",", data), password);
    }

    public static string Encrypt(string data, string password)
    {
        DESCryptoServiceProvider des = new DESCryptoServiceProvider
        {
            Mode = CipherMode.CBC,
            Padding = PaddingMode.PKCS7
        };

        // A fresh random IV per call also salts the key derivation, so the same input and password
        // give different output each time.
        des.GenerateIV();

        Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(password, des.IV, iterations);

        // 8 bytes is the DES key size.
        byte[] key = pdb.GetBytes(8);

        using (MemoryStream ms = new MemoryStream())
        {
            using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(key, des.IV), CryptoStreamMode.Write))
            {
                // The IV goes straight into the output ahead of any ciphertext; TryDecrypt reads
                // it back as the first 8 bytes.
                ms.Write(des.IV, 0, des.IV.Length);

                byte[] data_bytes = Encoding.UTF8.GetBytes(data);

                cs.Write(data_bytes, 0, data_bytes.Length);
                // Writes the padded final block; without it, the last block would be missing from
                // ms.ToArray.
                cs.FlushFinalBlock();

                return Convert.ToBase64String(ms.ToArray());
            }
        }
    }

    public static bool TryDecrypt(string data, string password, out string decryptedData)
    {
        // Null or empty input or password fails at once, with an empty result.
        if (string.IsNullOrEmpty(data) || string.IsNullOrEmpty(password))
        {
            decryptedData = string.Empty;
            return false;
        }

        try
        {
            byte[] data_bytes = Convert.FromBase64String(data);

            using (MemoryStream ms = new MemoryStream(data_bytes))
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider
                {
                    Mode = CipherMode.CBC,
                    Padding = PaddingMode.PKCS7
                };

                byte[] iv_bytes = new byte[8];

                // After this read, the stream is positioned at the ciphertext, which the
                // CryptoStream below consumes.
                ms.Read(iv_bytes, 0, iv_bytes.Length);

                Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(password, iv_bytes, iterations);

                byte[] key = pdb.GetBytes(8);

                using (CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(key, iv_bytes), CryptoStreamMode.Read))
                {
                    using (StreamReader sr = new StreamReader(cs))
                    {
                        // StreamReader defaults to UTF-8, matching the encoding Encrypt used.
                        decryptedData = sr.ReadToEnd();
                        return true;
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Bad Base64, a wrong password that breaks the padding check, or any other exception
            // lands here and is logged instead of thrown.
            Debug.LogError(e);

            decryptedData = string.Empty;
            return false;
        }
    }
}
