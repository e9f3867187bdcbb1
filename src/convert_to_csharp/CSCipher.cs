/*
 * Wraps Rijndael in CBC mode with zero padding to encrypt byte arrays or Base64 strings. The key
 * and IV are UTF-8 strings given once to the constructor and reused on every call.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

public class CSCipher
{
    private RijndaelManaged mRijndael;
    private byte[] mKey;
    private byte[] mInitializationVector;

	public CSCipher(string prm_key, string prm_iv)
	{
        mRijndael = new RijndaelManaged();
		mRijndael.Padding = PaddingMode.Zeros;
		mRijndael.Mode = CipherMode.CBC;
		// A 256-bit block makes this Rijndael rather than AES, so the IV string must encode to 32
		// bytes.
		mRijndael.KeySize = 256;
		mRijndael.BlockSize = 256;

        mKey = new byte[0];
        mInitializationVector = new byte[0];
		
        mKey = Encoding.UTF8.GetBytes(prm_key);
        mInitializationVector = Encoding.UTF8.GetBytes(prm_iv);
    }

	public byte[] EncryptRJ256(byte[] toEncrypt)
	{
		ICryptoTransform encryptor = mRijndael.CreateEncryptor(mKey, mInitializationVector);
		
		MemoryStream msEncrypt = new MemoryStream();
		CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write);
		csEncrypt.Write(toEncrypt, 0, toEncrypt.Length);
		// This writes out the last zero-padded block; calling ToArray before this line would miss
		// it.
		csEncrypt.FlushFinalBlock();

	    byte[] encrypted = msEncrypt.ToArray();
        csEncrypt.Close();
        msEncrypt.Close();
		
		return encrypted;
	}
	
	public byte[] DecryptRJ256(byte[] sEncrypted)
	{
		ICryptoTransform decryptor = mRijndael.CreateDecryptor(mKey, mInitializationVector);

		MemoryStream msDecrypt = new MemoryStream(sEncrypted);
		CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read);

		// Zero padding keeps the ciphertext a multiple of 32 bytes and never shorter than the
		// plain text. For example, 40 bytes of text give 64 bytes of ciphertext, so this buffer
		// ends in 24 zero bytes that callers trim.
		byte[] inbuffer = new byte[sEncrypted.Length];
		csDecrypt.Read(inbuffer, 0, inbuffer.Length);

		csDecrypt.Close();
		msDecrypt.Close();

		return inbuffer;
	}

    
    public string EncryptRJ256(string prm_text_to_encrypt)
    {
        return System.Convert.ToBase64String(
			EncryptRJ256(Encoding.UTF8.GetBytes(prm_text_to_encrypt)) );
    }

    public string DecryptRJ256(string prm_text_to_decrypt)
    {
        string s = Encoding.UTF8.GetString(
			DecryptRJ256(System.Convert.FromBase64String(prm_text_to_decrypt)) );
		
		s = s.TrimEnd('\0');
		
		return s;
    }
}
