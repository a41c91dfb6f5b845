/*
 * A 变量表达式 holds either a fixed value or a 构造方法 delegate with the 包 it reads from, and Get returns
 * the value or the delegate's result.
 */
using System.Collections.Generic;

public class 变量表达式
{
    private class Get方法
    {
        private string 模块名称;
        private string 方法名称;
    }
    public 变量表达式(object 值)
    {
        this.无需计算 = 值;
    }
    public 变量表达式(构造方法 类型, 包 包)
    {
        this.构造函数 = 类型;
        this.包 = 包;
    }
    构造方法 构造函数;
    包 包;
    object 无需计算;

    public object Get()
    {
        if (构造函数 == null)
        {
            return 无需计算;
        }
        return 构造函数(this.包);
    }

    private enum 加法参数
    {
        被加数,
        加数
    }

    public static int 加(int 被加数,int 加数)
    {
        包 li = new 包();
        li.Set((int)加法参数.被加数, 被加数);
        li.Set((int)加法参数.加数, 加数);
        // Enum keys are 0 and 1, so for 2 and 3 the delegate reads both back, unboxes them and
        // returns 5.
        变量表达式 x = new 变量表达式(new 构造方法((a)=> { return (int)a.Get((int)加法参数.被加数) + (int)a.Get((int)加法参数.加数); }), li);
        return (int)x.Get();
    }
}


public class 包
{
    /// <summary>
    /// Each 包 keeps its own names and values.
    /// </summary>
    Dictionary<int, 变量表达式> 字段s = new Dictionary<int, 变量表达式>();

    public object Get(int name)
    {
        return 字段s[name].Get();
    }
    public void Set(int name,object 值)
    {
        // Removing first lets Set replace a name, since Dictionary.Add throws on a duplicate key.
        字段s.Remove(name);
        字段s.Add(name, new 变量表达式(值));
    }
    class 字
    {
        int name;
        变量表达式 量;
    }
}
