using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// IEnumerable的扩展方法类。
/// </summary>
public static class EnumerableExtensions
{
    /// <summary>   
    /// 查询对象值所在的索引   
    /// </summary>   
    /// <typeparam name="T">元素类型</typeparam>
    /// <param name="obj">可枚举对象</param>
    /// <param name="value">要查询的值</param>   
    /// <returns>当查询的值不存在时返回-1， 否则返回其在可枚举对象中的索引值。</returns>
    public static int IndexOf<T>(this IEnumerable<T> obj, T value)
    {
        return obj.Select((a, i) => Equals(a, value) ? i : -1).Where(i => i >= 0).DefaultIfEmpty(-1).First();
    }

    /// <summary>   
    /// 查询对象值所在的索引   
    /// </summary>   
    /// <typeparam name="T">元素类型</typeparam>
    /// <param name="obj">可枚举对象</param>
    /// <param name="value">要查询的值</param>   
    /// <param name="comparer">比较器</param>
    /// <returns>当查询的值不存在时返回-1， 否则返回其在可枚举对象中的索引值。</returns>
    public static int IndexOf<T>(this IEnumerable<T> obj, T value, IEqualityComparer<T> comparer)
    {
        return obj.Select((a, i) => comparer.Equals(a, value) ? i : -1).Where(i => i >= 0).DefaultIfEmpty(-1).First();
    }
}
