using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Norrato.TOFDS.GlobalObject
{
	/// <summary>
	/// Places data on the clipboard through Win32 calls, with the desktop window as the owner.
	/// </summary>
	public class NativeClipboard
	{
		#region External Functions

		[DllImport("user32")]
		private static extern bool EmptyClipboard();
		[DllImport("user32", EntryPoint = "RegisterClipboardFormatA")]
		private static extern uint RegisterClipboardFormat([MarshalAs(UnmanagedType.LPStr)] string lpString);
		[DllImport("user32")]
		private static extern IntPtr SetClipboardData(int wFormat, IntPtr hMem);
		[DllImport("user32")]
		private static extern IntPtr GetClipboardData(int wFormat);
		[DllImport("user32", EntryPoint = "GetClipboardFormatNameA")]
		private static extern int GetClipboardFormatName(
		int wFormat, [MarshalAs(UnmanagedType.LPStr)] System.Text.StringBuilder lpString, int nMaxCount);
		[DllImport("user32")]
		private static extern int CloseClipboard();
		[DllImport("user32")]
		private static extern int OpenClipboard(IntPtr hwnd);
		[DllImport("user32")]
		private static extern int EnumClipboardFormats(int wFormat);
		[DllImport("user32")]
		private static extern IntPtr GetDesktopWindow();
		[DllImport("gdi32")]
		private static extern IntPtr CreateCompatibleDC(IntPtr dc);
		[DllImport("gdi32")]
		private static extern int DeleteDC(IntPtr dc);
		[DllImport("gdi32")]
		private static extern int DeleteObject(IntPtr obj);
		[DllImport("gdi32")]
		private static extern IntPtr CreateCompatibleBitmap(IntPtr hDC, int Width, int Height);
		[DllImport("gdi32")]
		private static extern IntPtr SelectObject(IntPtr memDC, IntPtr memBM);
		[DllImport("gdi32")]
		private static extern int BitBlt(IntPtr destDC, int x, int y, int w, int h, IntPtr srcDC, int sx, int sy, uint flags);

		#endregion

		#region Clipboard Functions

		public static void SetData(string sFormat, object objData)
		{
			// If the clipboard cannot be opened, nothing is written and no error is raised.
			if (OpenClipboard(GetDesktopWindow()) == 0) return;
			try
			{

			IntPtr ptrData = IntPtr.Zero;

			if ((string.Compare(sFormat, DataFormats.Rtf) == 0) ||
				(string.Compare(sFormat, DataFormats.Text) == 0))
			{
				// Rich text and plain text are both written as ANSI bytes.
				ptrData = Marshal.StringToHGlobalAnsi(objData.ToString());
			}
			else if (string.Compare(sFormat, DataFormats.UnicodeText) == 0)
			{
				ptrData = Marshal.StringToHGlobalUni(objData.ToString());
			}
			else if (string.Compare(sFormat, DataFormats.Bitmap) == 0)
			{
				Bitmap bitmap = (Bitmap)objData;

				IntPtr hdcDesktopSrc = IntPtr.Zero;
				IntPtr hdcDestSrc = IntPtr.Zero;
				IntPtr hBitmaps = IntPtr.Zero;
				Graphics g1Dest = null;
				try
				{
					// get a reference to the current desktop window device context
					IntPtr hwndDesktop = GetDesktopWindow();
					g1Dest = Graphics.FromHwnd(hwndDesktop);
					hdcDesktopSrc = g1Dest.GetHdc();

					// create a device context we can copy to
					hdcDestSrc = CreateCompatibleDC(hdcDesktopSrc);

					// get a bitmap handle to the device context we just created
					hBitmaps = CreateCompatibleBitmap(hdcDesktopSrc, bitmap.Width, bitmap.Height);
					// The memory bitmap handle itself is what goes on the clipboard, so it must
					// not be deleted once SetClipboardData succeeds.
					ptrData = hBitmaps;

					// select the bitmaps into the device contexts
					IntPtr hOld = SelectObject(hdcDestSrc, ptrData);

					// get a device context for the source bitmap
					Graphics g1 = null;
					IntPtr hdcSrc = IntPtr.Zero;
					IntPtr hBitmap = IntPtr.Zero;
					try
					{
						// get a .NET graphics object from the source bitmap
						g1 = Graphics.FromImage(bitmap);

						// get the device context from the graphics object
						hdcSrc = g1.GetHdc();
						hBitmap = bitmap.GetHbitmap();

						// select the bitmap object
						IntPtr hOlds = SelectObject(hdcSrc, hBitmap);

						// copy image from the bitmap device context to memory device context
						BitBlt(hdcDestSrc, 0, 0, bitmap.Width, bitmap.Height, hdcSrc, 0, 0, 0x00CC0020 /*SRCCOPY*/);
					}
					finally
					{
						// release the device context if we have one
						if (hdcSrc != IntPtr.Zero)
							g1.ReleaseHdc(hdcSrc);

						// delete the source bitmap handle if we have one
						if (hBitmap != IntPtr.Zero)
							DeleteObject(hBitmap);
					}
				}
				finally
				{
					// release the device context if we have one
					if (hdcDesktopSrc != IntPtr.Zero)
						g1Dest.ReleaseHdc();

					// delete the memory device context if we have one
					if (hdcDestSrc != IntPtr.Zero)
						DeleteDC(hdcDestSrc);
				}
			}
			else
			{
				// Any other format is stored as a BinaryFormatter stream, so the object must be
				// serializable and any reader must deserialize it the same way.
				IFormatter fmt = new BinaryFormatter();
				MemoryStream stream = new MemoryStream();
				fmt.Serialize(stream, objData);
				IntPtr ptrSerializedData = Marshal.AllocHGlobal((int)stream.Length);
				ptrData = ptrSerializedData;
				Marshal.Copy(stream.ToArray(), 0, ptrSerializedData, (int)stream.Length);
				stream.Close();
			}

			// Text, UnicodeText and Bitmap use the standard clipboard format numbers; other names
			// get a registered format.
			int iFormat = (int)RegisterClipboardFormat(sFormat);
            if (string.Compare(sFormat, DataFormats.Text) == 0)
                iFormat = 1;
            else if (string.Compare(sFormat, DataFormats.UnicodeText) == 0)
                iFormat = 13;
            else
                iFormat = (string.Compare(sFormat, DataFormats.Bitmap) == 0) ? 2 : iFormat;

			// On success the system owns the memory; only on failure is it released here, by the
			// method that fits its kind.
			if (SetClipboardData(iFormat, ptrData) == IntPtr.Zero)
			{
				if (string.Compare(sFormat, DataFormats.Bitmap) == 0)
					DeleteObject(ptrData);
				else
					Marshal.FreeHGlobal(ptrData);
			}
			}
			finally
			{
				CloseClipboard();
			}
		}

		public static void Empty()
		{
			// The clipboard is closed again once it has been emptied.
			if (OpenClipboard(GetDesktopWindow()) != 0)
			{
				EmptyClipboard();
				CloseClipboard();
			}
		}

		#endregion

		#region Clipboard Properties

		public static string[] Formats
		{
			get
			{
				List<String> formatList = new List<string>();
				if (OpenClipboard(GetDesktopWindow()) != 0)
				{
					// Enumeration starts from zero and continues until zero is returned. Standard
					// formats have no registered name, so they appear as empty strings.
					int nFormat = EnumClipboardFormats(0);
					if (nFormat != 0)
					{
						do
						{
							StringBuilder format = new StringBuilder(256);
							GetClipboardFormatName(nFormat, format, 256);
							formatList.Add(format.ToString());
							nFormat = EnumClipboardFormats(nFormat);
						} while (nFormat != 0);
					}
					CloseClipboard();
				}
				return formatList.ToArray();
			}
		}

		#endregion
	}
}
