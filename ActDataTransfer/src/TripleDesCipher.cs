/*
 * Encrypts and decrypts ASCII text with Triple DES in CBC mode with PKCS7 padding, deriving the
 * key from a passphrase the same way in both directions so Decrypt reverses Encrypt. Encrypt
 * writes a fresh random IV ahead of the ciphertext and Base64-encodes the two together; Decrypt
 * reads that IV back from the first block before decrypting the rest. ComputeMd5Hex supplies the
 * key material for both.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;

namespace Act.DataTransfer
{
	public class TripleDesCipher
	{
		public TripleDesCipher() {}
		/// <summary>
		/// Encrypts string
		/// </summary>
		/// <param name="stringToEncrypt">string to encrypt</param>
		/// <param name="stringToGenerateKey">string to generate key</param>
		/// <returns>encrypted string</returns>
		public static string Encrypt(string stringToEncrypt, string stringToGenerateKey) 
		{
			// The MD5 hex digest is 32 lowercase characters; the first 24, ASCII-encoded, become
			// the 24-byte Triple DES key. Non-ASCII passphrase characters encode as '?'.
			string key = ComputeMd5Hex(Encoding.ASCII.GetBytes(stringToGenerateKey)).Substring(0,24);
			// Leading and trailing whitespace is dropped here, so it does not come back from
			// Decrypt.
			stringToEncrypt = stringToEncrypt.Trim();
			ASCIIEncoding asciiEncoding = new ASCIIEncoding();
			TripleDES des = TripleDES.Create();
			des.Padding = PaddingMode.PKCS7;
			des.Mode    = CipherMode.CBC;
			des.Key = asciiEncoding.GetBytes(key);
			des.GenerateIV();
			MemoryStream ms = new MemoryStream();
			byte[] iv = des.IV;
			// The IV goes into the buffer before the CryptoStream is attached, so it stays
			// unencrypted at the front of the output where Decrypt expects it.
			ms.Write(iv,0,iv.Length);
			CryptoStream enStream = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
			enStream.Write(asciiEncoding.GetBytes(stringToEncrypt),0,asciiEncoding.GetByteCount(stringToEncrypt));
			// Writes the final padded block; without this call the last block would be missing
			// from ms.
			enStream.FlushFinalBlock();
			// E.g. a 5-character input pads to one 8-byte block, giving 16 bytes with the IV and
			// 24 Base64 characters.
			byte[] encrytedBytes = ms.ToArray();
			ms.Close();
			enStream.Close();	
			return Convert.ToBase64String(encrytedBytes,0,encrytedBytes.GetLength(0)).Trim();
		}
		/// <summary>
		/// Decrypts string
		/// </summary>
		/// <param name="encryptedString"></param>
		/// <param name="stringToGenerateKey"></param>
		/// <returns></returns>
		public static string Decrypt(string encryptedString, string stringToGenerateKey) 
		{
			string key = ComputeMd5Hex(Encoding.ASCII.GetBytes(stringToGenerateKey)).Substring(0,24);
			ASCIIEncoding asciiEncoding = new ASCIIEncoding();
			TripleDES des = TripleDES.Create();
			des.Padding = PaddingMode.PKCS7;
			des.Mode    = CipherMode.CBC;
			des.Key = asciiEncoding.GetBytes(key);
			byte[] encryptedBytes = Convert.FromBase64String(encryptedString);
			int offset = 0;
			// BlockSize is 64 bits, so the IV is the first 8 bytes.
			int ivLength = des.BlockSize / 8;
			// Input shorter than one block has no IV taken from it and is decrypted whole from
			// offset 0.
			if(encryptedBytes.Length >= ivLength) 
			{
				byte[] iv = new byte[ivLength];
				Array.Copy(encryptedBytes, iv, ivLength);
				des.IV = iv;
				offset = ivLength;
			}
			MemoryStream ms = new MemoryStream(encryptedBytes,offset,encryptedBytes.Length - offset);
			ICryptoTransform tripleDESDecrypt = des.CreateDecryptor();
			CryptoStream decStream = new CryptoStream(ms, tripleDESDecrypt, CryptoStreamMode.Read);
			// The reader decodes the plaintext bytes; ASCII text from Encrypt reads back
			// unchanged.
			StreamReader sr = new StreamReader(decStream);
			return sr.ReadToEnd();
		}
		/// <summary>
		/// Computes MD5 Hash
		/// </summary>
		/// <param name="bytesToHash"></param>
		/// <returns></returns>
		public static string ComputeMd5Hex(byte[] bytesToHash) 
		{
			// Returns 32 lowercase hex digits with the dashes from BitConverter removed.
			return BitConverter.ToString(new MD5CryptoServiceProvider().ComputeHash(bytesToHash)).Replace("-","").ToLower();
		}
	}
}
