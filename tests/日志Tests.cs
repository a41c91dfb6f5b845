/*
 * Tests for the property log 数据记录s. PutWork gives each object a new number and writes its
 * properties as records, and UpWork appends changed values. Reads, deletions, rows migrated from
 * the main database and value numbers must all survive a restart. A restart is simulated by
 * loading everything again in a new AppDomain and passing a result back through AppDomain data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using Xunit;
using 数据库;

namespace BackEnd.Tests
{
    public class 放入记录
    {
        [PrimaryKey]
        public int 编号 { get; set; }
        public string 类型 { get; set; }
        public double 金额 { get; set; }
        public DateTime 时间 { get; set; }
    }

    public class 读取记录
    {
        [PrimaryKey]
        public int 编号 { get; set; }
        public string 类型 { get; set; }
        public double 金额 { get; set; }
    }

    public class 删除记录
    {
        [PrimaryKey]
        public int 编号 { get; set; }
        public string 类型 { get; set; }
    }

    /// <summary>
    /// Two types share the 删除记录 shape but are stored under separate table names.
    /// </summary>
    public class 删除甲 : 删除记录 { }

    public class 删除乙 : 删除记录 { }

    public class 迁移行 : SQLiteHelper.存储类型
    {
        public string 类型 { get; set; }
        public double 金额 { get; set; }
    }

    public class 日志Tests
    {
        public 日志Tests()
        {
            测试环境.准备();
        }

        /// <summary>在新的应用程序域里重新加载日志库，即一次重启；结果经 SetData 带回。</summary>
        static object 重启后(CrossAppDomainDelegate 读取)
        {
            // The current domain's setup lets the new domain load the same assemblies.
            var 域 = AppDomain.CreateDomain("重启", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // The callback runs inside the other domain, so its only way back is SetData under
                // 结果.
                域.DoCallBack(读取);
                return 域.GetData("结果");
            }
            finally
            {
                AppDomain.Unload(域);
            }
        }

        static void 返回(object 结果)
        {
            AppDomain.CurrentDomain.SetData("结果", 结果);
        }

        static void 读取放入记录() => 返回(string.Join(",", 数据记录s.Def.GetAllObjList<读取记录>().Select(r => r.编号 + r.类型 + r.金额)));

        static void 读取迁移() => 返回(数据记录s.Def.Max对象号 + ":" + string.Join(",", 数据记录s.Def.GetAllObjList<迁移行>().Select(r => r.类型 + r.金额)));

        static void 读取删除() => 返回(new 表集合<删除记录>().Count);

        static void 读取编号() => 返回(Bytes编号表.取编号("重启后仍在的值") + ":" + Bytes编号表.Tostring(Bytes编号表.取编号("重启后仍在的值")));

        /// <summary>
        /// Number of the property under which each object's table name is recorded.
        /// </summary>
        static int 表名称号 => Bytes编号表.取编号("表名称");

        [Fact] // 工作 13
        public void PutWork_每个对象新编号_全部属性_已保存()
        {
            var 时间 = new DateTime(2026, 12, 14, 9, 30, 0);
            var 行 = new[] { new 放入记录 { 类型 = "微信", 金额 = 1.5, 时间 = 时间 }, new 放入记录 { 类型 = "支付宝", 金额 = 2 } };
            // The expected object numbers and record counts are taken from the counters before the
            // call.
            int 起 = 数据记录s.Def.Max对象号, 条数 = 数据记录s.Def.Count;
            new 数据记录s.PutWork(行);
            Assert.Equal(new[] { 起 + 1, 起 + 2 }, 行.Select(r => r.编号));
            // Two objects with four records each, matching the per-object Put记录 count below.
            Assert.Equal(条数 + 8, 数据记录s.Def.Count);
            Assert.Equal("放入记录", ByteConvertHelper.ToString(数据记录s.Def.Get(起 + 1, 表名称号).值));
            // DateTime is stored as its tick count.
            Assert.Equal(时间, new DateTime(BitConverter.ToInt64(数据记录s.Def.Get(起 + 1, Bytes编号表.取编号("时间")).值, 0)));
            using (var 库 = new SQLiteConnection(数据基础功能.SQLite.路径))
            {
                Assert.Equal(起 + 2, 库.ExecuteScalar<int>("select Max对象号 from 数据记录s"));
                Assert.Equal(4, 库.ExecuteScalar<int>("select count(*) from Put记录 where 对象号 = ?", 起 + 2));
            }

            // An explicit table name can be given, and 表集合 by that name then finds the object.
            new 数据记录s.PutWork("别名表", new[] { new 放入记录 { 类型 = "现金" } }, 数据基础功能.GetPropertiesNadkey(typeof(放入记录)));
            Assert.Equal("现金", ByteConvertHelper.ToString(数据记录s.Def.Get(起 + 3, Bytes编号表.取编号("类型")).值));
            Assert.Equal(1, new 表集合("别名表").Count);

            条数 = 数据记录s.Def.Count;
            行[0].金额 = 9;
            new 数据记录s.UpWork(new[] { 行[0] });
            // UpWork appends only the changed 金额, which is one record.
            Assert.Equal(条数 + 1, 数据记录s.Def.Count);
            Assert.Equal(9, BitConverter.ToDouble(数据记录s.Def.Get(起 + 1, Bytes编号表.取编号("金额")).值, 0));
        }

        [Fact]
        public void UpWork_Put_返回刚写的记录()
        {
            var 行 = new 放入记录 { 金额 = 29 };
            new 数据记录s.PutWork(new[] { 行 });
            行.金额 = 30;
            var u = new 数据记录s.UpWork(new[] { 行 });
            // Put returns the record it appended, and Get then returns that record as the latest
            // 金额.
            var 记录 = u.Put(行.编号, Bytes编号表.取编号("金额"), 31.0);
            Assert.Equal(31.0, BitConverter.ToDouble(记录.值, 0));
            Assert.Same(记录, 数据记录s.Def.Get(行.编号, Bytes编号表.取编号("金额")));
        }

        [Fact] // 工作 14
        public void 读取对象_重启后仍在()
        {
            var 行 = new[] { new 读取记录 { 类型 = "微信", 金额 = 3 }, new 读取记录 { 类型 = "支付宝", 金额 = 4 } };
            new 数据记录s.PutWork(行);
            行[1].金额 = 5;
            new 数据记录s.UpWork(new[] { 行[1] });
            var 全部 = 数据记录s.Def.GetAllObjList<读取记录>();
            Assert.Equal(new[] { "微信3", "支付宝5" }, 全部.Select(r => r.类型 + r.金额));
            var 对象 = (读取记录)数据记录s.Def.GetObject(行[1].编号, typeof(读取记录), 数据基础功能.GetPropertiesNadkey(typeof(读取记录)));
            Assert.Equal(行[1].编号, 对象.编号);
            var 记录s = 数据记录s.Def.Get对象Put记录s(行[1].编号);
            Assert.Equal(4, 记录s.Count);
            // The new 金额 is the fourth record of the object and also the last record of the whole
            // log.
            Assert.Same(记录s[3], 数据记录s.LastPut记录(记录s, Bytes编号表.取编号("金额")));
            Assert.Same(记录s[3], 数据记录s.Def.Get(行[1].编号, Bytes编号表.取编号("金额")));
            Assert.Same(记录s[3], 数据记录s.Def[数据记录s.Def.Count - 1]);
            // An unknown object number yields null, not an empty list.
            Assert.Null(数据记录s.Def.Get对象Put记录s(-12345));
            var 期望 = string.Join(",", 全部.Select(r => r.编号 + r.类型 + r.金额));
            Assert.Equal(期望, 重启后(读取放入记录));
        }

        [Fact] // 工作 15
        public void 删除对象_离开之后建的集合()
        {
            var 行 = Enumerable.Range(0, 3).Select(i => new 删除记录 { 类型 = "删" + i }).ToArray();
            new 数据记录s.PutWork(行);
            var 之前 = new 表集合<删除记录>();
            Assert.Equal(3, 之前.Count);
            数据记录s.Def.删除对象(行[0]);
            数据记录s.Def.删除对象(行[1].编号);
            Assert.Equal(new[] { "删2" }, 数据记录s.Def.GetAllObjList<删除记录>().Select(r => r.类型));
            Assert.Equal(1, new 表集合<删除记录>().Count);
            // 之前 was built before the deletions, yet its Count also drops to 1.
            Assert.Equal(1, 之前.Count);
            // The deletions are saved before the restart reads them back.
            数据基础功能.保存();
            Assert.Equal(1, 重启后(读取删除));
        }

        [Fact]
        public void 删除对象_两表各删唯一对象_集合为空()
        {
            var 甲 = new 删除甲 { 类型 = "甲" };
            var 乙 = new 删除乙 { 类型 = "乙" };
            new 数据记录s.PutWork(new[] { 甲 });
            new 数据记录s.PutWork(new[] { 乙 });
            数据记录s.Def.删除对象(甲);
            数据记录s.Def.删除对象(乙);
            // Each table has lost its only object, so 删除甲's collection is empty.
            Assert.Equal(0, new 表集合<删除甲>().Count);
            Assert.Empty(数据记录s.Def.GetAllObjList<删除甲>());
        }

        [Fact] // 工作 16
        public void 迁移数据_主库行成为日志对象_重启后仍在()
        {
            数据.CreateTables<迁移行>();
            数据.InsertAll(new[] { new 迁移行 { 类型 = "微信", 金额 = 1 }, new 迁移行 { 类型 = "现金", 金额 = 2 } });
            // 迁移数据 turns the main-database rows of this type into log objects.
            数据记录s.Def.迁移数据(typeof(迁移行));
            Assert.Equal(new[] { "微信1", "现金2" }, 数据记录s.Def.GetAllObjList<迁移行>().Select(r => r.类型 + r.金额));
            // The restarted domain must report the same Max对象号 and rows.
            Assert.Equal(数据记录s.Def.Max对象号 + ":微信1,现金2", 重启后(读取迁移));
        }

        [Fact] // 工作 17
        public void 取编号_同值同号_保存在文件中()
        {
            var 号 = Bytes编号表.取编号("重启后仍在的值");
            // A string and its bytes get the same number, and so does an int passed directly,
            // boxed, or as BitConverter bytes.
            Assert.Equal(号, Bytes编号表.取编号(ByteConvertHelper.GetBytes("重启后仍在的值")));
            Assert.Equal("重启后仍在的值", Bytes编号表.Tostring(号));
            var 整数号 = Bytes编号表.取编号(987654);
            Assert.Equal(整数号, Bytes编号表.取编号((object)987654));
            Assert.Equal(整数号, Bytes编号表.取编号(BitConverter.GetBytes(987654)));
            Assert.NotEqual(整数号, Bytes编号表.取编号(987655));
            Assert.Equal(号 + ":重启后仍在的值", 重启后(读取编号));
        }
    }
}
