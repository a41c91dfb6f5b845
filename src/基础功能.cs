/*
 * Reads and writes registry values under a given key or the current user hive, compares and
 * searches byte arrays four bytes at a time through pointers, and converts images to and from JPEG
 * bytes. The registry helpers catch exceptions and report failure as an empty string, null or
 * false, or not at all.
 */
using System;
using System.Data;
using System.IO;
using Microsoft.Win32;
using System.Drawing;
using System.Drawing.Imaging;


public static class 基础功能
{ 

	public static string 注册项取软件路径(RegistryKey k,
		string 路径, string 文件夹名, string 软件名)
	{
		// An empty registry value leaves Path.Combine returning only 软件名.
		return Path.Combine(取注册项值(k, 路径,
					文件夹名), 软件名);
	}

	public static string 读注册项值(string 项, string 名)
	{
		return 取注册项值(Registry.CurrentUser, 项, 名);
	}
	public static bool 写注册项值(string 项, string 名, object value)
	{
		return 写注册项值(Registry.CurrentUser, 项, 名, value);
	}
	public static bool 写注册项值(RegistryKey k, string 项, string 名, object value)
	{
		// A missing subkey is created with read/write access to its subtree; only an exception
		// from SetValue turns into false.
		RegistryKey rk = k.OpenSubKey(项, true);
		if (rk == null)
		{
			rk = k.CreateSubKey(项, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryOptions.None);
		}
		using (rk)
		{
			try
			{
				rk.SetValue(名, value);
				return true;
			}
			catch (Exception)
			{
			}
		}
		return false;
	}

