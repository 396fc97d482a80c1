/*
 * Declares, through P/Invoke, the Win32 calls and constants the dock uses. They cover reading and
 * setting a window's extended style, fetching a file's shell icon into SHFILEINFO, and reading the
 * high-resolution performance counter.
 */
using System;
using System.Runtime.InteropServices;

namespace WinPridaraDock
{
	/// <summary>
	/// Class which contains all external Win32 API calls used by WinPridaraDock
	/// </summary>
	public class Win32
	{
		// ================================================================
		// CONSTANTS
		// ================================================================

		// Constants used for SHGetFileInfo
    	public const uint SHGFI_ICON				= 0x000000100;     // get icon
		/// <summary>
		/// This flag is zero, so SHGFI_ICON returns a large icon unless SHGFI_SMALLICON is ORed in.
		/// </summary>
		public const uint SHGFI_LARGEICON	    = 0x000000000;     // get large icon
		public const uint SHGFI_SMALLICON 		= 0x000000001;     // get small icon

		// ================================================================
		// IMPORTED EXTERN METHODS
		// ================================================================
		[DllImport("user32.dll")]
		public static extern int SetWindowLong(
			IntPtr window, 
			int index, 
			int value
			);

		[DllImport("user32.dll")]
		public static extern int GetWindowLong(
			IntPtr window, 
			int index
			);

		/// <summary>
		/// cbSizeFileInfo is the byte size of the struct passed by ref, as given by Marshal.SizeOf.
		/// </summary>
		[DllImport("shell32.dll")]
		public static extern IntPtr SHGetFileInfo(
			string pszPath, 
			uint dwFileAttributes, 
			ref SHFILEINFO psfi, 
			uint cbSizeFileInfo, uint uFlags
			);

		[DllImport("Kernel32.dll")]
		public static extern bool QueryPerformanceCounter(
			out long lpPerformanceCount
			);
		/// <summary>
		/// Counter ticks divided by this frequency give seconds; 3,000,000 ticks at 1,000,000 per
		/// second is 3 s.
		/// </summary>
		[DllImport("Kernel32.dll")]
		public static extern bool QueryPerformanceFrequency(
			out long lpFrequency
			);

		// ================================================================
		// WINDOW STYLE CONSTANTS
		// ================================================================
		// Window extended style flags
		public const int GWL_EXSTYLE = -20;
		/// <summary>
		/// WS_EX_TOOLWINDOW keeps a window off the taskbar and Alt+Tab, while WS_EX_APPWINDOW puts
		/// one on the taskbar.
		/// </summary>
		public const int WS_EX_TOOLWINDOW = 0x00000080;
		public const int WS_EX_APPWINDOW = 0x00040000;
	};

	// ================================================================
	// FILE INFORMATION STRUCT
	// ================================================================
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	public struct SHFILEINFO
	{
	   public IntPtr hIcon;
	   public IntPtr iIcon;
	   public uint dwAttributes;
	   /// <summary>
	   /// ByValTStr with 260 characters lays the path buffer out inline at the MAX_PATH size the
	   /// shell struct uses, and CharSet.Auto picks the Unicode form on current Windows.
	   /// </summary>
	   [MarshalAs(UnmanagedType.ByValTStr,SizeConst=260)]
	   public string szDisplayName;
	   [MarshalAs(UnmanagedType.ByValTStr,SizeConst=80)]
	   public string szTypeName;
	};
}
