/*
 * The name Email uses for the hex MD5 of a string; the work is Md5.Md5Sum's.
 */
public class MD5Helper
{
	public static string GetMd5Hash(string input)
	{
		return Md5.Md5Sum(input);
	}
}
