/*
 * Tests for general utilities: the range set 数值集合 and its bit-array variant, byte conversion round
 * trips, registry and byte-array helpers in 基础功能, IndexOf, a create-once dictionary, variable
 * expressions and bags, value numbering, and property values that follow a reference.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;
using 数据库;

namespace BackEnd.Tests
{
    public class 基础Tests
    {
        /// <summary>
        /// Renders the set's internal ranges as min-max pairs, so merging and splitting can be
        /// checked directly.
        /// </summary>
        static string 区间(数值集合 s) => string.Join(" ", s.list.Select(q => q.Min + "-" + q.Max));

        [Fact] // 工作 24
        public void 数值集合_增删计数遍历交并()
        {
            var s = new 数值集合();
            s.Add(1, 3);
            s.Add(7, 9);
            // 4-6 fills the gap between 1-3 and 7-9, so all three merge into 1-9.
            s.Add(4, 6);
            Assert.Equal("1-9", 区间(s));
            // Removing an inner value splits one range in two.
            s.Remove(5);
            Assert.Equal("1-4 6-9", 区间(s));
            Assert.Equal(8, s.Count);
            Assert.Equal(new[] { 1, 2, 3, 4, 6, 7, 8, 9 }, s.ToList());
            var 经过 = new List<int>();
            // The callback returns whether to go on; at 3 it returns false and the walk stops.
            s.遍历处理(i => { 经过.Add(i); return i < 3; });
            Assert.Equal(new[] { 1, 2, 3 }, 经过);
            Assert.Equal(new[] { 2, 3, 7 }, s.取交集(new 数值集合(new[] { 2, 3, 5, 7, 20 })).ToList());
            // 取并集 builds a new set: 10-11 touches 9 and joins 6-9, while s itself stays unchanged.
            Assert.Equal("1-4 6-11", 区间(s.取并集(new 数值集合(10, 11))));
            Assert.Equal("1-4 6-9", 区间(s));
        }

        [Fact]
        public void 数值集合_合并与拆分的边界()
        {
            // Unsorted input is sorted and merged: 1, 2 and 3 form one range, and 5 stands alone.
            var s = new 数值集合(new[] { 5, 1, 3, 2 });
            Assert.Equal("1-3 5-5", 区间(s));
            // 4 is adjacent to both 1-3 and 5-5, so it bridges them.
            s.Add(4);
            Assert.Equal("1-5", 区间(s));
            s.Add(10, 12);
            s.Add(20, 22);
            // A range covering existing ranges absorbs them.
            s.Add(0, 30);
            Assert.Equal("0-30", 区间(s));
            s.Remove(0);
            s.Remove(30);
            // Removing the end values trims 0-30 to 1-29; 40 was never present, so removing it
            // changes nothing.
            s.Remove(40);
            Assert.Equal("1-29", 区间(s));
            var 单 = new 数值集合(5, 5);
            单.Remove(5);
            // Removing the only value empties the set, and removing an absent value afterwards
            // does no harm.
            单.Remove(6);
            Assert.Equal(0, 单.Count);
            s.Add(31, 31);
            s.Add(33, 35);
            // 32 joins 31 and 33-35, but 30 is still missing, so 1-29 stays separate.
            s.Add(32, 32);
            Assert.Equal("1-29 31-35", 区间(s));
            var 交 = new 数值集合(new[] { 0, 1, 2, 29, 30, 31, 40 }).取交集(s);
            Assert.Equal(new[] { 1, 2, 29, 31 }, 交.ToList());
            Assert.Equal(0, new 数值集合().取交集(s).Count);
        }

        [Fact] // 工作 25
        public void 数值集合Array_按位增查与长度()
        {
            // Values are offset from int.MinValue, so 基 + 5 is bit 5 and 基 + 40 is bit 40.
            int 基 = int.MinValue;
            var a = new 数值集合Array(0);
            a.Add(基 + 5);
            a.Add(基 + 40);
            Assert.True(a.Get(基 + 5));
            Assert.False(a.Get(基 + 6));
            Assert.True(a.Get(基 + 40));
            // Length grows to one past the highest bit set: 40 + 1 = 41.
            Assert.Equal(41UL, a.Length);
            // Shrinking to 10 discards bit 40, and growing back to 64 leaves it cleared, while bit
            // 5 survives.
            a.Length = 10;
            a.Length = 64;
            Assert.False(a.Get(基 + 40));
            Assert.True(a.Get(基 + 5));
        }

        [Fact] // 工作 26
        public void 字节转换_往返与不支持的类型()
        {
            var 值 = new object[] { "文字", true, (short)-2, -3, -4L, 1.5f, 2.25, '字', 5u, (ushort)6, new DateTime(2026, 12, 14, 1, 2, 3), TimeSpan.FromSeconds(7), new byte[] { 1, 2 }, (byte)200, Guid.NewGuid() };
            foreach (var v in 值)
                Assert.Equal(v, v.ToBytes().ToObject(v.GetType()));
            Assert.Equal(1.25m, 1.25m.ToBytes().ToObject(typeof(decimal)));
            Assert.Equal(Color.FromArgb(10, 20, 30, 40).ToArgb(), ((Color)Color.FromArgb(10, 20, 30, 40).ToBytes().ToObject(typeof(Color))).ToArgb());
            Assert.Equal(DayOfWeek.Friday, DayOfWeek.Friday.ToBytes().ToObject(typeof(DayOfWeek)));
            var 时刻 = new DateTimeOffset(2026, 1, 1, 8, 0, 0, TimeSpan.FromHours(8));
            // Only the UTC instants are compared.
            Assert.Equal(时刻.UtcDateTime, ((DateTimeOffset)时刻.ToBytes().ToObject(typeof(DateTimeOffset))).UtcDateTime);
            Assert.Null(ByteConvertHelper.ToBytes(null));
            Assert.Null(ByteConvertHelper.ToObject(null, typeof(int)));
            // A type without a conversion raises NotSupportedException.
            Assert.Throws<NotSupportedException>(() => new object().ToBytes());
            Assert.Equal(new List<string> { "甲", "乙" }, ByteConvertHelper.Bytes2Object(ByteConvertHelper.Object2Bytes(new List<string> { "甲", "乙" })));
            Assert.Equal("收款", ByteConvertHelper.ToString("收款".GetBytes()));
            Assert.Null(ByteConvertHelper.GetBytes(null));
            using (var 图 = new Bitmap(8, 6))
                Assert.Equal(new Size(8, 6), ((Image)图.ToBytes().ToObject(typeof(Bitmap))).Size);
        }

        [Fact] // 工作 27
        public void 基础功能_注册表()
        {
            // A unique subkey under a shared test root keeps runs apart, and finally removes the
            // whole root.
            var 项 = @"BackEndTests\" + Guid.NewGuid().ToString("N");
            try
            {
                Assert.True(基础功能.写注册项值(项, "文件夹", "/opt/软件"));
                Assert.Equal("/opt/软件", 基础功能.读注册项值(项, "文件夹"));
                Assert.Equal("/opt/软件", 基础功能.取注册项(项, "文件夹"));
                // The software path joins the stored folder and the file name.
                Assert.Equal("/opt/软件/软件.exe", 基础功能.注册项取软件路径(Registry.CurrentUser, 项, "文件夹", "软件.exe"));
                基础功能.删除注册项值(项, "文件夹");
                // After deletion the reader gives an empty string but 取注册项 gives null; under a
                // missing key the path falls back to the bare file name.
                Assert.Equal("", 基础功能.读注册项值(项, "文件夹"));
                Assert.Null(基础功能.取注册项(项, "文件夹"));
                Assert.Equal("软件.exe", 基础功能.注册项取软件路径(Registry.CurrentUser, 项 + "无", "文件夹", "软件.exe"));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree("BackEndTests", false);
            }
        }

        [Fact] // 工作 27
        public void 基础功能_字节数组比较与包含()
        {
            byte[] a = { 1, 2, 3, 4, 5, 6 }, b = { 1, 2, 3, 4, 5, 7 };
            Assert.Equal(0, 基础功能.比较(a, (byte[])a.Clone()));
            // 比较 orders arrays by their first differing byte; a proper prefix sorts first, null
            // sorts before an array, and two nulls are equal.
            Assert.True(基础功能.比较(a, b) < 0 && 基础功能.比较(b, a) > 0);
            Assert.True(基础功能.比较(new byte[] { 1, 2 }, new byte[] { 1, 3 }) < 0);
            Assert.True(基础功能.比较(null, a) < 0 && 基础功能.比较(a, null) > 0 && 基础功能.比较(null, null) == 0);
            Assert.True(基础功能.比较(new byte[] { 1, 2, 3, 4 }, a) < 0 && 基础功能.比较(a, new byte[] { 1, 2, 3, 4 }) > 0);
            Assert.True(基础功能.比较(new byte[0], new byte[0]) == 0 && 基础功能.比较(new byte[0], a) < 0);
            Assert.True(a.等于((byte[])a.Clone()) && new byte[0].等于(new byte[0]));
            Assert.False(a.等于(b) || a.等于(new byte[] { 1, 2, 3 }) || a.等于(null));
            Assert.True(new byte[] { 9, 1, 2 }.等于(new byte[] { 9, 1, 2 }) && !new byte[] { 9, 1, 2 }.等于(new byte[] { 9, 1, 3 }));
            // 包含 looks for a contiguous run, and Start包含 and End包含 anchor it to either end; a
            // longer pattern, an empty source or a null pattern gives false.
            Assert.True(a.包含(new byte[] { 3, 4, 5 }) && !a.包含(new byte[] { 3, 5 }));
            Assert.True(a.Start包含(new byte[] { 1, 2 }) && !a.Start包含(new byte[] { 2 }));
            Assert.True(a.End包含(new byte[] { 5, 6 }) && !a.End包含(new byte[] { 5 }));
            Assert.False(new byte[] { 1 }.包含(a) || new byte[0].Start包含(new byte[] { 1 }) || a.End包含(null));
        }

        [Fact] // 工作 27
        public void 基础功能_图片与字节()
        {
            using (var 图 = new Bitmap(8, 6))
            {
                var bs = 基础功能.Bitmap2Bytes(图);
                Assert.Equal(new byte[] { 0xFF, 0xD8 }, bs.Take(2));
                Assert.Equal(new Size(8, 6), 基础功能.Bytes2Bitmap(bs).Size);
            }
            // Bytes that are not an image make Bytes2Bitmap return null instead of throwing.
            Assert.Null(基础功能.Bytes2Bitmap(new byte[] { 1, 2, 3 }));
        }

        [Fact] // 工作 28
        public void IndexOf_两种重载()
        {
            var 列 = new[] { "甲", "乙", "丙" };
            Assert.Equal(1, 列.IndexOf("乙"));
            Assert.Equal(-1, 列.IndexOf("丁"));
            // With a case-insensitive comparer the first match wins: B at 1 comes before b.
            Assert.Equal(1, new[] { "a", "B", "b" }.IndexOf("b", StringComparer.OrdinalIgnoreCase));
            Assert.Equal(-1, new[] { "a", "B" }.IndexOf("c", StringComparer.OrdinalIgnoreCase));
            Assert.Equal(0, new[] { 3, 5, 3 }.IndexOf(3));
            // A null element is passed over without throwing.
            Assert.Equal(1, new[] { null, "a" }.IndexOf("a"));
            Assert.Equal(-1, new int[0].IndexOf(3));
            Assert.Equal(-1, new string[0].IndexOf("a", StringComparer.OrdinalIgnoreCase));
        }

        [Fact] // 工作 29
        public void 字典_创建_每键一次()
        {
            var 字典 = new 字典<int, string>();
            int 次数 = 0;
            // The factory runs only for an absent key, so the second call returns the first value
            // and the count stays 1.
            Assert.Equal("一", 字典.创建(1, () => { 次数++; return "一"; }));
            Assert.Equal("一", 字典.创建(1, () => { 次数++; return "又"; }));
            Assert.Equal(1, 次数);
            // A null result is not kept, so key 2 is created again by the next call.
            Assert.Null(字典.创建(2, () => null));
            Assert.Equal("二", 字典.创建(2, () => "二"));
        }

        [Fact] // 工作 30
        public void 变量表达式与包_取值与加()
        {
            Assert.Equal(5, new 变量表达式(5).Get());
            var 包 = new 包();
            包.Set(700, 20);
            包.Set(700, 21);
            // Set on an existing key overwrites it, so the expression doubles 21 to 42.
            Assert.Equal(42, new 变量表达式(b => (int)b.Get(700) * 2, 包).Get());
            Assert.Equal(5, 变量表达式.加(2, 3));
            // Get on a key that was never set throws.
            Assert.Throws<KeyNotFoundException>(() => 包.Get(701));
        }

        [Fact] // 工作 31
        public void 值编号_相等的值共用编号()
        {
            var 甲 = 数据库.抽象.值编号.引用("值编号甲");
            // Equal values share one number, and different values get different numbers.
            Assert.Equal(甲, 数据库.抽象.值编号.引用("值编号甲"));
            Assert.NotEqual(甲, 数据库.抽象.值编号.引用("值编号乙"));
        }

        [Fact] // 工作 32
        public void 值与z_自身取值与按所属对象查找()
        {
            var 自身 = new object();
            var 值 = new 值<object> { 所属对象 = 自身 };
            Assert.Same(自身, 值.GetT());
            // z.to finds the 值 whose 所属对象 is the given object; an unregistered object gives null.
            Assert.Same(值, z.to<object>(自身));
            Assert.Null(z.to<object>(new object()));
        }

        class 整数引用 : 引用值<int> { }
        class 根值 : 属性值<int> { public int 数; public override int GetT() => 数; }
        /// <summary>
        /// Reads the 属性值 held in 引用.值 and doubles it.
        /// </summary>
        class 倍值 : 属性值<int> { public override int GetT() => 引用.值.值 * 2; }

        [Fact]
        public void 属性值_沿引用取值()
        {
            var 根 = new 根值 { 数 = 3 };
            var 派生 = new 倍值 { 引用 = new 整数引用 { 值 = 根 } };
            Assert.Equal(6, 派生.值);
            // The value is computed on each read, so changing the root moves the derived value
            // from 6 to 8.
            根.数 = 4;
            Assert.Equal(8, 派生.值);
        }
    }
}
