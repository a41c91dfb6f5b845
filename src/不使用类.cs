/*
 * Caches results by a pair of method and package numbers: Get scans the shared list for that pair
 * and, only on a miss, calls 执行方法 and appends what it returns.
 */
using System.Collections.Generic;
using System.IO;

internal static class 不使用类
{
	enum 类型
	{
		不能缓存,
		内存缓存,
		硬盘缓存,
		云缓存,
	}
	static List<值缓存> 值缓存s = new List<值缓存>();
	class 值缓存
	{
		public int 方法;
		public int 包;
		public object 缓存;
	}
	static object Get(int 方法,int 包)
	{
		foreach (var item in 值缓存s)
		{
			if(item.方法 == 方法 && item.包 == 包)
			{
				return item.缓存;
			}
		}
		object obj = 执行方法(方法, 包);
		// Even a null result is stored, so a later call with the same pair returns it without
		// running again.
		值缓存s.Add(new 值缓存() { 包 = 包, 方法 = 方法, 缓存 = obj });
		return obj;

	}


	private static object 执行方法(int 方法, int 包)
	{
		using (FileStream rs = new FileStream("变量库.db", FileMode.Open))
		using (FileStream rs2 = new FileStream("缓存库.db", FileMode.Open))
			return null;
	}


}
class 值
{
	int 类型;
	int 编号;
}
class 字段
{
	int 类型;
	int name;
}
class 类
{
	int 构造方法;
}
class list
{
	int 类型;
	int name;
}
