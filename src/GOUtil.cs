using System.Security.Cryptography;
using System.Text;

public class GOUtil
{
	/// <summary>
	/// Lower-case hex MD5 of the UTF-8 text.
	/// </summary>
	public static string Md5Sum(string strToEncrypt)
	{
		byte[] hashBytes = MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt));
		return System.Convert.ToHexStringLower(hashBytes);
	}
}
