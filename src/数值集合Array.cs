/*
 * A growable bit set over int values: each value maps to the bit at its offset from int.MinValue,
 * so int.MinValue is bit 0 and 0 is bit 2^31, stored 32 bits per int.
 */
using System;

public class 数值集合Array
{
	int[] m_array;
	ulong m_length;
	static int GetArrayLength(ulong n, ulong div)
	{
		if(n <= 0)
		{
			return 0;
		}
		// Rounds up, so 33 bits need 2 ints.
		return (int)((n - 1) / div + 1);
	}
	static int GetArrayLength(int n, int div)
	{
		if (n <= 0)
		{
			return 0;
		}
		return (n - 1) / div + 1;
	}
	public 数值集合Array(ulong length)
	{
		m_array = new int[GetArrayLength(length, 32)];
		m_length = length;
	}
	public void Add(int index)
	{
		ulong n =unchecked((ulong) index - unchecked((ulong)int.MinValue));
		if (n >= m_length)
		{
			Length = n + 1;
		}
		Set(n, true);
	}
	public bool Get(int index)
	{
		ulong n = unchecked((ulong)index - unchecked((ulong)int.MinValue));
		return (m_array[n / 32] & (1 << (int)(n % 32))) != 0;
	}
	private void Set(ulong index, bool value)
	{
		if(value)
		{
			m_array[index / 32] |= 1 << (int)(index % 32);
		}
		else
		{
			m_array[index / 32] &= ~(1 << (int)(index % 32));
		}
	}
	public ulong Length
	{
		set
		{
			int l = GetArrayLength(value, 32);
			// Reallocates when more words are needed or more than 256 would be unused.
			if(l > m_array.Length || l+256 < m_array.Length)
			{
				int[] nm = new int[l];
				Array.Copy(m_array, nm, l>m_array.Length?m_array.Length:l);
				m_array = nm;
			}
			if(value > m_length)
			{
				// On growth, bits past the old length in its last word and all later words are
				// cleared, so bits left from a larger earlier length do not reappear.
				int index = GetArrayLength(m_length, 32) - 1;
				int i1 = (int)(m_length % 32);
				if(i1 > 0)
				{
					m_array[index] &= (1 << i1) - 1;
				}
				Array.Clear(m_array, index + 1, l - index - 1);
			}
			m_length = value;
		}
		get
		{
			return m_length;
		}
	}
}
