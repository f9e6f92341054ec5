/*
 * Packs long formula texts for storage and unpacks them. Encode takes the UTF-8 bytes, compresses
 * them with Deflate, converts them to Base64 and puts the marker in front. Decode reverses this
 * only for text that starts with the marker.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Act.DataTransfer
{
	/// <summary>
	/// Storage encoding of long formula texts: compressed, Base64, behind a marker.
	/// </summary>
	public class StringHelper
	{
		const string Marker = "#DEFLATE#";

		public static string Encode(ref string text)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			using (MemoryStream ms = new MemoryStream())
			{
				// The inner using closes the Deflate stream before ms.ToArray, which flushes the
				// last compressed block into the buffer.
				using (DeflateStream deflate = new DeflateStream(ms, CompressionMode.Compress))
					deflate.Write(bytes, 0, bytes.Length);
				return Marker + Convert.ToBase64String(ms.ToArray());
			}
		}

		public static string Decode(string text)
		{
			// Null and unmarked text are returned as they are, so stored plain text still reads
			// back.
			if (text == null || !text.StartsWith(Marker)) return text;
			using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(text.Substring(Marker.Length))))
			using (DeflateStream deflate = new DeflateStream(ms, CompressionMode.Decompress))
			using (StreamReader reader = new StreamReader(deflate, Encoding.UTF8))
				return reader.ReadToEnd();
		}
	}

	/// <summary>Lookup tables kept between calls.</summary>
	public class FieldSettingLookups
	{
		public static System.Collections.Hashtable IndexTable = null;
	}

	public delegate object ObjectTransform(object value);
}
