/*
 * Reads and writes text files kept encrypted with CSCipher, taking the key and IV from
 * GameSettings.Instance on each call. Text is UTF-8, and the zero bytes that decryption leaves
 * after the text are trimmed off on read.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using VOCADOL;

public class CFile
{
	public static string ReadAllText(string path)
	{
		byte[] binaryReadBuff = File.ReadAllBytes(path);
		CSCipher cipher = new CSCipher(GameSettings.Instance.CipherKey, GameSettings.Instance.CipherIV);
		
		string text = Encoding.UTF8.GetString((byte[])cipher.DecryptRJ256(binaryReadBuff));
		// Zero padding fills the text out to a whole 32-byte block, so those trailing zeros are
		// cut here.
		return text.TrimEnd('\0');
	}
	
	public static String[] ReadAllLine(string path)
	{
		byte[] binaryReadBuff = File.ReadAllBytes(path);
		CSCipher cipher = new CSCipher(GameSettings.Instance.CipherKey, GameSettings.Instance.CipherIV);
		
		String text = Encoding.UTF8.GetString((byte[])cipher.DecryptRJ256(binaryReadBuff)).TrimEnd('\0');
		
		string[] split = text.Split("\n".ToCharArray());
		for ( int i = 0; i < split.Length; ++i )
			split[i] = split[i].TrimEnd();
		
		return split;
	}

	public static void WriteAllText(string path, string contents)
	{
		contents = contents.TrimEnd();
		
		CSCipher cipher = new CSCipher(GameSettings.Instance.CipherKey, GameSettings.Instance.CipherIV);
		byte[] encBuffer = cipher.EncryptRJ256(Encoding.UTF8.GetBytes(contents));
		File.WriteAllBytes(path, encBuffer);
	}

	public static void WriteAllLine(string path, string[] contents)
	{
		string text = string.Empty;
		for ( int i = 0; i < contents.Length; ++i )
		{
			text += contents[i] + "\n";
		}
		// This removes the final '\n', so reading the file back gives no empty last line.
		text = text.TrimEnd();
		
		CSCipher cipher = new CSCipher(GameSettings.Instance.CipherKey, GameSettings.Instance.CipherIV);
		byte[] encBuffer = cipher.EncryptRJ256(Encoding.UTF8.GetBytes(text));
		File.WriteAllBytes(path, encBuffer);
	}
}
