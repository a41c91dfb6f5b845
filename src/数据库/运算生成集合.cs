/*
 * Builds lazily evaluated sets of object numbers over the shared record store 数据记录s.Def, where
 * each record pairs an object number and a property number with a raw byte value. Each 运算生成集合
 * subclass supplies 运算生成 to compute its set, and Get caches that result until the store's record
 * count grows. 筛选 is the subclass that keeps the objects whose stored bytes pass one comparison,
 * either by scanning the whole store or by narrowing the set of its 基集合. 取交集 chains filters by
 * making each new 筛选 use the current set as its base, so nothing is computed until Get, Count or
 * an aggregate is called on the last link. The aggregates decode each member's value for a named
 * property through ByteConvertHelper, 表集合 is a ready-made equality filter on the 表名称 property, and
 * 属性 is a separate cache that pulls new values from a base 属性 by version.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace 数据库
{
    /// <summary>
    /// 一个虚表，记录将要记录的属性
    /// 具体构架，使用标记的方式。
    /// 
    /// 先找到属性，在找属性值，获取值，记录类型，加入缓存后记录节点数，若节点数不变，则直接取值。
    /// 
    /// </summary>
    class 属性
    {
        /// <summary>
        /// When null there is nothing to pull in, and Gets skips the catch-up entirely.
        /// </summary>
        private 属性 基;	//在建立此属性后的前属性
        /// <summary>
        /// Gets returns this list object itself, so 增量迭代器 reads it by index.
        /// </summary>
        private List<int> 值缓存 = new List<int>();
        /// <summary>
        /// A derived 属性 passes the version it last saw to 增量迭代器 as a start index, so versions
        /// double as positions in 值缓存.
        /// </summary>
        public int 版本号;	//反映此属性值是否有修改
        /// <summary>
        /// The base's 版本号 at the last catch-up; it is 0 at construction, so the first catch-up
        /// reads the base from index 0.
        /// </summary>
        private int 基版本号;

        /// <summary>
        /// Yields the values from index 起始 to the end, after Gets brings this 属性 up to date with
        /// its base. The count is read once before the loop, so values added during iteration are
        /// not yielded, and an 起始 at or past the count yields nothing. Being an iterator, none of
        /// this runs until the first MoveNext.
        /// </summary>
        public IEnumerable<int> 增量迭代器(int 起始)
        {
            var 值s = Gets();
            var 数量 = 值s.Count;
            for (int i = 起始; i < 数量; i++)
            {
                yield return 值s[i];
            }
        }

        /// <summary>
        /// Catches up with the base, then returns the live cache list. Because the base's 增量迭代器
        /// calls the base's own Gets, a catch-up walks down the whole chain of bases. Example: base
        /// version 5, last seen 3; the base values at indexes 3 and 4 go through 处理 and 基版本号
        /// becomes 5.
        /// </summary>
        private List<int> Gets()
        {
            // A base version above the one last seen means the base has values this cache has not
            // taken in yet. A 属性 with no base has nothing to take in.
            if (基 != null && 基.版本号 > 基版本号)
            {
                var 增量 = 基.增量迭代器(基版本号);
                foreach (var item in 增量)
                {
                    处理(item);
                }
                // Set only after every new value was handled, so if 处理 throws, the next call pulls
                // the same range again.
                基版本号 = 基.版本号;
            }

            return 值缓存;
        }

        public void 处理(int a)
        {
        }

        public 属性()
        {
        }

    }





    /// <summary>
    /// Base of all set expressions: subclasses implement only 运算生成, callers read results through
    /// Get, and instances link into chains through 基集合.
    /// </summary>
    public abstract class 运算生成集合
    {
        /// <summary>
        /// Comparisons a 筛选 applies between a stored value and 属性值. The ordering members decode the
        /// stored bytes by the type of 属性值, while 包含, Start包含 and End包含 compare encoded bytes
        /// through 基础功能.
        /// </summary>
        public enum 值比较符号
        {
            等于,
            不等于,
            大于,
            小于,
            大于或等于,
            小于或等于,
            包含,
            Start包含,
            End包含,
        }
        public enum 表达式关系
        {
            无,
            并,
            交,
            补,
            左括号,
            右括号
        }
        private enum 表达式终结类型
        {
            终结符,
            非终结符
        }
        private int 集合号;
        private int 基集合号;
        /// <summary>
        /// The set a filter narrows. When it is null, 筛选 scans every record in the store instead.
        /// </summary>
        public 运算生成集合 基集合;

        /// <summary>
        /// Last result of 运算生成. Get hands this same instance to every caller until it is rebuilt.
        /// </summary>
        private 数值集合 缓存;
        private 比较表达式 终集合;
        /// <summary>
        /// Store record count at the time 缓存 was built; it starts at 0.
        /// </summary>
        private int 版本号;

        /// <summary>
        /// Computes this expression's object-number set from scratch. It is called only by Get, and
        /// only when the cache is stale.
        /// </summary>
        public abstract 数值集合 运算生成();


        /// <summary>
        /// Goes through Get, so reading Count can trigger a full recompute.
        /// </summary>
        public int Count
        {
            get
            {
                return Get().Count;
            }
        }

        /// <summary>
        /// Reads one object's value for one property; the store lookup takes the object number
        /// first. A missing record or a null value gives default(T), that is 0 for numbers and null
        /// for reference types, rather than an error, so aggregates treat missing values as
        /// default.
        /// </summary>
        private static T Get值<T>(int 属性号, int 对象号)
        {
            var r = 数据记录s.Def.Get(对象号, 属性号)?.值;
            if (r == null)
            {
                return default(T);
            }

            return (T)ByteConvertHelper.ToObject(r, typeof(T));
        }

        /// <summary>
        /// Decodes every member's value for the named property and returns the largest with LINQ
        /// Max. An empty set gives default(T). Members lacking the property take part as
        /// default(T), so for int a missing value counts as 0.
        /// </summary>
        public T GetMax<T>(string 属性)
        {

            var L = Get().ToList();
            if (L.Count == 0)
            {
                return default(T);
            }

            var list = inttobytes<T>.Tointtobytes(L, 属性);
            return list.Max(a => a.b);

        }

        /// <summary>
        /// Adds each member's value as a float through IConvertible.ToSingle. Example: values 2,
        /// 3.5 and one missing value (default 0) sum to 5.5. An empty set returns 0 before the
        /// property name is resolved.
        /// </summary>
        public static float Sum<T>(数值集合 数值List, string 属性) where T : IConvertible
        {
            if (数值List.Count == 0)
            {
                return 0;
            }
            var 属性号 = Bytes编号表.取编号(属性);
            float sum = 0;
            数值List.遍历处理(item =>
            {
                var item1 = Get值<T>(属性号, item).ToSingle(null);
                sum += item1;
                return true;
            });

            return sum;
        }


        /// <summary>
        /// Adds two values of type int, float, double or decimal by converting both to that type,
        /// adding, and converting back, so Add(2, 3) gives 5. Any other T returns default(T)
        /// without adding.
        /// </summary>
        public static T Add<T>(T num1, T num2) where T : struct,IComparable
        {
           if(typeof(T) == typeof(int))
            {
                int a = (int)Convert.ChangeType(num1, typeof(int));
                int b = (int)Convert.ChangeType(num2, typeof(int));
                int c = a + b;
                return (T)Convert.ChangeType(c, typeof(T));
            }

           if(typeof(T) == typeof(float))
            {
                float a = (float)Convert.ChangeType(num1, typeof(float));
                float b = (float)Convert.ChangeType(num2, typeof(float));
                float c = a + b;
                return (T)Convert.ChangeType(c, typeof(T));
            }

            if (typeof(T) == typeof(double))
            {
                double a = (double)Convert.ChangeType(num1, typeof(double));
                double b = (double)Convert.ChangeType(num2, typeof(double));
                double c = a + b;
                return (T)Convert.ChangeType(c, typeof(T));
            }

            if (typeof(T) == typeof(decimal))
            {
                decimal a = (decimal)Convert.ChangeType(num1, typeof(decimal));
                decimal b = (decimal)Convert.ChangeType(num2, typeof(decimal));
                decimal c = a + b;
                return (T)Convert.ChangeType(c, typeof(T));
            }

            return default(T);

        }

        /// <summary>
        /// Splits the members by their value for the named property. Example: objects 1, 2 and 3
        /// with values A, A and B give two groups, A with {1, 2} and B with {3}. Groups come out in
        /// order of each key's first appearance in the member list. An empty set gives null, not an
        /// empty list.
        /// </summary>
        public List<分组<T>> GroupBy<T>(string 属性)
        {
            var L = Get().ToList();
            if (L.Count == 0)
            {
                return null;
            }

            var list = inttobytes<T>.Tointtobytes(L, 属性);
            var groups = list.GroupBy(a => a.b);
            var l = new List<分组<T>>();
            foreach (var item in groups)
            {
                数值集合 集合 = new 数值集合();
                foreach (var item1 in item)
                {
                    集合.Add(item1.i);
                }

                // The group key is stored in the field nmae.
                l.Add(new 分组<T> { nmae = item.Key, 集合 = 集合 });
                
            }

            return l;

        }
        
        /// <summary>
        /// Pairs an object number i with its decoded value b for one property.
        /// </summary>
        public class inttobytes<T>
        {
            public int i;
            public T b;

            /// <summary>
            /// The property name is resolved once for the whole list. ToList forces every value
            /// read right away, once per object and in list order.
            /// </summary>
            public static List<inttobytes<T>> Tointtobytes(List<int> list, string 属性名)
            {
                var 属性号 = Bytes编号表.取编号(属性名);
                var queryd = list.Select(对象号 => new inttobytes<T>
                {
                    i = 对象号,
                    b = Get值<T>(属性号, 对象号)
                });
                return queryd.ToList();
            }
        }

        public class 分组<T>
        {
            public T nmae;
            public 数值集合 集合;
        }

        /// <summary>
        /// Works like GetMax&lt;T&gt; but uses LINQ Min; an empty set gives default(T).
        /// </summary>
        public T GetMin<T>(string 属性)
        {
            var L = Get().ToList();
            if (L.Count == 0)
            {
                return default(T);
            }

            var list = inttobytes<T>.Tointtobytes(L, 属性);
            return list.Min(a => a.b);
        }

        /// <summary>
        /// Returns the object number that holds the largest value, not the value itself, and null
        /// when the set is empty. Values are compared with Comparer&lt;object&gt;.Default, which
        /// needs them to be IComparable. The scan runs from the last entry down to index 1 and
        /// replaces only on a strictly greater value, so with values [5, 7, 7] the result is the
        /// object at index 2, while an entry at index 0 wins any tie with it.
        /// </summary>
        private int? GetMax(string 属性, Type 字段type)
        {
            var L = Get().ToList();
            if (L.Count == 0)
            {
                return null;
            }

            var list = 有序集合.Tointtobytes(L, 属性, 字段type);

            var vd = list[0];
            var comp = Comparer<object>.Default;
            for (int i = list.Count - 1; i >= 1; i--)
            {
                if (comp.Compare(list[i].b, vd.b) > 0)
                {
                    vd = list[i];
                }
            }

            return vd.i;

        }

        /// <summary>
        /// Narrows this set to objects whose time property falls in the period that 时间段.FromString
        /// derives from Now, the period name and 第几. A value must be at least d.Min and below
        /// d.Max, so a value equal to d.Max is left out. A null property name returns this set
        /// unchanged.
        /// </summary>
        public 运算生成集合 附加StringTo时间段表达式(DateTime Now, string 时间段名称, string 时间属性名称, int 第几)
        {
            if (时间属性名称 == null)
            {
                return this;
            }
            var d = 时间段.FromString(Now, 时间段名称, 第几);
            var 属性号 = Bytes编号表.取编号(时间属性名称);


            // Two filters are chained: the >= filter takes this set as its base, and the < filter
            // takes the >= filter as its base.
            var x = this.取交集(属性号, d.Min, 值比较符号.大于或等于);
            return x.取交集(时间属性名称, d.Max, 运算生成集合.值比较符号.小于);
        }

        /// <summary>
        /// Resolves the property name through Bytes编号表 and builds a filter; nothing is evaluated
        /// until Get is called on the result.
        /// </summary>
        public 运算生成集合 取交集(string 属性名, object 属性值, 值比较符号 比较符号)
        {
            var 属性号 = Bytes编号表.取编号(属性名);
            return 取交集(属性号, 属性值, 比较符号);
        }
        /// <summary>
        /// Returns a new 筛选 whose base is this set and leaves this set unchanged, so calling it
        /// twice on one set gives two independent branches.
        /// </summary>
        private 运算生成集合 取交集(int 属性号, object 属性值, 值比较符号 比较符号)
        {
            var 对象号缓存 = new 筛选();
            对象号缓存.属性号 = 属性号;
            对象号缓存.属性值 = 属性值;
            对象号缓存.筛选方法 = 比较符号;

            对象号缓存.基集合 = this;
            return 对象号缓存;


        }

        public 运算生成集合()
        {
        }


        /// <summary>
        /// Rebuilds when no result is cached yet or the store has gained records since the last
        /// build, and otherwise returns the cached set. Example: a set built at store count 10
        /// stays cached at 10 and is rebuilt once a new record makes the count 11. Only the count
        /// is checked.
        /// </summary>
        public 数值集合 Get()
        {

            if (版本号 < 数据记录s.Def.Count || 缓存 == null)
            {
                缓存 = 运算生成();
                版本号 = 数据记录s.Def.Count;
            }


            return 缓存;

        }

        /// <summary>
        /// Copies the current result into a new list.
        /// </summary>
        public List<int> GetToList()
        {
            return Get().ToList();
        }

        static List<运算生成集合> List = new List<运算生成集合>();

      


    }


    /// <summary>
    /// A set expression holding the objects whose stored value for 属性号 passes 筛选方法 against 属性值.
    /// </summary>
    public class 筛选:运算生成集合
    {
        public int 属性号;
        public 值比较符号 筛选方法;
        public object 属性值;

        /// <summary>
        /// Works in two steps. It first picks a predicate over a record's raw bytes from 筛选方法 and
        /// the runtime type of 属性值, then applies that predicate either to every record in the store
        /// or to each member of 基集合.
        /// </summary>
        public override 数值集合 运算生成()
        {
            Func<byte[], bool> 判断 = null;
            switch (筛选方法)
            {
                // Equality compares the stored bytes with 属性值 encoded by
                // ByteConvertHelper.ToBytes, through 基础功能.等于.
                case 值比较符号.等于:
                    判断 = bs =>
                    {
                        return 判断等于(bs);
                    };
                    break;
                case 值比较符号.不等于:
                    判断 = bs =>
                    {
                        return !判断等于(bs);
                    };
                    break;
                // Ordering decodes the stored bytes from offset 0 as the type of 属性值, so the
                // stored width must match it: 4 bytes for int, 8 for long, double, DateTime or
                // TimeSpan. The type tests run once, before any record is read. 属性值 must not be
                // null here, since GetType is called on it.
                case 值比较符号.大于:
                    #region 
                    // Enums are unboxed straight to int, which succeeds only for enums whose
                    // underlying type is int.
                    if (this.属性值 is int || this.属性值.GetType().IsEnum)
                    {
                        int 整数 = (int)this.属性值;
                        判断 = bs =>
                        {
                            return BitConverter.ToInt32(bs, 0) > 整数;
                        };
                    }
                    else if (this.属性值 is System.Drawing.Color)
                    {
                        // Colors compare by their signed ARGB int, so an opaque color (alpha 255)
                        // has a negative value and sorts below a transparent one.
                        int 整数 = ((System.Drawing.Color)this.属性值).ToArgb();
                        判断 = bs =>
                        {
                            return BitConverter.ToInt32(bs, 0) > 整数;
                        };
                    }
                    else if (this.属性值 is uint)
                    {
                        UInt32 整数 = (UInt32)this.属性值;
                        判断 = bs =>
                        {
                            return BitConverter.ToUInt32(bs, 0) > 整数;
                        };
                    }
                    else if (this.属性值 is DateTime)
                    {
                        // Stored DateTime bytes are an Int64 read back through
                        // DateTime.FromBinary.
                        DateTime 整数 = (DateTime)this.属性值;
                        判断 = bs =>
                        {
                            return DateTime.FromBinary(BitConverter.ToInt64(bs, 0)) > 整数;
                        };
                    }
                    else if (this.属性值 is TimeSpan)
                    {
                        // TimeSpan is stored as its tick count.
                        TimeSpan 整数 = (TimeSpan)this.属性值;
                        判断 = bs =>
                        {
                            return TimeSpan.FromTicks(BitConverter.ToInt64(bs, 0)) > 整数;
                        };
                    }
                    else if (this.属性值 is long)
                    {
                        long 整数 = (long)this.属性值;
                        判断 = bs =>
                        {
                            return BitConverter.ToInt64(bs, 0) > 整数;
                        };
                    }
                    else if (this.属性值 is ulong)
                    {
                        ulong 整数 = (ulong)this.属性值;
                        判断 = bs =>
                        {
                            return BitConverter.ToUInt64(bs, 0) > 整数;
                        };
                    }
                    else if (this.属性值 is short || this.属性值 is char)
                    {
                        // A char is widened with Convert.ToInt32 and then narrowed to short, so
                        // 'A' compares as 65 against the stored Int16.
                        short 整数 = (short)Convert.ToInt32(this.属性值);
                        判断 = bs =>
                        {
                            return BitConverter.ToInt16(bs, 0) > 整数;
                        };
                    }
                    else if (this.属性值 is ushort)
                    {
                        ushort 整数 = (ushort)this.属性值;
                        判断 = bs =>
                        {
                            return BitConverter.ToUInt16(bs, 0) > 整数;
                        };
                    }
                    else if (this.属性值 is byte)
                    {
                        byte 整数 = (byte)this.属性值;
                        判断 = bs =>
                        {
                            return bs[0] > 整数;
                        };
                    }
                    else if (this.属性值 is sbyte)
                    {
                        // The single stored byte is reinterpreted as signed, so 0xFF compares as
                        // -1.
                        sbyte 整数 = (sbyte)this.属性值;
                        判断 = bs =>
                        {
                            return (sbyte)bs[0] > 整数;
                        };
                    }
                    else if (this.属性值 is float)
                    {
                        float 整数 = (float)this.属性值;
                        判断 = bs =>
                        {
                            return BitConverter.ToSingle(bs, 0) > 整数;
                        };
                    }
                    else if (this.属性值 is double)
                    {
                        double 整数 = (double)this.属性值;
                        判断 = bs =>
                        {
                            return BitConverter.ToDouble(bs, 0) > 整数;
                        };
                    }
                    else if (this.属性值 is decimal)
                    {
                        // A decimal comparison reads 8 bytes as a double, formats it with ToString
                        // and parses that text as a decimal.
                        decimal 整数 = (decimal)this.属性值;
                        判断 = bs =>
                        {
                            return decimal.Parse(BitConverter.ToDouble(bs, 0).ToString()) > 整数;
                        };
                    }
                    else
                    {
                        // Any other type of 属性值 fails when the expression is evaluated through
                        // Get, not when the filter is built.
                        throw new Exception($"未实现{this.属性值.GetType().Name}比较");
                    }
                    break;
                #endregion
                // Same type dispatch as 大于, with < in each predicate.
                case 值比较符号.小于:
                    #region
                    if (this.属性值 is int || this.属性值.GetType().IsEnum)
                    {
                        int 整数 = (int)this.属性值;
                        判断 = bs =>
                        {
                            return BitConverter.ToInt32(bs, 0) < 整数;
                        };
                    }
                    else if (this.属性值 is System.Drawing.Color)
                    {
                        int 整数 = ((System.Drawing.Color)this.属性值).ToArgb();
                        判断 = bs =>
                        {
                            return BitConverter.ToInt32(bs, 0) < 整数;
                        };
                    }
                    else if (this.属性值 is uint)
                    {
                        UInt32 整数 = (UInt32)this.属性值;
                        判断 = bs =>
                        {
                            return BitConverter.ToUInt32(bs, 0) < 整数;
                        };
                    }
                    else if (this.属性值 is DateTime)
                    {
                        DateTime 整数 = (DateTime)this.属性值;
                        判断 = bs =>
                        {
                            return DateTime.FromBinary(BitConverter.ToInt64(bs, 0)) < 整数;
                        };
                    }
                    else if (this.属性值 is TimeSpan)
                    {
                        TimeSpan 整数 = (TimeSpan)this.属性值;
                        判断 = bs =>
                        {
                            return TimeSpan.FromTicks(BitConverter.ToInt64(bs, 0)) < 整数;
                        };
                    }
                    else if (this.属性值 is long)
                    {
                        long 整数 = (long)this.属性值;
                        判断 = bs =>
                        {
                            return BitConverter.ToInt64(bs, 0) < 整数;
                        };
                    }
                    else if (this.属性值 is ulong)
                    {
                        ulong 整数 = (ulong)this.属性值;
                        判断 = bs =>
                        {
                            return BitConverter.ToUInt64(bs, 0) < 整数;
                        };
                    }
                    else if (this.属性值 is short || this.属性值 is char)
                    {
                        short 整数 = (short)Convert.ToInt32(this.属性值);
                        判断 = bs =>
                        {
                            return BitConverter.ToInt16(bs, 0) < 整数;
                        };
                    }
                    else if (this.属性值 is ushort)
                    {
                        ushort 整数 = (ushort)this.属性值;
                        判断 = bs =>
                        {
                            return BitConverter.ToUInt16(bs, 0) < 整数;
                        };
                    }
                    else if (this.属性值 is byte)
                    {
                        byte 整数 = (byte)this.属性值;
                        判断 = bs =>
                        {
                            return bs[0] < 整数;
                        };
                    }
                    else if (this.属性值 is sbyte)
                    {
                        sbyte 整数 = (sbyte)this.属性值;
                        判断 = bs =>
                        {
                            return (sbyte)bs[0] < 整数;
                        };
                    }
                    else if (this.属性值 is float)
                    {
                        float 整数 = (float)this.属性值;
                        判断 = bs =>
                        {
                            return BitConverter.ToSingle(bs, 0) < 整数;
                        };
                    }
                    else if (this.属性值 is double)
                    {
                        double 整数 = (double)this.属性值;
                        判断 = bs =>
                        {
                            return BitConverter.ToDouble(bs, 0) < 整数;
                        };
                    }
                    else if (this.属性值 is decimal)
                    {
                        decimal 整数 = (decimal)this.属性值;
                        判断 = bs =>
                        {
                            return decimal.Parse(BitConverter.ToDouble(bs, 0).ToString()) < 整数;
                        };
                    }
                    else
                    {
                        throw new Exception($"未实现{this.属性值.GetType().Name}比较");
                    }
                    #endregion
                    break;
                // Same type dispatch as 大于, with >= in each predicate.
                case 值比较符号.大于或等于:
                    #region
                    if (this.属性值 is int || this.属性值.GetType().IsEnum)
                    {
                        int 整数 = (int)this.属性值;
                        判断 = bs =>
                        {
                            return BitConverter.ToInt32(bs, 0) >= 整数;
                        };
                    }
                    else if (this.属性值 is System.Drawing.Color)
                    {
                        int 整数 = ((System.Drawing.Color)this.属性值).ToArgb();
                        判断 = bs =>
                        {
                            return BitConverter.ToInt32(bs, 0) >= 整数;
                        };
                    }
                    else if (this.属性值 is uint)
                    {
                        UInt32 整数 = (UInt32)this.属性值;
                        判断 = bs =>
                        {
                            return BitConverter.ToUInt32(bs, 0) >= 整数;
                        };
                    }
                    else if (this.属性值 is DateTime)
                    {
                        DateTime 整数 = (DateTime)this.属性值;
                        判断 = bs =>
                        {
                            return DateTime.FromBinary(BitConverter.ToInt64(bs, 0)) >= 整数;
                        };
                    }
                    else if (this.属性值 is TimeSpan)
                    {
                        TimeSpan 整数 = (TimeSpan)this.属性值;
                        判断 = bs =>
                        {
                            return TimeSpan.FromTicks(BitConverter.ToInt64(bs, 0)) >= 整数;
                        };
                    }
                    else if (this.属性值 is long)
                    {
                        long 整数 = (long)this.属性值;
                        判断 = bs =>
                        {
                            return BitConverter.ToInt64(bs, 0) >= 整数;
                        };
                    }
                    else if (this.属性值 is ulong)
                    {
                        ulong 整数 = (ulong)this.属性值;
                        判断 = bs =>
                        {
                            return BitConverter.ToUInt64(bs, 0) >= 整数;
                        };
                    }
                    else if (this.属性值 is short || this.属性值 is char)
                    {
                        short 整数 = (short)Convert.ToInt32(this.属性值);
                        判断 = bs =>
                        {
                            return BitConverter.ToInt16(bs, 0) >= 整数;
                        };
                    }
                    else if (this.属性值 is ushort)
                    {
                        ushort 整数 = (ushort)this.属性值;
                        判断 = bs =>
                        {
                            return BitConverter.ToUInt16(bs, 0) >= 整数;
                        };
                    }
                    else if (this.属性值 is byte)
                    {
                        byte 整数 = (byte)this.属性值;
                        判断 = bs =>
                        {
                            return bs[0] >= 整数;
                        };
                    }
                    else if (this.属性值 is sbyte)
                    {
                        sbyte 整数 = (sbyte)this.属性值;
                        判断 = bs =>
                        {
                            return (sbyte)bs[0] >= 整数;
                        };
                    }
                    else if (this.属性值 is float)
                    {
                        float 整数 = (float)this.属性值;
                        判断 = bs =>
                        {
                            return BitConverter.ToSingle(bs, 0) >= 整数;
                        };
                    }
                    else if (this.属性值 is double)
                    {
                        double 整数 = (double)this.属性值;
                        判断 = bs =>
                        {
                            return BitConverter.ToDouble(bs, 0) >= 整数;
                        };
                    }
                    else if (this.属性值 is decimal)
                    {
                        decimal 整数 = (decimal)this.属性值;
                        判断 = bs =>
                        {
                            return decimal.Parse(BitConverter.ToDouble(bs, 0).ToString()) >= 整数;
                        };
                    }
                    else
                    {
                        throw new Exception($"未实现{this.属性值.GetType().Name}比较");
                    }
                    #endregion
                    break;
                // Same type dispatch as 大于, with <= in each predicate.
                case 值比较符号.小于或等于:
                    #region
                    if (this.属性值 is int || this.属性值.GetType().IsEnum)
                    {
                        int 整数 = (int)this.属性值;
                        判断 = bs =>
                        {
                            return BitConverter.ToInt32(bs, 0) <= 整数;
                        };
                    }
                    else if (this.属性值 is System.Drawing.Color)
                    {
                        int 整数 = ((System.Drawing.Color)this.属性值).ToArgb();
                        判断 = bs =>
                        {
                            return BitConverter.ToInt32(bs, 0) <= 整数;
                        };
                    }
                    else if (this.属性值 is uint)
                    {
                        UInt32 整数 = (UInt32)this.属性值;
                        判断 = bs =>
                        {
                            return BitConverter.ToUInt32(bs, 0) <= 整数;
                        };
                    }
                    else if (this.属性值 is DateTime)
                    {
                        DateTime 整数 = (DateTime)this.属性值;
                        判断 = bs =>
                        {
                            return DateTime.FromBinary(BitConverter.ToInt64(bs, 0)) <= 整数;
                        };
                    }
                    else if (this.属性值 is TimeSpan)
                    {
                        TimeSpan 整数 = (TimeSpan)this.属性值;
                        判断 = bs =>
                        {
                            return TimeSpan.FromTicks(BitConverter.ToInt64(bs, 0)) <= 整数;
                        };
                    }
                    else if (this.属性值 is long)
                    {
                        long 整数 = (long)this.属性值;
                        判断 = bs =>
                        {
                            return BitConverter.ToInt64(bs, 0) <= 整数;
                        };
                    }
                    else if (this.属性值 is ulong)
                    {
                        ulong 整数 = (ulong)this.属性值;
                        判断 = bs =>
                        {
                            return BitConverter.ToUInt64(bs, 0) <= 整数;
                        };
                    }
                    else if (this.属性值 is short || this.属性值 is char)
                    {
                        short 整数 = (short)Convert.ToInt32(this.属性值);
                        判断 = bs =>
                        {
                            return BitConverter.ToInt16(bs, 0) <= 整数;
                        };
                    }
                    else if (this.属性值 is ushort)
                    {
                        ushort 整数 = (ushort)this.属性值;
                        判断 = bs =>
                        {
                            return BitConverter.ToUInt16(bs, 0) <= 整数;
                        };
                    }
                    else if (this.属性值 is byte)
                    {
                        byte 整数 = (byte)this.属性值;
                        判断 = bs =>
                        {
                            return bs[0] <= 整数;
                        };
                    }
                    else if (this.属性值 is sbyte)
                    {
                        sbyte 整数 = (sbyte)this.属性值;
                        判断 = bs =>
                        {
                            return (sbyte)bs[0] <= 整数;
                        };
                    }
                    else if (this.属性值 is float)
                    {
                        float 整数 = (float)this.属性值;
                        判断 = bs =>
                        {
                            return BitConverter.ToSingle(bs, 0) <= 整数;
                        };
                    }
                    else if (this.属性值 is double)
                    {
                        double 整数 = (double)this.属性值;
                        判断 = bs =>
                        {
                            return BitConverter.ToDouble(bs, 0) <= 整数;
                        };
                    }
                    else if (this.属性值 is decimal)
                    {
                        decimal 整数 = (decimal)this.属性值;
                        判断 = bs =>
                        {
                            return decimal.Parse(BitConverter.ToDouble(bs, 0).ToString()) <= 整数;
                        };
                    }
                    else
                    {
                        throw new Exception($"未实现{this.属性值.GetType().Name}比较");
                    }
                    #endregion
                    break;
                case 值比较符号.包含:
                case 值比较符号.Start包含:
                case 值比较符号.End包含:
                    // The target is encoded once here and captured by the predicate, unlike 判断等于,
                    // which encodes 属性值 again for every record.
                    var 目标值 = ByteConvertHelper.ToBytes(this.属性值);
                    if (筛选方法 == 值比较符号.包含)
                    {
                        判断 = bs =>
                        {
                            return 基础功能.包含(bs, 目标值);
                        };
                    }
                    else if (筛选方法 == 值比较符号.Start包含)
                    {
                        判断 = bs1 =>
                        {
                            return 基础功能.Start包含(bs1, 目标值);
                        };
                    }
                    else
                    {
                        判断 = bs1 =>
                        {
                            return 基础功能.End包含(bs1, 目标值);
                        };
                    }
                    break;
            }



            var 对象号集合缓存 = new 数值集合();
            // Without a base, the whole store is replayed in order, so the result depends on the
            // order of the records.
            if (基集合 == null)
            {

                for (int i = 0; i < 数据记录s.Def.Count; i++)
                {
                    var 记录s = 数据记录s.Def[i];
                    // A negative object number marks the removal of the object with the matching
                    // positive number. It removes that object from the result whatever the
                    // property, and a later matching record adds it back. Example: records (5, P,
                    // match), (-5), (5, P, match) leave 5 in the set.
                    if (记录s.对象号 < 0)
                    {
                        对象号集合缓存.Remove(-记录s.对象号);
                        continue;
                    }
                    if (记录s.属性号 != 属性号)
                    {
                        continue;
                    }
                    // Only matching records add; a record that does not match removes nothing.
                    if (判断(记录s.值))
                    {
                        对象号集合缓存.Add(记录s.对象号);
                    }
                }
            }
            else
            {
                // With a base, the base's own Get runs first and may rebuild it. Then each
                // member's record for this property is tested, and members with no record for it
                // are dropped.
                var s = 基集合.Get();
                s.遍历处理(对象号 =>
                {
                    var 记录 = 数据记录s.Def.Get(对象号, 属性号);
                    if (记录 != null && 判断(记录.值))
                    {
                        对象号集合缓存.Add(记录.对象号);
                    }
                    return true;
                });
            }
            return 对象号集合缓存;

        }

        /// <summary>
        /// Used by 取交集, which fills in the fields afterwards.
        /// </summary>
        public 筛选()
        {
        }

        /// <summary>
        /// Resolves the property name to its number through Bytes编号表 at construction. 基集合 stays
        /// null, so this filter scans the whole store.
        /// </summary>
        public 筛选(string 属性名, object 属性值, 值比较符号 比较符号)
        {
            this.属性号 = Bytes编号表.取编号(属性名);
            this.属性值 = 属性值;
            this.筛选方法 = 比较符号;
        }

        public 筛选(int 属性号, object 属性值, 值比较符号 比较符号)
        {
            this.属性号 = 属性号;
            this.属性值 = 属性值;
            this.筛选方法 = 比较符号;
        }

        /// <summary>
        /// Encodes 属性值 and compares it with the stored bytes through 基础功能.等于; the encoding is
        /// redone on every call.
        /// </summary>
        private bool 判断等于(byte[] bs)
        {
            var vs = ByteConvertHelper.ToBytes(this.属性值);
            return 基础功能.等于(bs, vs);
        }



    }


    /// <summary>
    /// One comparison held as plain fields and evaluated on demand against the whole store.
    /// </summary>
    public class 比较表达式
    {
        public int 属性号;
        public object 属性值;
        public 运算生成集合.值比较符号 比较符号;

        private 数值集合 对象号集合缓存;

        /// <summary>
        /// Builds a fresh 筛选 with no base on every call, so its cache starts empty and each call
        /// rescans all records. The result is also kept in 对象号集合缓存.
        /// </summary>
        public 数值集合 Get()
        {
            return 对象号集合缓存 = new 筛选(属性号, 属性值, 比较符号).Get();


        }



    }


    /// <summary>
    /// Selects the objects whose 表名称 property equals the simple name of T, such as "用户" for a class
    /// named 用户. Namespaces are not part of that name.
    /// </summary>
    public class 表集合<T>: 筛选
    {
        public 表集合():base("表名称",typeof(T).Name, 运算生成集合.值比较符号.等于)
        {
        }
    }


    /// <summary>
    /// Same equality filter on 表名称, using the table name passed in.
    /// </summary>
    public class 表集合 : 筛选
    {
        public 表集合(string 表名称):base("表名称", 表名称, 运算生成集合.值比较符号.等于)
        {
        }
    }



}
