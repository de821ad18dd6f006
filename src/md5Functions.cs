using System.Security.Cryptography;
using System.Text;

/// <summary>
/// MD5 helper for request hashes.
/// </summary>
public class md5Functions {
	/// <summary>
	/// Lower-case hex MD5 of the UTF-8 bytes of strToEncrypt.
	/// </summary>
	public static string Md5Sum(string strToEncrypt) {
		byte[] hashBytes = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(strToEncrypt));
		StringBuilder hash = new StringBuilder();
		for(int a = 0; a < hashBytes.Length; a++) {
			hash.Append(hashBytes[a].ToString("x2"));
		}
		return hash.ToString();
	}
}
