/*
 * A string is signed with the MD5 of data followed by key, written as 32 lowercase hex characters.
 * HashCheck treats the first 32 characters as that digest, recomputes it over the rest and
 * compares, and strings shorter than 32 fail. HashStrip returns the rest.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

public static class CryptoMd5
{
	private const int m_nHashLength = 32;
	
	public static string HashCreate(string p_sData, string p_sKey)
	{
		byte[] l_Hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(p_sData + p_sKey));
		StringBuilder l_Sb = new StringBuilder();
		foreach(byte l_Byte in l_Hash)
			l_Sb.Append(l_Byte.ToString("x2"));
		return l_Sb.ToString();
	}
	
	public static bool HashCheck(string p_sSigned, string p_sKey)
	{
		return p_sSigned.Length >= m_nHashLength && p_sSigned.Substring(0, m_nHashLength) == HashCreate(HashStrip(p_sSigned), p_sKey);
	}
	
	public static string HashStrip(string p_sSigned)
	{
		return p_sSigned.Substring(m_nHashLength);
	}
}
