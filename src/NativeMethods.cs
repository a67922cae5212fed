namespace VistaFX
{
	using System;
	using System.Runtime.InteropServices;

	// The Win32 calls that NotificationPanel uses to read the screen's DPI.
	internal static class NativeMethods
	{
		[DllImport("user32.dll")]
		public static extern IntPtr GetDC(int hwnd);

		[DllImport("user32.dll")]
		public static extern int ReleaseDC(int hwnd, IntPtr hdc);

		// nIndex 88 is LOGPIXELSX, 90 is LOGPIXELSY.
		[DllImport("gdi32.dll")]
		public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);
	}
}
