/*
 * Gathers Win32 message and virtual-key constants with user32 P/Invoke declarations, as static
 * members of a class that cannot be instantiated.
 */
using System.Runtime.InteropServices;

namespace Act.DataTransfer
{
	public class NativeMethods
	{
		public struct CharRange
		{
			public int Min;
			public int Max;
		}

		public const int MaxBufferSize = 1024;
		public const int WmPaint = 15;
		public const int WmKeyDown = 256;

		public const int WmKeyUp = 257;
		public const int WmChar = 258;

		public const int WmPaste = 770;
		public const int EmSetLangOptions = 1144;
		public const int EmGetLangOptions = 1145;

		public const int VkControl = 17;
		public const int VkUp = 38;
		public const int VkDown = 40;
		public const int VkNumLock = 144;

		public const short HitTestClient = 0x0001;
		public const short SwpShowWindow = 0x40;
		/// <summary>
		/// SendMessage waits for the target window procedure and returns its result, while
		/// PostMessage only queues the message and returns at once.
		/// </summary>
		[DllImport("user32", EntryPoint="SendMessage")]
		public static extern int SendMessage(nint hWnd, int msg, int wParam, nint lParam);

		[DllImport("user32", EntryPoint="PostMessage")]
		public static extern int PostMessage(nint hWnd, int msg, int wParam, int lParam);

		/// <summary>
		/// The returned short is negative, with its high-order bit set, while the key is held down.
		/// </summary>
		[DllImport("user32", EntryPoint="GetKeyState")]
		public static extern short GetKeyState(int virtualKey);

		[DllImport("user32", EntryPoint="LockWindowUpdate")]
		public static extern int LockWindowUpdate(nint hWnd);

		/// <summary>
		/// The private constructor prevents instances.
		/// </summary>
		NativeMethods() { }
	}
}
