namespace App.Localization
{
	/// <summary>
	/// The code's own hider of strings. It is NOT decoded here: DecodeString returns the text it
	/// is given unchanged, so every hidden string stays hidden (mostly empty) and what rests on
	/// one does not work.
	/// </summary>
	public static class StringDecoder
	{
		public static string DecodeString(string text, int key)
		{
			return text;
		}
	}
}
