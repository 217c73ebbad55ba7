/*
 * The MD5 of a string (its UTF-8 bytes) as 32 lower-case hex digits.
 */
using System.Security.Cryptography;
using System.Text;

public class Md5
{
	public static string Md5Sum(string strToEncrypt)
	{
		byte[] hashBytes = MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt));
		StringBuilder hashString = new StringBuilder(32);
		for (int i = 0; i < hashBytes.Length; i++)
		{
			hashString.Append(hashBytes[i].ToString("x2"));
		}
		return hashString.ToString();
	}
}
