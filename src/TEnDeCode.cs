/*
 * Hashes UTF-8 text with MD5 into lowercase hex and converts UTF-8 text to and from Base64;
 * verification rehashes the input and compares the result case-insensitively.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System;


public class TEnDeCode : MonoBehaviour
{

	public TEnDeCode ()
	{
	}
	#region MD5
	public static string GeneratorMD5(string iCode)
	{
		using (MD5 md5=MD5.Create())
		{
			return GetMD5Hash(md5,iCode);
		}
	}

	public static bool VerifyMD5Hash(string iInput,string iHash)
	{
		string input=GeneratorMD5(iInput);

		StringComparer comparer=StringComparer.OrdinalIgnoreCase;
		// Ignoring case lets an uppercase hex hash match the lowercase output.
		if (comparer.Compare(input,iHash)==0)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	protected static string GetMD5Hash(MD5 iMD5Hash,string iInput)
	{
		byte[] data = iMD5Hash.ComputeHash(Encoding.UTF8.GetBytes(iInput));
		StringBuilder sBuilder =new StringBuilder();

		for (int i = 0; i < data.Length; i++)
		{
			// The x2 format gives two lowercase hex digits per byte, so the 16 MD5 bytes yield 32
			// characters.
			sBuilder.Append(data[i].ToString("x2"));
		}

		return sBuilder.ToString();
	}
	#endregion

	#region Base64

	public static string Base64Decode(string iCode)
	{
		// Throws FormatException on malformed Base64.
		byte[] orgByte=Convert.FromBase64String(iCode);
		return Encoding.UTF8.GetString(orgByte);
	}

	public static string Base64Encode(string iInput)
	{
		byte[] orgByte=Encoding.UTF8.GetBytes(iInput);
		return Convert.ToBase64String(orgByte);
	}

	#endregion
}