	public static string 取注册项值(RegistryKey k, string 项, string 名)
	{
		using (RegistryKey rk = k.OpenSubKey(项, false))
		{
			try
			{
				if (rk == null) return "";
				// A missing value makes GetValue return null, so ToString throws and the catch
				// yields "".
				return rk.GetValue(名).ToString();
			}
			catch
			{
			}
		}
		return "";
	}
	public static object 取注册项(string 项, string 名)
	{
		try
		{
			using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(项, false))
			{
				// A missing subkey leaves rk null; the exception from GetValue is caught and null
				// comes back.
				return rk.GetValue(名);
			}
		}
		catch (Exception)
		{
		}
		return null;
	}
	//删除注册表记录，无功能返回。
	public static void 删除注册项值(string 项, string 名)
	{
		using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(项, true))
		{
			try
			{
				if (rk == null) return;
				rk.DeleteValue(名);
			}
			catch
			{
			}
		}
	}

	/// <summary>
	/// A null array orders before a non-null one, and a shorter array before a longer one.
	/// Otherwise this returns the difference of the first unequal word read, so only zero versus
	/// non-zero and the sign carry meaning.
	/// </summary>
	public static unsafe int 比较(byte[] bs1, byte[] bs2)
	{
		if (bs1 == null)
		{
			if (bs2 == null) { return 0; }
			return -1;
		}
		else if (bs2 == null) { return 1; }
		// Equal lengths keep every read below inside both arrays; two empty arrays are equal.
		if (bs1.Length != bs2.Length || bs1.Length == 0) { return bs1.Length - bs2.Length; }
		fixed (byte* p1 = bs1, p2 = bs2)
		{
			if (bs1.Length < 4)
			{
				int r = bs1.Length % 4;
				if (r == 1) { return *p1 - *p2; }
				if (r == 2) { return *(short*)p1 - *(short*)p2; }
				int a = *(short*)p1 - *(short*)p2;
				if (a != 0) { return a; }
				return p1[2] - p2[2];
			}
			// Word reads start at Length % 4 so the last one ends at the array end, and the final
			// read at offset 0 covers the leading bytes; for 6 bytes this compares bytes 2–5, then
			// 0–3.
			for (int i = bs1.Length % 4; i < bs1.Length; i += 4)
			{
				int v = (*(int*)(p1 + i)) - (*(int*)(p2 + i));
				if (v != 0) { return v; }
			}
			return (*(int*)p1) - (*(int*)p2);
		}
	}
	private static bool 包含检查(byte[] bs1, byte[] bs2)
	{
		if (bs1 == null) { return false; }
		if (bs2 == null) { return false; }
		if (bs1.Length == 0) { return false; }
		if (bs1.Length < bs2.Length) { return false; }
		return true;
	}
	public static bool 包含(this byte[] bs1, byte[] bs2)
	{
		if (bs1 == null) { return false; }
		if (bs2 == null) { return false; }
		if (bs1.Length == 0) { return false; }
		if (bs1.Length < bs2.Length) { return false; }
		byte b = bs2[0];
		// i is the last start offset where bs2 still fits, 7 for lengths 10 and 3; the cheap
		// first-byte test runs before the full comparison.
		for (int i = bs1.Length - bs2.Length, j = 0; j <= i; j++)
		{
			if (bs1[j] == b && 等于(bs1, j, bs2)) { return true; }
		}
		return false;
	}
	public static bool End包含(this byte[] bs1, byte[] bs2)
	{
		if (bs1 == null) { return false; }
		if (bs2 == null) { return false; }
		if (bs1.Length == 0) { return false; }
		if (bs1.Length < bs2.Length) { return false; }
		return 等于(bs1, bs1.Length - bs2.Length, bs2);
	}
	public static bool Start包含(this byte[] bs1, byte[] bs2)
	{
		if (bs1 == null) { return false; }
		if (bs2 == null) { return false; }
		if (bs1.Length == 0) { return false; }
		if (bs1.Length < bs2.Length) { return false; }
		return 等于(bs1, 0, bs2);
	}

	public static bool 等于(this byte[] bs1, byte[] bs2)
	{
		if (bs1 == bs2) { return true; }
		if (bs1 == null) { return false; }
		if (bs2 == null) { return false; }
		if (bs1.Length != bs2.Length) { return false; }
		if (bs1.Length == 0) { return true; }
		return 等于(bs1, 0, bs2);
	}
	/// <summary>
	/// Callers in this class pass a start that leaves room for all of bs2 inside bs1.
	/// </summary>
	public static unsafe bool 等于(this byte[] bs1, int start, byte[] bs2)
	{
		int v = bs2.Length;
		fixed (byte* bp1 = &bs1[start], bp2 = bs2)
		{
			if (v < 4)
			{
				int r = v % 4;
				if (r == 1) { return *bp1 == *bp2; }
				if (r == 2) { return *(short*)bp1 == *(short*)bp2; }
				return (*(short*)bp1 == *(short*)bp2) && (bp1[2] == bp2[2]);
			}
			// Words are read from offset v-4 downward, and the word at 0 covers bytes left at the
			// front; for 7 bytes it checks 3–6, then 0–3.
			for (int i = v - 4; i >= 0; i -= 4)
			{
				if ((*(int*)(bp1 + i)) != (*(int*)(bp2 + i))) { return false; }
			}
			return (*(int*)bp1) == (*(int*)bp2);
		}
	}
	public static byte[] Bitmap2Bytes(Image bitmap)
	{
		using (MemoryStream ms = new MemoryStream())
		{
			// The image is re-encoded as JPEG whatever its format, and the stream is rewound
			// before copying.
			bitmap.Save(ms, ImageFormat.Jpeg);
			byte[] bt = new Byte[ms.Length];
			ms.Seek(0, SeekOrigin.Begin);
			ms.Read(bt, 0, Convert.ToInt32(ms.Length));
			return bt;
		}
	}
	public static Image Bytes2Bitmap(byte[] data)
	{
		try
		{
			// Unreadable data makes FromStream throw, which becomes a null result.
			return Image.FromStream(new MemoryStream(data));
		}
		catch (Exception)
		{
		}
		return null;
	}
}
