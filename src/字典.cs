/*
 * 创建 returns the value stored for a key or, under a lock on the dictionary, builds it with the
 * factory; null results are returned but not stored.
 */
using System.Collections.Generic;

public class 字典<k,v>:Dictionary<k,v>
{
	public 字典() { }
	public 字典(int c):base(c) { }
	public v 创建(k key, 创建函数 d)
	{
        v obj;
        lock (this)
        {
            if (!TryGetValue(key,out obj))
            {
                obj = d();
                if (obj != null)
                {
                    Add(key, obj);
                }
            }
        }
        return obj;
	}
	public delegate v 创建函数();
}
