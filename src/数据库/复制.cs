/*
 * Stores objects as an append-only log of per-attribute writes in a local SQLite file, and answers
 * filter, sort and paging queries over that log in memory. 数据记录s owns the log (Put记录List), the
 * next object number, and the queues of rows waiting to be inserted or updated. Each Put interns
 * its value as a 实体属性, appends a Put记录 and queues both for the next 保存. Queries are trees of 集合表达式
 * whose leaves (终结表达式) scan the log for matching object numbers and combine them by union or
 * intersection. The results are then sorted by an attribute's latest value and rebuilt into typed
 * objects by reflection. 创建0 must run first, because the 数据记录s constructor and the static setup of
 * 实体属性 both read the static SQLite connection it assigns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SQLite;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

namespace 数据库
{
    class 复制
    {
        /// <summary>
        /// Holds the whole log in memory. Max对象号 and the pending insert and update queues are
        /// instance state, and the nested query classes reach the log only through the static one.
        /// </summary>
        public class 数据记录s : SQLiteHelper.存储类型
        {
            /// <summary>
            /// Set by every constructor call, so it refers to the most recently constructed
            /// instance. 终结表达式, 对象&lt;T&gt; and 实体属性.添加 read the log and the insert queue through
            /// it.
            /// </summary>
            public static 数据记录s one;        
            /// <summary>
            /// Assigned by 创建0. It must be set before any 数据记录s is constructed or 实体属性 is first
            /// touched.
            /// </summary>
            public static SQLiteHelper SQLite;

            /// <summary>
            /// Every Put记录 in write order. A new record's 时间号 equals the list count right after it
            /// is appended, so later records carry larger numbers.
            /// </summary>
            private List<Put记录> Put记录List;
            /// <summary>
            /// Rows handed to UpdateAll on the next 保存, kept free of duplicates by 添加保存. 申请新对象号
            /// puts this instance here so the new Max对象号 is written back.
            /// </summary>
            private List<object> 主需要保存变化记录s = new List<object>();
            /// <summary>
            /// Rows handed to InsertAll on the next 保存: new Put记录 and new 实体属性 in creation order. A
            /// 实体属性 created by a Put is therefore queued before the Put记录 that refers to it.
            /// </summary>
            public List<object> 主需要添加变化记录s = new List<object>();

            /// <summary>
            /// Incrementally updated map from object number to its records, used by Get and
            /// ToObject to find an attribute's latest value.
            /// </summary>
            private 对象号分组对象 对象号分组 = new 对象号分组对象();
        
            /// <summary>
            /// Callbacks that Put invokes for each new record, in the order they were added.
            /// </summary>
            private List<Action<Put记录>> 处理变动记录s = new List<Action<Put记录>>();

            /// <summary>
            /// Loads every stored Put记录 through the static SQLite connection, then publishes this
            /// instance as one.
            /// </summary>
            public 数据记录s()
            {
                Put记录List = SQLite.恢复ListAll<Put记录>(null);

                one = this;
            }
            /// <summary>
            /// Creates the 数据库 folder under the current directory if needed and opens or creates
            /// the SQLite file there. It then returns the first 数据记录s from 恢复ListAll, whose lambda
            /// builds an instance with Max对象号 0.
            /// </summary>
            public static 数据记录s 创建0()
            {
                string Dir = Path.Combine(Directory.GetCurrentDirectory(),"数据库");
                Directory.CreateDirectory(Dir);
                // Assigned before any 数据记录s is built, because the constructor, including the one
                // in the lambda below, loads Put记录List through this connection.
                SQLite = new SQLiteHelper(Dir + "\\收钱快报数据库.sqlite", SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);
                List<数据记录s> l0 = SQLite.恢复ListAll<数据记录s>(() => new List<object>() { new 数据记录s() { Max对象号 = 0} });
                return l0[0];
            }

            /// <summary>
            /// Highest object number handed out so far. It is saved as part of this row and
            /// advanced only by 申请新对象号.
            /// </summary>
            public int Max对象号 { get; set; }

            private class 查询表达式
            {
                string 属性名;
                byte[] 属性值;
                int 时间号位置;
                bool 处理方向;
            }
            private enum 更新方式
            {
                有变动时则更新,
                使用时检查更新, 
            }
            private enum 方向
            {
                先前,
                向后,
            }
            private class 条件表达式类
            {
                private string 条件属性;
                private object 最大值;
                private object 最小在;
            }
            public class 并集表达式
            {
                private 集合表达式 基表达式;
                private 集合表达式 表达式2;
            }
            public class 集合表达式0
            {
                private int 表达式编号;
            }

            /// <summary>
            /// A node of a query tree. A leaf wraps a 终结表达式; any other node combines 基表达式 with an
            /// optional 附加表达式 according to 与基关系.
            /// </summary>
            public class 集合表达式
            {
                private 终结表达式 终结表达式;

                /// <summary>
                /// Builds the filter "time attribute within the named period" as the intersection
                /// of two leaves: time &gt;= period start and time &lt; period end, giving a
                /// half-open range. An unknown period name makes StringTo时间段 return null, and
                /// reading r0.Min then throws NullReferenceException.
                /// </summary>
                public static  集合表达式 StringTo时间段表达式(DateTime Now, string 时间段名称, string 时间属性名称)
                {
                    时间段表达式 r0 = StringTo时间段(Now, 时间段名称);
                    // The variable named max actually holds the lower-bound leaf (>= Min), and min
                    // holds the upper-bound leaf (< Max).
                    集合表达式 max = 创建终结符(时间属性名称, r0.Min, 比较符号.大于或等于);
                    集合表达式 min = 创建终结符(时间属性名称, r0.Max, 比较符号.小于);

                    return new 集合表达式(max, min,表达式关系.交);
                }
                public class 时间段表达式
                {
                    public DateTime Min, Max;
                    /// <summary>
                    /// True only for the range 全部 produces, which spans the whole DateTime domain.
                    /// </summary>
                    public bool IsAll
                    {
                        get { return Min == DateTime.MinValue && Max == DateTime.MaxValue; }
                    }
                }
                public enum 时间段枚举
                {
                    全部,
                    今天,
                    昨天,
                    近日,
                    本周,
                    上周,
                    近一周,
                    本月,
                    上月,
                    本季度,
                    上季度,
                    本年,
                    去年,
                }
                public 集合表达式 基表达式;
                private 集合表达式 附加表达式;
                public 表达式关系 与基关系;

                /// <summary>
                /// Parses by enum member name, case-sensitively, and returns null when nothing
                /// parses. A numeric string such as 99 also parses; To时间段 then matches no case and
                /// leaves both bounds at DateTime.MinValue.
                /// </summary>
                public static  时间段表达式 StringTo时间段(DateTime Now, string 时间段名称)
                {
                    时间段枚举 时间段;
                    if (!Enum.TryParse(时间段名称, out 时间段))
                        return null;
                    return To时间段(Now, 时间段);
                }
                /// <summary>
                /// Returns a half-open range [Min, Max) built from the calendar date of Now; only
                /// 近日 uses the time of day. Weeks start on Monday, and months, quarters and years
                /// start on their first day at midnight.
                /// </summary>
                public static 时间段表达式 To时间段(DateTime Now, 时间段枚举 时间段)
                {
                    时间段表达式 r = new 时间段表达式();
                    if (时间段 == 时间段枚举.全部)
                    {
                        r.Min = DateTime.MinValue;
                        r.Max = DateTime.MaxValue;
                        return r;
                    }
                    DateTime Today = Now.Date;
                    switch (时间段)
                    {
                        case 时间段枚举.今天: r.Min = Today; r.Max = Today.AddDays(1); break;
                        case 时间段枚举.昨天: r.Min = Today.AddDays(-1); r.Max = Today; break;
                        // A rolling 24 hours ending at Now, not a calendar day.
                        case 时间段枚举.近日: r.Min = Now.AddDays(-1); r.Max = Now; break;
                        case 时间段枚举.本周:
                        case 时间段枚举.上周:
                            // Finds Monday of the current week. (DayOfWeek + 6) % 7 counts the
                            // days since Monday: Wednesday (3) gives 2, and Sunday (0) gives 6,
                            // stepping back to the Monday before it.
                            var 本周 = Today.AddDays(-(((int)Today.DayOfWeek + 6) % 7));
                            if (时间段 == 时间段枚举.本周) { r.Min = 本周; r.Max = 本周.AddDays(7); }
                            else { r.Min = 本周.AddDays(-7); r.Max = 本周; }
                            break;
                        case 时间段枚举.近一周:
                            // Seven calendar days ending with today: from six days back up to
                            // midnight after today.
                            r.Min = Today.AddDays(-6);
                            r.Max = Today.Date.AddDays(1);
                            break;
                        case 时间段枚举.本月:
                        case 时间段枚举.上月:
                        case 时间段枚举.本季度:
                        case 时间段枚举.上季度:
                        case 时间段枚举.本年:
                        case 时间段枚举.去年:
                            // Finds the first day of the current month. On day 15, 1 - 15 = -14
                            // steps back to day 1.
                            var 本月 = Today.AddDays(1 - Today.Day);
                            if (时间段 == 时间段枚举.本月) { r.Min = 本月; r.Max = 本月.AddMonths(1); }
                            else if (时间段 == 时间段枚举.上月) { r.Min = 本月.AddMonths(-1); r.Max = 本月; }
                            else if (时间段 == 时间段枚举.本季度 || 时间段 == 时间段枚举.上季度)
                            {
                                // Finds the first month of the quarter. In month 5, (5 - 1) % 3 =
                                // 1, so the quarter starts in month 4; month 3 gives 2 and starts
                                // in month 1.
                                var 本季度 = 本月.AddMonths(-((Today.Month - 1) % 3));
                                if (时间段 == 时间段枚举.本季度) { r.Min = 本季度; r.Max = 本季度.AddMonths(3); }
                                else { r.Min = 本季度.AddMonths(-3); r.Max = 本季度; }
                            }
                            else if (时间段 == 时间段枚举.本年 || 时间段 == 时间段枚举.去年)
                            {
                                // Finds the start of the year. In month 5, 1 - 5 = -4 months steps
                                // back from the first of month 5 to the first of month 1.
                                var 本年 = 本月.AddMonths(1 - 本月.Month);
                                if (时间段 == 时间段枚举.本年) { r.Min = 本年; r.Max = 本年.AddYears(1); }
                                else { r.Min = 本年.AddYears(-1); r.Max = 本年; }
                            }
                            break;

                    }
                    return r;
                }
                /// <summary>
                /// Maps the attribute name to its number with Bytes编号表.取编号. It returns an existing
                /// entry of 集合表达式List when one matches number, value and operator, otherwise a new
                /// leaf.
                /// </summary>
                public static 集合表达式 创建终结符(string 属性名, object 属性值, 比较符号 比较符号)
                {
                    int 属性号 = Bytes编号表.取编号(属性名);
                    集合表达式 r = null;

                    r = 集合表达式List.Find(b => b.终结表达式 != null && b.终结表达式.属性号 == 属性号 && b.终结表达式.属性值 == 属性值 && b.终结表达式.比较符号 == 比较符号);
                    if (r == null)
                    {
                        r = new 集合表达式() { 终结表达式 = new 终结表达式() { 属性号 = 属性号, 属性值 = 属性值, 比较符号 = 比较符号 } };
                    }
                    return r;
                }
                private static List<集合表达式> 集合表达式List = new List<集合表达式>();

                /// <summary>
                /// Combines two trees under a relation. Children are held by reference, so a
                /// subtree shared by several parents also shares its cached result.
                /// </summary>
                public 集合表达式(集合表达式 基表达式, 集合表达式 附加表达式, 表达式关系 关系)
                {
                    this.基表达式 = 基表达式;
                    this.附加表达式 = 附加表达式;
                    this.与基关系 = 关系;
                }
                public 集合表达式()
                { }
                /// <summary>
                /// Returns a new parent whose base is this tree and whose extra operand is a fresh
                /// leaf; this node itself is not modified.
                /// </summary>
                public 集合表达式 创建新表达式(string 属性名, object 属性值, 比较符号 比较符号, 表达式关系 关系)
                {
                    return new 集合表达式(this, 创建终结符(属性名, 属性值, 比较符号), 关系);
                }
              
                /// <summary>
                /// Replaces the extra operand and relation in place. A result already stored in 缓存
                /// is not recomputed, so this has to happen before the first Get.
                /// </summary>
                public void 设置附加表达式(集合表达式 表达式, 表达式关系 关系)
                {
                    附加表达式 = 表达式;
                    与基关系 = 关系;
                }
                /// <summary>
                /// Result of the first Get, returned unchanged on every later call. Records written
                /// after that are not reflected by this node.
                /// </summary>
                数值集合 缓存;
                /// <summary>
                /// Evaluates bottom-up: first the leaf's set or the base's set, then union with the
                /// extra operand's set for 并 or intersection for 交. Any other relation leaves the
                /// base set as it is. A node with neither a leaf nor a base throws
                /// NullReferenceException.
                /// </summary>
                public 数值集合 Get()
                {
                    if (缓存 != null)
                        return 缓存;

                    if (this.终结表达式 != null)
                        缓存 = 终结表达式.Get();
                    else
                        缓存 = 基表达式.Get();
                    if (附加表达式 != null)
                    {
                        if (与基关系 == 表达式关系.并)
                            缓存 = 缓存.取并集(附加表达式.Get());
                        else if (与基关系 == 表达式关系.交)
                            缓存 = 缓存.取交集(附加表达式.Get());
                    }
                    return 缓存;
                }

            
            }
            private enum 表达式终结类型
            {
                终结符,
                非终结符,
            }
            /// <summary>
            /// One condition on one attribute number. It matches objects that have a record for 属性号
            /// whose stored bytes satisfy 比较符号 against 属性值.
            /// </summary>
            public class 终结表达式
            {
                public int 属性号;
                public object 属性值;
                public 比较符号 比较符号;

                /// <summary>
                /// Computed on the first Get and returned unchanged afterwards.
                /// </summary>
                private 数值集合 对象号集合缓存;

                /// <summary>
                /// Test applied to the raw stored bytes of a single record.
                /// </summary>
                private delegate bool 比较(byte[] bs);

                /// <summary>
                /// For 等于, looks the value up in the interned 实体属性 table and collects the records
                /// pointing at that entry, with no byte comparisons; an unseen value gives an empty
                /// set. Every other operator builds a predicate that decodes stored bytes according
                /// to the runtime type of 属性值, then scans the log through 筛选对象号.
                /// </summary>
                public 数值集合 Get()
                {
                    if (对象号集合缓存 == null)
                    {
                        if (比较符号 == 比较符号.等于)
                        {
                            // Equal values share one 实体属性, so matching on its 编号 is equivalent to
                            // comparing the bytes.
                            Put记录.实体属性 实体属性 = Put记录.实体属性.查询(属性号, 属性值);
                            if (实体属性 == null)
                                对象号集合缓存 = new 数值集合();
                            else
                            {
                                int 属性编号 = 实体属性.编号;
                                // Covers every record ever written with this value, so an object
                                // whose attribute later changed to something else is still
                                // included.
                                var range = from a in one.Put记录List where a.实体属性号 == 属性编号 select a.对象号;
                                对象号集合缓存 = new 数值集合(range);
                            }
                            return 对象号集合缓存;
                        }

                        比较 比较 = null;
                        switch (比较符号)
                        {
                            // 判断等于 converts 属性值 to bytes on every call, so this runs once per
                            // scanned record.
                            case 比较符号.不等于: 比较 = bs => ! 判断等于(bs); break;
                            case 比较符号.大于:
                                // Type checks run in a fixed order and the first match wins. An
                                // enum is unboxed as int, which succeeds only for int-based enums.
                                // A null 属性值 throws NullReferenceException at GetType.
                                if (属性值 is int || 属性值.GetType().IsEnum)
                                {
                                    int 整数 = (int)属性值; 比较 = bs => BitConverter.ToInt32(bs, 0) > 整数; break;
                                }
                                if (属性值 is Color)
                                {
                                    // Colors compare by their signed ARGB integer. A fully opaque
                                    // color (alpha 255) is therefore negative and compares below
                                    // any color with alpha under 128.
                                    int 整数 = ((Color)属性值).ToArgb(); 比较 = bs => BitConverter.ToInt32(bs, 0) > 整数; break;
                                }
                                if (属性值 is uint)
                                {
                                    uint 整数 = (uint)属性值; 比较 = bs => BitConverter.ToUInt32(bs, 0) > 整数; break;
                                }
                                if (属性值 is DateTime)
                                {
                                    // Stored bytes are decoded with DateTime.FromBinary, so the
                                    // comparison expects the 64-bit binary form of a DateTime.
                                    DateTime 整数 = (DateTime)属性值; 比较 = bs => DateTime.FromBinary(BitConverter.ToInt64(bs, 0)) > 整数; break;
                                }
                                if (属性值 is TimeSpan)
                                {
                                    TimeSpan 整数 = (TimeSpan)属性值; 比较 = bs => TimeSpan.FromTicks(BitConverter.ToInt64(bs, 0)) > 整数; break;
                                }
                                if (属性值 is long)
                                {
                                    long 整数 = (long)属性值; 比较 = bs => BitConverter.ToInt64(bs, 0) > 整数; break;
                                }
                                if (属性值 is ulong)
                                {
                                    ulong 整数 = (ulong)属性值; 比较 = bs => BitConverter.ToUInt64(bs, 0) > 整数; break;
                                }
                                if (属性值 is short || 属性值 is char)
                                {
                                    // char and short both compare as Int16. A char above 32767
                                    // wraps in this cast; for example, 40000 becomes -25536.
                                    short 整数 = (short)Convert.ToInt32(属性值); 比较 = bs => BitConverter.ToInt16(bs, 0) > 整数; break;
                                }
                                if (属性值 is ushort)
                                {
                                    ushort 整数 = (ushort)属性值; 比较 = bs => BitConverter.ToUInt16(bs, 0) > 整数; break;
                                }
                                if (属性值 is byte)
                                {
                                    byte 整数 = (byte)属性值; 比较 = bs => bs[0] > 整数; break;
                                }
                                if (属性值 is sbyte)
                                {
                                    sbyte 整数 = (sbyte)属性值; 比较 = bs => ((sbyte)bs[0]) > 整数; break;
                                }
                                if (属性值 is float)
                                {
                                    float 整数 = (float)属性值; 比较 = bs => BitConverter.ToSingle(bs, 0) > 整数; break;
                                }
                                if (属性值 is double)
                                {
                                    double 整数 = (double)属性值; 比较 = bs => BitConverter.ToDouble(bs, 0) > 整数; break;
                                }
                                if (属性值 is decimal)
                                {
                                    // Stored bytes are read as a double and reparsed as decimal
                                    // through its string form, so the comparison only has double
                                    // precision.
                                    decimal 整数 = (decimal)属性值; 比较 = bs => Decimal.Parse(BitConverter.ToDouble(bs, 0).ToString()) > 整数; break;
                                }
                                // Reached for any other value type, such as string or bool, for
                                // which no ordering is defined here.
                                throw new Exception("未实现" + 属性值.GetType().Name + "比较");
                            case 比较符号.小于:
                                if (属性值 is int || 属性值.GetType().IsEnum)
                                {
                                    int 整数 = (int)属性值; 比较 = bs => BitConverter.ToInt32(bs, 0) < 整数; break;
                                }
                                if (属性值 is Color)
                                {
                                    int 整数 = ((Color)属性值).ToArgb(); 比较 = bs => BitConverter.ToInt32(bs, 0) < 整数; break;
                                }
                                if (属性值 is uint)
                                {
                                    uint 整数 = (uint)属性值; 比较 = bs => BitConverter.ToUInt32(bs, 0) < 整数; break;
                                }
                                if (属性值 is DateTime)
                                {
                                    DateTime 整数 = (DateTime)属性值; 比较 = bs => DateTime.FromBinary(BitConverter.ToInt64(bs, 0)) < 整数; break;
                                }
                                if (属性值 is TimeSpan)
                                {
                                    TimeSpan 整数 = (TimeSpan)属性值; 比较 = bs => TimeSpan.FromTicks(BitConverter.ToInt64(bs, 0)) < 整数; break;
                                }
                                if (属性值 is long)
                                {
                                    long 整数 = (long)属性值; 比较 = bs => BitConverter.ToInt64(bs, 0) < 整数; break;
                                }
                                if (属性值 is ulong)
                                {
                                    ulong 整数 = (ulong)属性值; 比较 = bs => BitConverter.ToUInt64(bs, 0) < 整数; break;
                                }
                                if (属性值 is short || 属性值 is char)
                                {
                                    short 整数 = (short)Convert.ToInt32(属性值); 比较 = bs => BitConverter.ToInt16(bs, 0) < 整数; break;
                                }
                                if (属性值 is ushort)
                                {
                                    ushort 整数 = (ushort)属性值; 比较 = bs => BitConverter.ToUInt16(bs, 0) < 整数; break;
                                }
                                if (属性值 is byte)
                                {
                                    byte 整数 = (byte)属性值; 比较 = bs => bs[0] < 整数; break;
                                }
                                if (属性值 is sbyte)
                                {
                                    sbyte 整数 = (sbyte)属性值; 比较 = bs => ((sbyte)bs[0]) < 整数; break;
                                }
                                if (属性值 is float)
                                {
                                    float 整数 = (float)属性值; 比较 = bs => BitConverter.ToSingle(bs, 0) < 整数; break;
                                }
                                if (属性值 is double)
                                {
                                    double 整数 = (double)属性值; 比较 = bs => BitConverter.ToDouble(bs, 0) < 整数; break;
                                }
                                if (属性值 is decimal)
                                {
                                    decimal 整数 = (decimal)属性值; 比较 = bs => Decimal.Parse(BitConverter.ToDouble(bs, 0).ToString()) < 整数; break;
                                }
                                throw new Exception("未实现" + 属性值.GetType().Name + "比较");
                            case 比较符号.大于或等于:
                                if (属性值 is int || 属性值.GetType().IsEnum)
                                {
                                    int 整数 = (int)属性值; 比较 = bs => BitConverter.ToInt32(bs, 0) >= 整数; break;
                                }
                                if (属性值 is Color)
                                {
                                    int 整数 = ((Color)属性值).ToArgb(); 比较 = bs => BitConverter.ToInt32(bs, 0) >= 整数; break;
                                }
                                if (属性值 is uint)
                                {
                                    uint 整数 = (uint)属性值; 比较 = bs => BitConverter.ToUInt32(bs, 0) >= 整数; break;
                                }
                                if (属性值 is DateTime)
                                {
                                    DateTime 整数 = (DateTime)属性值; 比较 = bs => DateTime.FromBinary(BitConverter.ToInt64(bs, 0)) >= 整数; break;
                                }
                                if (属性值 is TimeSpan)
                                {
                                    TimeSpan 整数 = (TimeSpan)属性值; 比较 = bs => TimeSpan.FromTicks(BitConverter.ToInt64(bs, 0)) >= 整数; break;
                                }
                                if (属性值 is long)
                                {
                                    long 整数 = (long)属性值; 比较 = bs => BitConverter.ToInt64(bs, 0) >= 整数; break;
                                }
                                if (属性值 is ulong)
                                {
                                    ulong 整数 = (ulong)属性值; 比较 = bs => BitConverter.ToUInt64(bs, 0) >= 整数; break;
                                }
                                if (属性值 is short || 属性值 is char)
                                {
                                    short 整数 = (short)Convert.ToInt32(属性值); 比较 = bs => BitConverter.ToInt16(bs, 0) >= 整数; break;
                                }
                                if (属性值 is ushort)
                                {
                                    ushort 整数 = (ushort)属性值; 比较 = bs => BitConverter.ToUInt16(bs, 0) >= 整数; break;
                                }
                                if (属性值 is byte)
                                {
                                    byte 整数 = (byte)属性值; 比较 = bs => bs[0] >= 整数; break;
                                }
                                if (属性值 is sbyte)
                                {
                                    sbyte 整数 = (sbyte)属性值; 比较 = bs => ((sbyte)bs[0]) >= 整数; break;
                                }
                                if (属性值 is float)
                                {
                                    float 整数 = (float)属性值; 比较 = bs => BitConverter.ToSingle(bs, 0) >= 整数; break;
                                }
                                if (属性值 is double)
                                {
                                    double 整数 = (double)属性值; 比较 = bs => BitConverter.ToDouble(bs, 0) >= 整数; break;
                                }
                                if (属性值 is decimal)
                                {
                                    decimal 整数 = (decimal)属性值; 比较 = bs => Decimal.Parse(BitConverter.ToDouble(bs, 0).ToString()) >= 整数; break;
                                }
                                throw new Exception("未实现" + 属性值.GetType().Name + "比较");
                            case 比较符号.小于或等于:
                                if (属性值 is int || 属性值.GetType().IsEnum)
                                {
                                    int 整数 = (int)属性值; 比较 = bs => BitConverter.ToInt32(bs, 0) <= 整数; break;
                                }
                                if (属性值 is Color)
                                {
                                    int 整数 = ((Color)属性值).ToArgb(); 比较 = bs => BitConverter.ToInt32(bs, 0) <= 整数; break;
                                }
                                if (属性值 is uint)
                                {
                                    uint 整数 = (uint)属性值; 比较 = bs => BitConverter.ToUInt32(bs, 0) <= 整数; break;
                                }
                                if (属性值 is DateTime)
                                {
                                    DateTime 整数 = (DateTime)属性值; 比较 = bs => DateTime.FromBinary(BitConverter.ToInt64(bs, 0)) <= 整数; break;
                                }
                                if (属性值 is TimeSpan)
                                {
                                    TimeSpan 整数 = (TimeSpan)属性值; 比较 = bs => TimeSpan.FromTicks(BitConverter.ToInt64(bs, 0)) <= 整数; break;
                                }
                                if (属性值 is long)
                                {
                                    long 整数 = (long)属性值; 比较 = bs => BitConverter.ToInt64(bs, 0) <= 整数; break;
                                }
                                if (属性值 is ulong)
                                {
                                    ulong 整数 = (ulong)属性值; 比较 = bs => BitConverter.ToUInt64(bs, 0) <= 整数; break;
                                }
                                if (属性值 is short || 属性值 is char)
                                {
                                    short 整数 = (short)Convert.ToInt32(属性值); 比较 = bs => BitConverter.ToInt16(bs, 0) <= 整数; break;
                                }
                                if (属性值 is ushort)
                                {
                                    ushort 整数 = (ushort)属性值; 比较 = bs => BitConverter.ToUInt16(bs, 0) <= 整数; break;
                                }
                                if (属性值 is byte)
                                {
                                    byte 整数 = (byte)属性值; 比较 = bs => bs[0] <= 整数; break;
                                }
                                if (属性值 is sbyte)
                                {
                                    sbyte 整数 = (sbyte)属性值; 比较 = bs => ((sbyte)bs[0]) <= 整数; break;
                                }
                                if (属性值 is float)
                                {
                                    float 整数 = (float)属性值; 比较 = bs => BitConverter.ToSingle(bs, 0) <= 整数; break;
                                }
                                if (属性值 is double)
                                {
                                    double 整数 = (double)属性值; 比较 = bs => BitConverter.ToDouble(bs, 0) <= 整数; break;
                                }
                                if (属性值 is decimal)
                                {
                                    decimal 整数 = (decimal)属性值; 比较 = bs => Decimal.Parse(BitConverter.ToDouble(bs, 0).ToString()) <= 整数; break;
                                }
                                throw new Exception("未实现" + 属性值.GetType().Name + "比较");
                            // The search bytes are converted once and captured by the predicate;
                            // each 基础功能 helper receives the stored bytes as its first argument.
                            case 比较符号.包含: case 比较符号.Start包含: case 比较符号.End包含:
                                byte[] bs2 = ByteConvertHelper.ToBytes(属性值);
                                if (比较符号 == 比较符号.包含)
                                    比较 = bs => 基础功能.包含(bs, bs2);
                                else if (比较符号 == 比较符号.Start包含)
                                    比较 = bs1 => 基础功能.Start包含(bs1, bs2);
                                else
                                    比较 = bs1 => 基础功能.End包含(bs1, bs2);
                                break;
                        }
                        // 筛选对象号 is lazy, so building the 数值集合 here is what actually scans the log.
                        IEnumerable<int> i = 筛选对象号(比较);
                        对象号集合缓存 = new 数值集合(i);
                    }
                    return 对象号集合缓存;
                }
                private bool 判断等于(byte[] bs)
                {
                    byte[] bs2 = ByteConvertHelper.ToBytes(属性值);
                    return 基础功能.等于(bs, bs2);
                }
                private bool 判断不等于(byte[] bs)
                {
                    return !判断等于(bs);
                }
                /// <summary>
                /// Walks the whole log in write order and yields the object number of each record
                /// for this attribute that passes the test. An object can be yielded once per
                /// passing record, including records later superseded by a newer value.
                /// </summary>
                private IEnumerable<int> 筛选对象号(比较 比较方法)
                {
                    foreach (Put记录 item in one.Put记录List)
                    {
                        // item.属性 resolves its 实体属性 on first access by a linear search of 编号表,
                        // then keeps it on the record.
                        if (item.属性.属性号 == 属性号)
                        {
                            if (比较方法(item.属性.值))
                            {
                                yield return item.对象号;
                            }
                        }
                    }
                }
                
            }
            public enum 表达式关系
            {
                无,
                并,
                交,
                补,
                左括号, 
                右括号,
            }
            public enum 比较符号
            {
                等于,
                不等于,
                大于,
                小于,
                大于或等于,
                小于或等于,
                包含,
                Start包含, End包含,
            }
            /// <summary>
            /// A cache derived from the log. It is built once and then updated by replaying only
            /// the records appended since the last Get; 时间号 is the number of the last record
            /// already applied.
            /// </summary>
            private abstract class 对象<T>
            {
                public T 缓存;
                int 时间号;
                public abstract void 处理a变动(Put记录 a);
                public abstract int 初始化();

                /// <summary>
                /// When the log has grown, finds the last applied record by 时间号 and feeds every
                /// later record to 处理a变动. If 时间号 is 0 because the cache was built from an empty
                /// log, FindLastIndex returns -1, so i starts at 0 and the whole log is replayed;
                /// with 3 records written since, all 3 are applied.
                /// </summary>
                public T Get()
                {
                    if (缓存 == null)
                    {
                        时间号 = 初始化();
                    }
                    // one.最新时间号 calls Last() on the log, which throws InvalidOperationException
                    // while the log is empty.
                    if (时间号 < one.最新时间号)
                    {
                        int i = one.Put记录List.FindLastIndex(a => a.时间号 == 时间号);
                        i++;
                        for (; i < one.Put记录List.Count; i++)
                        {
                            处理a变动(one.Put记录List[i]);
                        }
                        时间号 = one.最新时间号;
                    }
                    return 缓存;
                }
            }
            /// <summary>
            /// Map from object number to that object's records in write order, so FindLast on a
            /// list gives the current value of an attribute.
            /// </summary>
            private class 对象号分组对象 : 对象<Dictionary<int, List<Put记录>>>
            {
                public override int 初始化()
                {
                    缓存 = new Dictionary<int, List<Put记录>>();

                    // Grouping keeps log order within each object's list.
                    var ig = from a in one.Put记录List group a by a.对象号;
                    foreach (var item in ig)
                    {
                        缓存.Add(item.Key, item.ToList());
                    }

                    // Returns the newest record's 时间号, or 0 for an empty log, as the starting
                    // point for later replay.
                    Put记录 l0 = one.Put记录List.LastOrDefault();
                    if (l0 == null)
                        return 0;
                    return l0.时间号;
                }
                public override void 处理a变动(Put记录 a)
                {
                    List<Put记录> puts;
                    if (!缓存.TryGetValue(a.对象号, out puts))
                    {
                        puts = new List<Put记录>();
                        缓存.Add(a.对象号, puts);
                    }
                    puts.Add(a);
                }
            }

            /// <summary>
            /// Count of the set the expression evaluates to; the set stays cached on the
            /// expression.
            /// </summary>
            public int 查询数量(集合表达式 比较表达式)
            {

                数值集合 list = 比较表达式.Get();
                return list.Count;

            }
            /// <summary>
            /// Pairs an object number with its decoded sort key.
            /// </summary>
            private class inttobytes
            {
                public int i;
                public object b;
            }
            /// <summary>
            /// Orders object numbers by the latest value of one attribute, decoded as 排序属性类型. An
            /// object lacking that attribute passes null bytes to ToObject. OrderBy is stable, so
            /// ties keep their input order, and keys are compared with the default comparer, which
            /// requires comparable keys of a single type.
            /// </summary>
            private List<int> 排序(List<int> list, string 属性名, Type 排序属性类型, bool 降序排序)
            {
                int 属性号 = Bytes编号表.取编号(属性名);
                IEnumerable<inttobytes> inttobytesList = from a in list select
                        new inttobytes()
                        {
                            i = a,
                            b = ByteConvertHelper.ToObject(Get(a, 属性号)?.属性.值, 排序属性类型)
                        };
                List<inttobytes> list1 = inttobytesList.ToList();
                IEnumerable<inttobytes> eIntBytes;
                if (降序排序)
                    eIntBytes = from a in list1 orderby a.b descending select a;
                else
                    eIntBytes = from a in list1 orderby a.b select a;
                return (from a in eIntBytes select a.i).ToList();
            }
            /// <summary>
            /// Evaluates the expression and copies the resulting set into a list.
            /// </summary>
            public List<int> 查询全部(集合表达式 比较表达式)
            {
                数值集合 set = 比较表达式.Get();
                return set.ToList();
            }
            /// <summary>
            /// A query: the filter together with how to order its results.
            /// </summary>
            public class 数组表达式
            {
                public 集合表达式 表达式;
                public 排序信息类型 排序;
            }
            public class 排序信息类型
            {
                public string 属性名称;
                public Type 属性类型;
                public bool 降序排序;
            }
            /// <summary>
            /// Returns one attribute of the result at position 数组编号 after sorting, decoded as
            /// 返回值类型, or null if that object never wrote the attribute. 排序 must be set, and a
            /// position outside the result throws IndexOutOfRangeException.
            /// </summary>
            public object 查询(string 返回值属性名, Type 返回值类型, 数组表达式 比较表达式, int 数组编号)
            {
                var tResulet = 查询全部(比较表达式.表达式);
                tResulet = 排序(tResulet, 比较表达式.排序.属性名称, 比较表达式.排序.属性类型, 比较表达式.排序.降序排序);
                int RRecordIndex = tResulet.ToArray()[数组编号];
                int 属性编号 = Bytes编号表.取编号(返回值属性名);
                Put记录 record = Get(RRecordIndex, 属性编号);

                if (record != null)
                {
                    object aResulet = ByteConvertHelper.ToObject(record.属性.值, 返回值类型);

                    return aResulet;
                }
                return null;
            }
            /// <summary>
            /// Materializes a page of results as T objects, returning null rather than an empty
            /// list when nothing matches. A negative 数量 means all. The page is clamped to the
            /// result: with 10 results, 起始 8 and 数量 5, the end 13 becomes 10 and 2 objects come
            /// back, while a 起始 of 12 yields an empty list.
            /// </summary>
            public List<object> ToObjectList<T>(数组表达式 数组表达式, int 起始 = 0, int 数量 = -1)
                where T : new()
            {
                List<int> list = 查询全部(数组表达式.表达式);
                if (list.Count == 0)
                {
                    return null;
                }
                List<PropertyInfo> Properties = GetProperties<T>();
                if (数组表达式.排序 != null && 数组表达式.排序.属性名称 != null)
                {
                    // The sort name must match one of the properties GetProperties kept for T.
                    // Otherwise t属性 is null and reading its Name throws NullReferenceException.
                    PropertyInfo t属性 = Properties.Find(a => a.Name == 数组表达式.排序.属性名称);
                    list = 排序(list, t属性.Name, t属性.PropertyType, 数组表达式.排序.降序排序);
                }
                if (数量 < 0)
                {
                    数量 = list.Count();
                }
                int end = 起始 + 数量;
                if (end > list.Count)
                {
                    end = list.Count;
                    数量 = Math.Max(0, end - 起始);
                }
                List<object> Resulets = new List<object>(数量);
                for (int i = 起始; i < end; i++)
                {
                    int RecordIndex = list[i];
                    Resulets.Add(ToObject<T>(RecordIndex, Properties));
                }
                return Resulets;
            }
            /// <summary>
            /// Returns the public instance properties of T, minus those marked Ignore or PrimaryKey
            /// (inherited attributes count). These are the properties written to and read back from
            /// the log, each under the number Bytes编号表 gives its name.
            /// </summary>
            static List<PropertyInfo> GetProperties<T>()
            {
                PropertyInfo[] ps = typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty);
                List<PropertyInfo> r = new List<PropertyInfo>(ps.Length);
                foreach (PropertyInfo item in ps)
                {
                    if (item.GetCustomAttributes(typeof(IgnoreAttribute), true).Length == 0 && item.GetCustomAttributes(typeof(PrimaryKeyAttribute), true).Length == 0)
                    {
                        r.Add(item);
                    }
                }
                return r;
            }
            /// <summary>
            /// Builds a T from the latest record of each listed property for one object. Properties
            /// with no record, or whose value decodes to null, keep what new T() gave them. An
            /// object number absent from the log throws KeyNotFoundException.
            /// </summary>
            public T ToObject<T>(int 对象号, IList<PropertyInfo> Properties) where T : new()
            {
                T obj = new T();
                Dictionary<int, List<Put记录>> 分组 = 对象号分组.Get();
                List<Put记录> puts = 分组[对象号];
                foreach (var item in Properties)
                {
                    string 属性名 = item.Name;
                    int 属性号 = Bytes编号表.取编号(属性名);
                    Put记录 p;
                    p = puts.FindLast(a => a.属性.属性号 == 属性号);

                    if (p != null)
                    {
                        object resulet = ByteConvertHelper.ToObject(p.属性.值, item.PropertyType);
                        if (resulet != null)
                            item.SetValue(obj, resulet, null);
                    }
                }
                return obj;
            }
            /// <summary>
            /// Copies every T row from SQLiteHelper.主 into the log as a new object: a fresh object
            /// number, one record per property, and a 表名称 record holding T's name. Everything is
            /// written by a single 保存 at the end.
            /// </summary>
            public void 迁移数据<T>() where T : new()
            {
                List<T> list = SQLiteHelper.主.ToListAll<T>();
                string 实体类型名 = typeof(T).Name;

                List<PropertyInfo> Propertys = GetProperties<T>();
                foreach (T item in list)
                {
                    int 对象号 = 申请新对象号();
                    添加变动(对象号, Propertys, item);

                    int 属性号 = Bytes编号表.取编号("表名称");
                    Put(对象号, 属性号, 实体类型名);
                }
                保存();
            }
            /// <summary>
            /// Writes the defaults of a new T under object number 0. 申请新对象号 never returns 0,
            /// because it increments before returning.
            /// </summary>
            private void 添加默认属性值<T>(IList<PropertyInfo> Properties) where T : new()
            {
                添加变动(0, Properties, new T());
            }
            /// <summary>
            /// Returns the latest record of an attribute for an object, or null when the object or
            /// the attribute has none.
            /// </summary>
            private Put记录 Get(int 对象号, int 属性号)
            {
                Put记录 r = null;
                List<Put记录> puts;
                if (对象号分组.Get().Count > 0)
                    if (对象号分组.Get().TryGetValue(对象号, out puts))
                        r = puts.FindLast(a => a.属性.属性号 == 属性号);
                return r;
            }
            private object 获取属性值(int 对象号, string 属性名, Type type)
            {
                return null;
            }
            /// <summary>
            /// 时间号 of the newest record; throws InvalidOperationException when the log is empty.
            /// </summary>
            private int 最新时间号 => Put记录List.Last().时间号;
            /// <summary>
            /// Inserts the queued new rows before applying the queued updates, and empties each
            /// queue only after its call returns. If a call throws, its queue keeps its contents.
            /// </summary>
            public void 保存()
            {
                SQLite.InsertAll(主需要添加变化记录s);
                主需要添加变化记录s.Clear();

                SQLite.UpdateAll(主需要保存变化记录s);
                主需要保存变化记录s.Clear();
            }

            /// <summary>
            /// Returns the next object number, starting at 1 in a fresh store. It also queues this
            /// instance for update so the new maximum is saved with the next 保存.
            /// </summary>
            private int 申请新对象号()
            {
                Max对象号++;
                添加保存(this);
                return Max对象号;
            }
            private void 添加保存(object o)
            {
                if (!主需要保存变化记录s.Contains(o))
                {
                    主需要保存变化记录s.Add(o);
                }
            }
            /// <summary>
            /// Writes one record per property of 值 under 对象号. Null values are written too, so
            /// clearing a property supersedes its earlier value.
            /// </summary>
            public void 添加变动(int 对象号, IList<PropertyInfo> Properties, object 值)
            {
                foreach (var item in Properties)
                {
                    string 属性名 = item.Name;
                    int 属性号 = Bytes编号表.取编号(属性名);
                    object 值2 = item.GetValue(值, null);
                    if (值2 != null)
                    {
                        // An empty string is stored as null, so the two cannot be told apart when
                        // read back.
                        if (值2 is string s)
                        {
                            if (s == "")
                                值2 = null;
                        }
                    }
                    Put(对象号, 属性号, 值2);
                }
            }

            /// <summary>
            /// Interns the value, appends the record and sets 时间号 to the list count after the
            /// append; with 5 records loaded, the new one gets 6. It then queues the record for
            /// insertion and runs each registered handler in order.
            /// </summary>
            private Put记录 Put(int 对象号, int 属性号, object 值bytes)
            {
                Put记录 put = new Put记录(对象号, 属性号, 值bytes);
                Put记录List.Add(put);
                put.时间号 = Put记录List.Count;
                主需要添加变化记录s.Add(put);
                foreach (var item in 处理变动记录s)
                {
                    item.Invoke(put);
                }
                return put;
            }
        }

        /// <summary>
        /// One stored write: which object, which interned (attribute number, value bytes) entry,
        /// and its position 时间号 in the log, which is the primary key.
        /// </summary>
        private class Put记录
        {
            /// <summary>
            /// Cache for 属性, filled by the writing constructor or on first read.
            /// </summary>
            实体属性 T属性;
            public int 对象号 { get; set; }
            public int 实体属性号 { get; set; }
            public 实体属性 属性
            {
                get
                {
                    if (T属性 == null)
                    {
                        T属性 = 实体属性.Get(实体属性号);
                    }
                    return T属性;
                }
            }

            /// <summary>
            /// Leaves 属性 unresolved; it is looked up from 实体属性号 on first access.
            /// </summary>
            public Put记录()
            { }

            /// <summary>
            /// Finds or creates the interned entry for (属性号, value), which may queue a new 实体属性 for
            /// insertion.
            /// </summary>
            public Put记录(int 对象号, int 属性号, object 值bytes)
            {
                this.对象号 = 对象号;
                T属性 = 实体属性.Get(属性号, 值bytes);
                实体属性号 = T属性.编号;

            }
            [PrimaryKey]
            public int 时间号 { get; set; }

            /// <summary>
            /// Interning table of (attribute number, value bytes) pairs, each keyed by 编号. Records
            /// refer to values through it, so each distinct pair is stored once.
            /// </summary>
            public class 实体属性
            {
                /// <summary>
                /// Largest 编号 issued so far; each new entry takes the next number.
                /// </summary>
                private static int Max编号;
                public static List<实体属性> 编号表;
                /// <summary>
                /// Entries grouped by attribute number for lookups by value, kept in step with 编号表
                /// by 添加.
                /// </summary>
                private static Dictionary<int, List<实体属性>> 属性号字典;

                /// <summary>
                /// Runs on first use of the type and loads every entry through 数据记录s.SQLite, so the
                /// connection must already be open; the lambda supplies one default entry. Max编号 is
                /// read from the last loaded entry, so the list must end with the highest 编号.
                /// </summary>
                static 实体属性()
                {
                    编号表 = 数据记录s.SQLite.恢复ListAll<实体属性>(() => new List<object>() { new 实体属性() });
                    Max编号 = 编号表.Last().编号;
                    var g = from a in 编号表 group a by a.属性号;
                    属性号字典 = new Dictionary<int, List<实体属性>>(g.Count());
                    foreach (var item in g)
                    {
                        属性号字典.Add(item.Key, item.ToList());
                    }
                }
                
                /// <summary>
                /// Lookup only: returns null for an unseen value instead of adding it.
                /// </summary>
                public static 实体属性 查询(int 属性号, object 属性值)
                {
                    byte[] Bytes = ByteConvertHelper.ToBytes(属性值);
                    return Get(属性号, Bytes);
                }
                public static 实体属性 Get(int 属性号, byte[] Bytes)
                {
                    if (!属性号字典.TryGetValue(属性号, out List<实体属性> l0))
                        return null;
                    // Linear scan of this attribute's entries, comparing bytes with 基础功能.等于.
                    return l0.Find(a => 基础功能.等于(Bytes, a.值));
                }
                /// <summary>
                /// Find-or-add: returns the existing entry for these bytes or creates one.
                /// </summary>
                public static 实体属性 Get(int 属性号, object 属性值)
                {
                    byte[] Bytes = ByteConvertHelper.ToBytes(属性值);
                    实体属性 r = Get(属性号, Bytes);
                    if (r != null)
                        return r;
                    r = 添加(属性号, Bytes);
                    return r;
                }
                /// <summary>
                /// Issues the next 编号, registers the entry in both tables, and queues it on
                /// 数据记录s.one for insertion so it is saved with the next 保存.
                /// </summary>
                private static 实体属性 添加(int 属性号, byte[] Bytes)
                {
                    Max编号++;
                    实体属性 au = new 实体属性() {  编号 = Max编号, 属性号 = 属性号, 值 = Bytes };
                    编号表.Add(au);
                    数据记录s.one.主需要添加变化记录s.Add(au);
                    if (!属性号字典.TryGetValue(属性号, out var l))
                    {
                        l = new List<实体属性>();
                        属性号字典.Add(属性号, l);
                    }
                    l.Add(au);
                    return au;
                }
                /// <summary>
                /// Linear search by key; returns null when no entry has this 编号.
                /// </summary>
                public static 实体属性 Get(int 编号)
                {
                    return 编号表.Find(a => a.编号 == 编号);
                }

                [PrimaryKey]
                public int 编号 { get; set; }
                public int 属性号 { get; set; }
                public byte[] 值 { get; set; }
            }
        }
    }
}
