/*
 * Xunit tests that write four payment rows into the store once, then check filtering, union,
 * aggregates, named time ranges, ordered paging and a comparison expression against them. Every
 * test reads the same static rows, so the expected counts and ids assume that these four are the
 * only 查询收款 rows in the fresh temporary working folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SQLite;
using Xunit;
using 数据库;

namespace BackEnd.Tests
{
    public class 查询收款
    {
        [PrimaryKey]
        public int 编号 { get; set; }
        public string 收款类型 { get; set; }
        public double 收款金额 { get; set; }
        public DateTime 收款时间 { get; set; }
    }

    public class 比较对象
    {
        [PrimaryKey]
        public int 编号 { get; set; }
    }

    public class 查询Tests
    {
        /// <summary>2026-12-14 是星期一。</summary>
        static readonly DateTime 现在 = new DateTime(2026, 12, 14, 10, 0, 0);

        /// <summary>
        /// The static initializer runs 放入 once for the type, so the rows are written before any
        /// test reads them.
        /// </summary>
        static readonly 查询收款[] 收款 = 放入();

        static 查询收款[] 放入()
        {
            // This call runs 测试环境's static constructor first, so the store opens in the temporary
            // folder and not in the configured one.
            测试环境.准备();
            var 行 = new[]
            {
                new 查询收款 { 收款类型 = "微信收款", 收款金额 = 1.5, 收款时间 = new DateTime(2026, 12, 14, 9, 0, 0) },
                new 查询收款 { 收款类型 = "支付宝收款", 收款金额 = 2.5, 收款时间 = new DateTime(2026, 12, 13, 20, 0, 0) },
                new 查询收款 { 收款类型 = "微信收款", 收款金额 = 4, 收款时间 = new DateTime(2026, 12, 10) },
                new 查询收款 { 收款类型 = "现金", 收款金额 = 3, 收款时间 = new DateTime(2026, 11, 20) },
            };
            // 编号 is never set above, and the helper below reads it from these same objects after
            // the write, so the expected ids are whatever PutWork leaves in them.
            new 数据记录s.PutWork(行);
            return 行;
        }

        /// <summary>
        /// Maps row indexes to stored ids; for example, 编号(0, 2) gives the ids of the two 微信收款
        /// rows.
        /// </summary>
        static int[] 编号(params int[] 下标) => 下标.Select(i => 收款[i].编号).ToArray();

        static 运算生成集合 全部() => new 表集合<查询收款>();

        [Fact] // 工作 18
        public void 筛选_表集合_取交集()
        {
            Assert.Equal(编号(0, 1, 2, 3), 全部().GetToList());
            Assert.Equal(编号(0, 1, 2, 3), new 表集合("查询收款").GetToList());
            var 微信 = 全部().取交集("收款类型", "微信收款", 运算生成集合.值比较符号.等于);
            Assert.Equal(编号(0, 2), 微信.GetToList());
            // Of the 微信 rows (1.5 and 4), only row 2 has an amount above 2.0.
            Assert.Equal(编号(2), 微信.取交集("收款金额", 2.0, 运算生成集合.值比较符号.大于).GetToList());
            Assert.Equal(编号(3), new 筛选("收款金额", 3.0, 运算生成集合.值比较符号.等于).GetToList());
        }

        [Fact]
        public void 筛选_每个比较符号_每种值类型()
        {
            // Each value triple below is ascending, so index 1 is the middle value, and the 期望
            // table lists the indexes each operator should keep against that middle value.
            var 对象 = new[] { new 比较对象(), new 比较对象(), new 比较对象() };
            new 数据记录s.PutWork(对象);
            var 号 = 对象.Select(o => o.编号).ToArray();
            var 例 = new List<object[]>
            {
                new object[] { 1, 2, 3 }, new object[] { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday },
                new object[] { Color.FromArgb(1), Color.FromArgb(2), Color.FromArgb(3) }, new object[] { 1u, 2u, 3u },
                new object[] { new DateTime(2026, 1, 1), new DateTime(2026, 6, 1), new DateTime(2026, 12, 1) },
                new object[] { TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(2), TimeSpan.FromMinutes(3) }, new object[] { -1L, 0L, 1L },
                new object[] { (short)-5, (short)0, (short)5 }, new object[] { 'a', 'b', 'c' }, new object[] { (ushort)1, (ushort)2, (ushort)3 },
                new object[] { (byte)1, (byte)2, (byte)3 }, new object[] { -1.5f, 0f, 1.5f }, new object[] { -1.5, 0.0, 1.5 },
                new object[] { 1.25m, 2.5m, 3.75m }, new object[] { 1UL, 2UL, 3UL }, new object[] { (sbyte)-1, (sbyte)0, (sbyte)1 },
            };
            var 期望 = new Dictionary<运算生成集合.值比较符号, int[]>
            {
                { 运算生成集合.值比较符号.等于, new[] { 1 } }, { 运算生成集合.值比较符号.不等于, new[] { 0, 2 } },
                { 运算生成集合.值比较符号.大于, new[] { 2 } }, { 运算生成集合.值比较符号.小于, new[] { 0 } },
                { 运算生成集合.值比较符号.大于或等于, new[] { 1, 2 } }, { 运算生成集合.值比较符号.小于或等于, new[] { 0, 1 } },
            };
            foreach (var 值 in 例)
            {
                // The property name comes from the CLR type name, for example "比较_Int32", so each
                // value type gets its own property number.
                var 属性名 = "比较_" + 值[0].GetType().Name;
                var 属性号 = Bytes编号表.取编号(属性名);
                for (int i = 0; i < 3; i++)
                {
                    // ulong is written as BitConverter's 8 bytes and sbyte as its single
                    // two's-complement byte; every other type goes through ToBytes.
                    var bs = 值[i] is ulong ? BitConverter.GetBytes((ulong)值[i]) : 值[i] is sbyte ? new[] { (byte)(sbyte)值[i] } : 值[i].ToBytes();
                    数据记录s.Def.Put(号[i], 属性号, bs);
                }
                foreach (var 符号 in 期望)
                {
                    // For ulong and sbyte, only the four ordering operators are checked.
                    if (值[0] is ulong || 值[0] is sbyte)
                    {
                        if (符号.Key == 运算生成集合.值比较符号.等于 || 符号.Key == 运算生成集合.值比较符号.不等于) continue;
                    }
                    var 应得 = 符号.Value.Select(i => 号[i]).ToList();
                    Assert.True(应得.SequenceEqual(new 筛选(属性号, 值[1], 符号.Key).GetToList()), 属性名 + " " + 符号.Key);
                    // Both paths must agree: a direct 筛选 by property number, and an intersection
                    // on 表集合 by property name.
                    Assert.True(应得.SequenceEqual(new 表集合<比较对象>().取交集(属性名, 值[1], 符号.Key).GetToList()), 属性名 + " " + 符号.Key);
                }
            }
            var 文字号 = Bytes编号表.取编号("比较_文字");
            var 文字 = new[] { "微信收款", "支付宝收款", "现金" };
            for (int i = 0; i < 3; i++) 数据记录s.Def.Put(号[i], 文字号, 文字[i].ToBytes());
            // "收" occurs in the first two strings only, "微信" starts only the first, and "收款" ends
            // the first two.
            Assert.Equal(new[] { 号[0], 号[1] }, new 筛选(文字号, "收", 运算生成集合.值比较符号.包含).GetToList());
            Assert.Equal(new[] { 号[0] }, new 筛选(文字号, "微信", 运算生成集合.值比较符号.Start包含).GetToList());
            Assert.Equal(new[] { 号[0], 号[1] }, new 筛选(文字号, "收款", 运算生成集合.值比较符号.End包含).GetToList());
            // Greater-than on text must throw exactly Exception when Get runs.
            Assert.Throws<Exception>(() => new 筛选(文字号, "现金", 运算生成集合.值比较符号.大于).Get());
        }

        [Fact] // 工作 19
        public void 并集_两个集合中任一的对象()
        {
            // The union of the 现金 row (3) and the 支付宝 row (1) is expected in ascending id order.
            var 并 = new 并集
            {
                基集合 = 全部().取交集("收款类型", "现金", 运算生成集合.值比较符号.等于),
                并集合 = 全部().取交集("收款类型", "支付宝收款", 运算生成集合.值比较符号.等于),
            };
            Assert.Equal(编号(1, 3), 并.GetToList());
            Assert.Equal(2, 并.Count);
        }

        [Fact] // 工作 20
        public void 聚合_计数最大最小求和分组()
        {
            var 集 = 全部();
            Assert.Equal(4, 集.Count);
            // The amounts 1.5, 2.5, 4 and 3 give max 4, min 1.5 and sum 11.
            Assert.Equal(4.0, 集.GetMax<double>("收款金额"));
            Assert.Equal(1.5, 集.GetMin<double>("收款金额"));
            Assert.Equal(11f, 运算生成集合.Sum<double>(集.Get(), "收款金额"));
            // Grouping by 收款类型 gives three groups; 微信收款 holds rows 0 and 2.
            var 组 = 集.GroupBy<string>("收款类型").ToDictionary(g => g.nmae, g => g.集合.ToList());
            Assert.Equal(编号(0, 2), 组["微信收款"]);
            Assert.Equal(3, 组.Count);
            Assert.Equal(5, 运算生成集合.Add(2, 3));
        }

        [Fact]
        public void 聚合_空集与缺值与不支持的类型()
        {
            // On an empty set, max, min and sum come back as 0 and GroupBy returns null; an
            // unknown property gives min 0.
            var 空 = 全部().取交集("收款类型", "无此类型", 运算生成集合.值比较符号.等于);
            Assert.Equal(0, 空.Count);
            Assert.Equal(0.0, 空.GetMax<double>("收款金额"));
            Assert.Equal(0.0, 空.GetMin<double>("收款金额"));
            Assert.Null(空.GroupBy<string>("收款类型"));
            Assert.Equal(0f, 运算生成集合.Sum<double>(空.Get(), "收款金额"));
            Assert.Equal(0, 全部().GetMin<int>("无此属性"));
            Assert.Equal(1.5f, 运算生成集合.Add(1f, 0.5f));
            Assert.Equal(1.5, 运算生成集合.Add(1.0, 0.5));
            Assert.Equal(1.5m, 运算生成集合.Add(1m, 0.5m));
            // Add on long values is expected to yield 0, unlike the float, double and decimal
            // cases above.
            Assert.Equal(0L, 运算生成集合.Add(1L, 2L));
        }

        [Fact] // 工作 21
        public void 时间段_附加到集合()
        {
            // Counts rows whose 收款时间 falls in the named range relative to Monday 2026-12-14 10:00.
            // 今天 matches row 0, 昨天 row 1, and 本周 -1 (Dec 7–14) rows 1 and 2. 本月 matches the three
            // December rows.
            int 数(string 名称, int 第几) => 全部().附加StringTo时间段表达式(现在, 名称, "收款时间", 第几).Count;
            Assert.Equal(1, 数("今天", 0));
            Assert.Equal(1, 数("昨天", 0));
            Assert.Equal(1, 数("本周", 0));
            Assert.Equal(2, 数("本周", -1));
            Assert.Equal(3, 数("本月", 0));
            Assert.Equal(4, 数("全部", 0));
            var 集 = 全部();
            // With a null property name, the same set instance comes back unchanged.
            Assert.Same(集, 集.附加StringTo时间段表达式(现在, "今天", null, 0));
        }

        [Fact]
        public void 时间段_每个名称的起止()
        {
            string 段(string 名称, int 第几, DateTime? 时刻 = null)
            {
                var d = 时间段.FromString(时刻 ?? 现在, 名称, 第几);
                return d.Min.ToString("yyyy-MM-dd HH") + "~" + d.Max.ToString("yyyy-MM-dd HH");
            }
            Assert.True(时间段.FromString(现在, "全部", 0).IsAll);
            Assert.Equal("2026-12-14 00~2026-12-15 00", 段("今天", 0));
            Assert.Equal("2026-12-15 00~2026-12-16 00", 段("今天", 1));
            Assert.Equal("2026-12-13 00~2026-12-14 00", 段("昨天", 0));
            // 近日 is a rolling 24 hours ending at the given time, not a calendar day.
            Assert.Equal("2026-12-13 10~2026-12-14 10", 段("近日", 0));
            Assert.Equal("2026-12-14 00~2026-12-21 00", 段("本周", 0));
            // Sunday Dec 20 at 23:00 still falls in the week starting Monday Dec 14, so weeks
            // start on Monday.
            Assert.Equal("2026-12-14 00~2026-12-21 00", 段("本周", 0, new DateTime(2026, 12, 20, 23, 0, 0)));
            Assert.Equal("2026-12-07 00~2026-12-14 00", 段("本周", -1));
            // 近一周 covers the seven days ending at the end of today.
            Assert.Equal("2026-12-08 00~2026-12-15 00", 段("近一周", 0));
            Assert.Equal("2026-12-01 00~2027-01-01 00", 段("本月", 0));
            Assert.Equal("2026-11-01 00~2026-12-01 00", 段("本月", -1));
            Assert.Equal("2026-10-01 00~2027-01-01 00", 段("本季", 0));
            Assert.Equal("2026-07-01 00~2026-10-01 00", 段("本季", -1));
            Assert.Equal("2026-01-01 00~2027-01-01 00", 段("本年", 0));
            Assert.Equal("2025-01-01 00~2026-01-01 00", 段("本年", -1));
            // A name the parser does not know yields null.
            Assert.Null(时间段.FromString(现在, "上周", 0));
        }

        static 有序集合 按金额(运算生成集合 集, string 属性名称 = "收款金额", bool 降序 = true) =>
            new 有序集合 { 集合 = 集, 排序信息 = new 排序信息类型 { 属性名称 = 属性名称, 属性类型 = typeof(double), 降序排序 = 降序 } };

        static string 金额(List<object> 列表) => string.Join(",", 列表.Cast<查询收款>().Select(r => r.收款金额));

        [Fact] // 工作 22
        public void 有序集合_排序分页与查询()
        {
            var 有序 = 按金额(全部());
            // Descending amounts are 4, 3, 2.5, 1.5; start 1 with count 2 skips one and returns 3
            // and 2.5.
            Assert.Equal("3,2.5", 金额(有序.ToObjectList(typeof(查询收款), 1, 2)));
            // Position 0 in descending order is the 4.0 row, whose type is 微信收款.
            Assert.Equal("微信收款", 有序.查询("收款类型", typeof(string), 0));
            Assert.Equal(2, 有序集合.创建终结("收款类型", "微信收款", 运算生成集合.值比较符号.等于).集合.Count);
            var 现金 = 有序集合.创建终结符(Bytes编号表.取编号("收款类型"), "现金", 运算生成集合.值比较符号.等于);
            Assert.Equal("3", 金额(现金.ToObjectList(typeof(查询收款))));
            // Each id is paired with its stored amount read as double: ids of rows 0 and 1 give
            // 1.5 and 2.5.
            var 对 = 有序集合.Tointtobytes(编号(0, 1).ToList(), "收款金额", typeof(double));
            Assert.Equal(new object[] { 1.5, 2.5 }, 对.Select(p => p.b));
            Assert.Equal(编号(0, 1), 对.Select(p => p.i));
        }

        [Fact]
        public void 有序集合_起始与数量截断_排序属性缺失_空集()
        {
            // Start 3 with count 10 is cut to the one remaining item, 1.5.
            Assert.Equal("1.5", 金额(按金额(全部()).ToObjectList(typeof(查询收款), 3, 10)));
            // Ascending order is 1.5, 2.5, 3, 4; start 1 with no count returns the rest.
            Assert.Equal("2.5,3,4", 金额(按金额(全部(), 降序: false).ToObjectList(typeof(查询收款), 1)));
            // With a missing sort property, the rows keep their stored order, so amounts come out
            // unsorted.
            Assert.Equal("1.5,2.5,4,3", 金额(按金额(全部(), "无此属性").ToObjectList(typeof(查询收款))));
            var 空 = 全部().取交集("收款类型", "无此类型", 运算生成集合.值比较符号.等于);
            Assert.Empty(按金额(空).ToObjectList(typeof(查询收款)));
        }

        [Fact] // 工作 23
        public void 比较表达式_按字段比较()
        {
            var 表达式 = new 比较表达式 { 属性号 = Bytes编号表.取编号("收款金额"), 属性值 = 2.5, 比较符号 = 运算生成集合.值比较符号.大于或等于 };
            // At least 2.5 keeps rows 1 (2.5), 2 (4) and 3 (3) and drops row 0 (1.5).
            Assert.Equal(编号(1, 2, 3), 表达式.Get().ToList());
        }
    }
}
