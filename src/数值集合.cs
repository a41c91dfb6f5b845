/*
 * Holds a set of integers as a list of inclusive intervals in ascending order, where Add merges
 * overlapping or adjacent ranges. Removal edits this list directly, while union and intersection
 * build a new set and fill it through Add, so their results merge the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class 数值集合
{
	public List<整数区间> list;
    /// <summary>
    /// 获取数值个数
    /// </summary>
    public int Count
    {
        // Each interval holds Max - Min + 1 values, so the count starts at the number of
        // intervals; [1,3] and [5,5] give 2 + 2 + 0 = 4.
        get { int j = list.Count;
            foreach (var item in list)
            {
                j+=item.Max-item.Min;
            }
        return j; }
    }
    /// <summary>
    /// 遍历数字
    /// </summary>
    public void 遍历处理(Func<int,bool> 处理)
    {
        foreach (var item in list)
        {
            for (int i = item.Min; i <= item.Max; i++)
            {
                // Iteration ends as soon as the callback returns false.
                if (!处理(i))
                {
                    return;
                }
            }
        }
    }
    /// <summary>
    /// 转为int类型的泛型列表
    /// </summary>
    public List<int> ToList()
    {
        List<int> ls = new List<int>(Count);
        foreach (var item in list)
        {
            for (int i = item.Min; i <= item.Max; i++)
            {
                ls.Add(i);
            }
        }
        return ls;
    }
	public 数值集合(IEnumerable<int> ls)
	{
		list = new List<整数区间>(1);
		// Values pass through Add one by one, so duplicates collapse and a run like 4, 5, 6
		// becomes one interval.
		foreach (var item in ls)
		{
			Add(item);
		}
	}
	public 数值集合()
	{
		list = new List<整数区间>(1);
	}
	public 数值集合(int min, int max)
	{
		list = new List<整数区间>(1) { new 整数区间() { Min = min, Max = max } };
	}
	public void Add(int v)
	{
		Add(v, v);
	}
	bool Contains(int v)
	{
		foreach (var item in list)
		{
			if (v >= item.Min && v <= item.Max)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 删除数值为v的数
	/// </summary>
	public void Remove(int v)
	{
		// Finds the last interval whose Min is at or below the value. A value past its Max is not
		// held. A one-value interval is dropped. A value inside it splits it, so removing 5 from
		// [3,8] gives [3,4] and [6,8].
		for (int i = list.Count - 1; i >= 0; i--)
		{
			整数区间 xj = list[i];
			if (v >= xj.Min)
			{
				if (v > xj.Max) return;
				if (xj.Min == xj.Max)
				{
					list.RemoveAt(i);
				}
				else if (v == xj.Min)
				{
					xj.Min += 1;
				}
				else if (v == xj.Max)
				{
					xj.Max -= 1;
				}
				else  if (v < xj.Max)
				{
					list.Insert(i, new 整数区间() { Min = xj.Min, Max = v-1 });
					xj.Min = v + 1;
				}
				return;
			}
		}
	}
	int GetContains(int v)
	{
		for (int i = 0; i < list.Count; i++)
		{
			var item = list[i];
			if (v >= item.Min && v <= item.Max)
			{
				return i;
			}
		}
		return -1;
	}
	public 数值集合 取交集(数值集合 集合)
	{
		数值集合 集 = new 数值集合();
		foreach (var item in 集合.list)
		{
			int index = 0;
			整数区间 tmp = null;
			for (; index < list.Count; index++)
			{
				// Finds the first own interval that does not end before the item starts; the scan
				// restarts at 0 for each item.
				if (item.Min <= list[index].Max)
				{
					tmp = list[index];
					break;
				}
			}
			if (tmp != null && item.Max >= tmp.Min)
			{
				if (item.Min <= tmp.Min)
				{
					if (item.Max <= tmp.Max)
					{
						集.Add(tmp.Min, item.Max);
						continue;
					}
					集.Add(tmp.Min,tmp.Max);
				}
				else
				{
					if (item.Max <= tmp.Max)
					{
						集.Add(item.Min, item.Max);
						continue;
					}
					集.Add(item.Min, tmp.Max);
				}
				// Following own intervals are clipped to item.Max; with this set [1,5],[8,10] and
				// an item [3,9], [3,5] is added above and [8,9] here.
				index++;
				for (; index < list.Count; index++)
				{
					tmp = list[index];
					if (item.Max >= tmp.Max)
					{
						集.Add(tmp.Min, tmp.Max);
					}
					else if (item.Max >= tmp.Min)
					{
						集.Add(tmp.Min, item.Max);
						break;
					}
					else
					{
						break;
					}
				}
			}
		}
		return 集;
	}

	public 数值集合(数值集合 集合)
	{
		list = new List<整数区间>(集合.list.Count);
		foreach (var item in 集合.list)
		{
			// Add changes interval objects in place, so fresh copies keep changes to this set from
			// reaching the source.
			list.Add(new 整数区间() { Min = item.Min, Max = item.Max });
		}
	}

	public 数值集合 取并集(数值集合 集合)
	{
		数值集合 集 = new 数值集合(this);
		集.Add(集合);
		return 集;
	}

	public void Add(数值集合 集合)
	{
		foreach (var item in 集合.list)
		{
			Add(item.Min, item.Max);
		}
	}
	public void Add(int min, int max)
	{
		int index = 0;
		整数区间 区间 = null;
		for (; index < list.Count; index++)
		{
			// The +1 also picks an interval ending just before min, so Add(4,6) after [1,3]
			// extends it to [1,6].
			if (min <= list[index].Max + 1)
			{
				区间 = list[index];
				break;
			}
		}
		// The -1 merges a range that ends just below the interval, as the +1 above does for one
		// that starts just past it.
		if (区间 == null || max < 区间.Min - 1)
		{
			list.Insert(index, new 整数区间() { Min = min, Max = max });
			return;
		}
		if (min < 区间.Min)
		{
			if (max == 区间.Min - 1)
			{
				区间.Min = min;
				return;
			}
			else
			{
				区间.Min = min;
			}
		}
		if (max <= 区间.Max)
		{
			return;
		}
		区间.Max = max;
		index += 1;
		// Intervals covered by max are removed; one starting at most one past max is merged and
		// the walk stops. With [1,3],[5,7],[10,12], Add(2,9) gives [1,12].
		while (index < list.Count)
		{
			整数区间 tmp = list[index];
			if (max <= tmp.Max)
			{
				if (max >= tmp.Min - 1)
				{
					区间.Max = tmp.Max;
					list.RemoveAt(index);
				}
				return;
			}
			else
			{
				list.RemoveAt(index);
			}
		}
	}


	public class 整数区间
	{
		public int Min;
		public int Max;
		public bool 等于(int min, int max)
		{
			return Min == min && Max == max;
		}
		public 整数区间() { }
		public 整数区间(int v)
		{
			Min = Max = v;
		}
	}
}
