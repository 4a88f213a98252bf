/*
 * Gets the shell icon for a file extension. It writes a one-byte temporary file with that
 * extension, asks SHGetFileInfo for the file's icon and deletes the file afterwards. The large
 * size is used unless a size is passed.
 */
using System;
using System.Runtime.InteropServices;

namespace CALVADOR.FileTranferBox
{
	public class IconExtractor
	{
		#region dllImports
		const uint SHGFI_ICON = 0x000000100;     // get icon
		const uint SHGFI_LARGEICON = 0x000000000;     // get large icon
		const uint SHGFI_SMALLICON = 0x000000001;     // get small icon

		[DllImport("shell32.dll")]
		static extern IntPtr SHGetFileInfo(
			string pszPath, 
			uint dwFileAttributes,
			ref SHFILEINFO psfi, 
			uint cbSizeFileInfo, 
			uint uFlags
			);
		#endregion
		#region Structs
		/// <summary>
		/// Mirrors the Win32 SHFILEINFO layout. Marshal.SizeOf of this struct is passed as the
		/// buffer size.
		/// </summary>
		struct SHFILEINFO
		{
			public IntPtr hIcon;
			public IntPtr iIcon;
			public uint dwAttributes;
			[MarshalAs( UnmanagedType.ByValTStr, SizeConst = 260 )]
			public string szDisplayName;
			[MarshalAs( UnmanagedType.ByValTStr, SizeConst = 80 )]
			public string szTypeName;
		};
		#endregion
		#region Extract
		public static System.Drawing.Icon Extract(string extension,IconSize Size)
		{
			// Create temporary file.
			string tempFilename = System.IO.Path.GetTempPath() + System.Guid.NewGuid().ToString("N") + extension;

			// Gets Icon
			SHFILEINFO shinfo;

			try
			{
				// The file is written first because the call passes no flag that lets the shell
				// work from the name alone.
				System.IO.File.WriteAllBytes(tempFilename, new byte[1]);

				shinfo = new SHFILEINFO();
				// The large-icon flag is zero, so large uses SHGFI_ICON alone and other sizes add
				// the small flag.
				if(Size == IconSize.Large)
				{
					SHGetFileInfo(tempFilename, 0, ref shinfo,(uint) Marshal.SizeOf(shinfo),SHGFI_ICON);
				}
				else
				{
					SHGetFileInfo(tempFilename, 0, ref shinfo,(uint) Marshal.SizeOf(shinfo),SHGFI_ICON | SHGFI_SMALLICON);
				}
				// Read icon and return it
				return System.Drawing.Icon.FromHandle(shinfo.hIcon);
			}
			finally
			{
				// Clean up
				try
				{
					// Any error while deleting is swallowed, so it neither replaces the returned
					// icon nor hides an earlier exception.
					System.IO.File.Delete(tempFilename);
				}
				catch{}
			}
		}
		public static System.Drawing.Icon Extract(string extension)
		{
			return Extract(extension,IconSize.Large);
		}
		#endregion

	}
}
