/*
 * Computes MD5 digests of a UTF-8 string or of a file and returns them as uppercase hex byte pairs
 * joined by hyphens, the format BitConverter.ToString produces.
 */
using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// md5转化工具
/// </summary>
public class MD5Utils
{
    /// <summary>
    /// 把字符串转化成成MD5
    /// </summary>
    /// <returns>The string md5.</returns>
    /// <param name="source">Source.</param>
    public static string GetStringMd5(string source)
    {
        HashAlgorithm md5 = new MD5CryptoServiceProvider();

        //STR转ARRAY
        byte[] bstr = System.Text.Encoding.UTF8.GetBytes(source);
        //计算哈希值
        byte[] hash = md5.ComputeHash(bstr, 0, bstr.Length);
        md5.Clear();
        // Example: bytes 0x0A and 0xFF become "0A-FF", so a full 16-byte digest is 47 characters.
        return BitConverter.ToString(hash);
    }

    /// <summary>
    /// 把文件路径转化成MD5
    /// </summary>
    /// <returns>The file md5.</returns>
    /// <param name="filePath">File path.</param>
    public static string GetFileMd5(string filePath)
    {
        // Opens the existing file for reading only, beside any writer; the overload below closes
        // the stream after hashing it.
        return GetFileMd5(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
    }

    /// <summary>
    /// 把文件转化成MD5
    /// </summary>
    /// <returns>The file md5.</returns>
    /// <param name="fs">Fs.</param>
    public static string GetFileMd5(FileStream fs)
    {
        HashAlgorithm md5 = new MD5CryptoServiceProvider();
        try
        {
            byte[] buffer = md5.ComputeHash(fs);
            return BitConverter.ToString(buffer);
        }
        finally
        {
            // Closes the caller's stream, so it cannot be reused after this call.
            fs.Close();
            md5.Clear();
        }
    }
}
