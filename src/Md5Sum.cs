using System.Security.Cryptography;
using System.Text;

/// <summary>
/// MD5 digest of a string as 32 lowercase hex digits (the form PHP's md5() gives the backend);
/// the request keys are built with it. Callers use the names Hash and chq.
/// </summary>
public class Md5Sum
{
	public static string Hash(string strToEncrypt)
	{
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt));
		StringBuilder hex = new StringBuilder();
		foreach (byte b in hash)
			hex.Append(b.ToString("x2"));
		return hex.ToString();
	}

	public static string chq(string strToEncrypt)
	{
		return Hash(strToEncrypt);
	}
}
