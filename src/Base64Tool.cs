/*
 * Converts strings to and from Base64 through UTF-8. Encoding returns the Base64 text either as
 * bytes or as a string. Decoding also turns Python-style single quotes into double quotes, and
 * ReplaceError removes the quotes around braces and every backslash.
 */
using System;
using System.Text;
using System.Security.Cryptography;

public class Base64Tool
{
    public Base64Tool()
    {
        
    }

    //Base64 encoding.
    public static byte[] Encoding(string encoding)
    {
        byte[] encbuff1 = System.Text.Encoding.UTF8.GetBytes(encoding);
        return System.Text.Encoding.UTF8.GetBytes(System.Convert.ToBase64String(encbuff1));
    }
    
    //Base64 decoding.
    public static string Decoding(string decoding)
    {
        byte[] decbuff1 = System.Convert.FromBase64String(decoding);
        // The order matters here: u' becomes ' first, so the next replace turns it into a plain
        // double quote. For example, {u'a': 1} becomes {"a": 1}.
        string decodeValue = System.Text.Encoding.UTF8.GetString(decbuff1).Replace("u'", "'").Replace("'", "\"");
        return decodeValue;
    }


    //Base64 encoding.
    public static string EncodingToUTF8(string encoding)
    {
        byte[] encbuff1 = Encoding(encoding);
        string encoding2 = string.Empty;
        if(encbuff1 != null) {
            encoding2 = System.Text.Encoding.UTF8.GetString(encbuff1);
        }
		return encoding2;
    }

	public static string ReplaceError(string decoding){
		return decoding.Replace("\"{", "{").Replace("}\"", "}").Replace("\\", string.Empty);
	}
}
