/*
 * xUnit tests for the main SQLite store, reached through the static 数据 facade and SQLiteHelper.主.
 * They cover the working folder and database path, save, insert and update, recovery when a table
 * or column is missing, queries with seed data, compile-only validation, deletion, backups and
 * their rotation, import from another file, the background save queue, and a standalone helper's
 * lifecycle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using SQLite;
using Xunit;
using 数据库;

namespace BackEnd.Tests
{
    /// <summary>
    /// Derives from SQLiteHelper.存储类型, which supplies the 编号 key that the tests read and preset.
    /// </summary>
    public class 收款行 : SQLiteHelper.存储类型
    {
        public string 类型 { get; set; }
        public double 金额 { get; set; }
    }

    /// <summary>
    /// Carries a 名称 column that one test leaves out of a hand-made table.
    /// </summary>
    public class 缺列行 : SQLiteHelper.存储类型
    {
        public string 名称 { get; set; }
    }

    /// <summary>
    /// Plain class with its own integer key, used where duplicate-key behaviour is tested.
    /// </summary>
    public class 键值行
    {
        [PrimaryKey]
        public int 键 { get; set; }
        public string 值 { get; set; }
    }

    public class 读行 : SQLiteHelper.存储类型
    {
        public string 名称 { get; set; }
        public int 数量 { get; set; }
    }

    public class 种子行 : SQLiteHelper.存储类型
    {
        public string 名称 { get; set; }
    }

    public class 删行 : SQLiteHelper.存储类型
    {
        public string 名称 { get; set; }
    }

    public class 队列行 : SQLiteHelper.存储类型
    {
        public string 名称 { get; set; }
    }

    public class 主数据库Tests
    {
        /// <summary>
        /// xUnit builds a new instance per test, so the environment is prepared before every test.
        /// </summary>
        public 主数据库Tests()
        {
            测试环境.准备();
        }

        [Fact] // 工作 2
        public void 工作文件夹_取注册项_设置时创建并设为当前()
        {
            Assert.Equal(测试环境.工作文件夹, 数据.工作文件夹);
            // Setting 工作文件夹 also moves the current directory, which the relative backup paths
            // below rely on.
            Assert.Equal(测试环境.工作文件夹, Directory.GetCurrentDirectory());
            var 新 = Path.Combine(测试环境.工作文件夹, "新工作文件夹");
            try
            {
                数据.工作文件夹 = 新;
                Assert.True(Directory.Exists(新));
                Assert.Equal(新, Directory.GetCurrentDirectory());
                Assert.Equal(新, 数据.工作文件夹);
            }
            finally
            {
                // Restored in finally so later tests still find the database under the shared
                // folder.
                数据.工作文件夹 = 测试环境.工作文件夹;
            }
        }

        [Fact] // 工作 3
        public void 打开数据库_在工作文件夹下()
        {
            // The database sits in a 数据库 subfolder, and the expected path uses a backslash
            // separator.
            var 路径 = Path.Combine(测试环境.工作文件夹, "数据库") + "\\数据库.sqlite";
            Assert.Equal(路径, 数据.路径);
            Assert.True(File.Exists(路径));
            // 打开 with the main path returns the same cached instance as 主, not a second
            // connection.
            Assert.Same(SQLiteHelper.打开(路径), SQLiteHelper.主);
            Assert.Equal(路径, SQLiteHelper.主.路径);
        }

        [Fact] // 工作 4
        public void 存储_插入更新与保存()
        {
            var a = new 收款行 { 类型 = "微信", 金额 = 1.5 };
            // The first save inserts and fills 编号; saving the same object again updates it, and
            // each call reports one row.
            Assert.Equal(1, 数据.保存(a));
            Assert.NotEqual(0, a.编号);
            a.金额 = 2;
            Assert.Equal(1, 数据.保存(a));
            // 编号 is preset to 1000 with no such row yet, so 保存数据 must insert; the next 保存数据
            // through 主 updates it.
            var b = new 收款行 { 编号 = 1000, 类型 = "支付宝" };
            Assert.Equal(1, 数据.保存数据(b));
            b.金额 = 3;
            Assert.Equal(1, SQLiteHelper.主.保存数据(b));
            Assert.Equal(1, 数据.Add(new 收款行 { 类型 = "现金", 金额 = 4 }));
            var 两行 = new[] { new 收款行 { 类型 = "甲" }, new 收款行 { 类型 = "乙" } };
            Assert.Equal(2, 数据.InsertAll(两行));
            两行[0].金额 = 5;
            两行[1].金额 = 6;
            Assert.Equal(2, 数据.UpdateAll(两行));
            // Update from a new object carrying an existing 编号 overwrites every column, so 微信 ends
            // at 7, not 2.
            Assert.Equal(1, 数据.Update(new 收款行 { 编号 = a.编号, 类型 = "微信", 金额 = 7 }));
            // ToDictionary throws on a repeated 类型, so a duplicated row would also fail here.
            var 全部 = 数据.ToListAll<收款行>().ToDictionary(r => r.类型, r => r.金额);
            Assert.Equal(new Dictionary<string, double> { { "微信", 7 }, { "支付宝", 3 }, { "现金", 4 }, { "甲", 5 }, { "乙", 6 } }, 全部);
        }

        [Fact]
        public void 执行_缺表缺列时建表并重试一次()
        {
            // The table lacks 名称, so the insert hits a missing column; 数据 is expected to add it
            // and retry once.
            数据.Execute("create table 缺列行 (编号 integer primary key autoincrement)");
            Assert.Equal(1, 数据.Insert(new 缺列行 { 名称 = "补列" }));
            Assert.Equal("补列", 数据.ToListAll<缺列行>().Single().名称);
            数据.删除表<缺列行>();
            // The table was dropped, so Update recreates it, finds no row and reports zero.
            Assert.Equal(0, 数据.Update(new 缺列行 { 编号 = 1, 名称 = "无行" }));
            Assert.Empty(数据.ToListAll<缺列行>());
            数据.删除表<缺列行>();
            Assert.Empty(数据.ToList<缺列行>("select * from 缺列行"));
            数据.删除表<缺列行>();
            // Unlike Insert, Update and ToList, InsertAll on a dropped table is expected to throw.
            Assert.ThrowsAny<SQLiteException>(() => 数据.InsertAll(new[] { new 缺列行() }));
            数据.CreateTables<键值行>();
            数据.DeleteAll<键值行>();
            数据.Insert(new 键值行 { 键 = 1 });
            // A real primary-key conflict is not retried and surfaces as SQLiteException.
            Assert.ThrowsAny<SQLiteException>(() => 数据.Insert(new 键值行 { 键 = 1 }));
        }

        [Fact] // 工作 5
        public void TryInsertAll_跳过重复键()
        {
            数据.CreateTables<键值行>();
            数据.DeleteAll<键值行>();
            数据.Insert(new 键值行 { 键 = 1, 值 = "旧" });
            var 新行 = new[] { new 键值行 { 键 = 1, 值 = "新" }, new 键值行 { 键 = 2, 值 = "二" }, new 键值行 { 键 = 3, 值 = "三" } };
            // Key 1 exists, so only keys 2 and 3 are inserted and the old row keeps its value.
            Assert.Equal(2, 数据.TryInsertAll(新行));
            Assert.Equal("旧", 数据.查找<键值行>("键 = 1").值);
            Assert.Equal(3, SQLiteHelper.主.GetCountOfTable("键值行"));
        }

        [Fact] // 工作 6
        public void 读取_各种查询()
        {
            // 恢复ListAll writes the seed rows when the table is empty or missing and returns what
            // is stored; the quote in 乙'丙 exercises the column and value form of 查找 below.
            var 种子 = 数据.恢复ListAll<读行>(() => new List<object> { new 读行 { 名称 = "甲", 数量 = 1 }, new 读行 { 名称 = "乙'丙", 数量 = 2 } });
            Assert.Equal(2, 种子.Count);
            Assert.Equal(2, 数据.ToListAll<读行>().Count);
            Assert.Equal("乙'丙", 数据.ToList<读行>("select * from 读行 where 数量 > 1").Single().名称);
            Assert.Single(数据.ToListSql<读行>("select * from 读行 where 数量 = 1"));
            Assert.IsType<读行>(数据.ToListSql(typeof(读行), "select * from 读行").First());
            Assert.Null(数据.Find<读行>("select * from 读行 where 数量 = 9"));
            Assert.Equal(2, 数据.查找<读行>("名称", "乙'丙").数量);
            Assert.Equal("甲", 数据.查找<读行>("数量 = 1").名称);
            Assert.Equal("甲", ((读行)((IList<object>)数据.查找(typeof(读行), "数量 = 1"))[0]).名称);
            Assert.Equal(2, 数据.Query(typeof(读行), "select * from 读行").Count);
            Assert.Equal(2L, 数据.sqlTo<long>(typeof(读行), "select count(*) from 读行"));
            Assert.Equal(2, 数据.To<int>(typeof(读行), "select max(数量) from 读行"));
            Assert.Equal(2, SQLiteHelper.主.GetCountOfTable("读行"));
            数据.Insert(new Put记录(1, 2, new byte[] { 3 }));
            Assert.Equal(typeof(Put记录), SQLiteHelper.GetTypeByTableName("Put记录"));
            // A name known as a type maps back to that type and lists its rows; an unknown name
            // gives null.
            Assert.IsType<Put记录>(SQLiteHelper.主.ToListByTableName("Put记录").First());
            Assert.Null(SQLiteHelper.主.ToListByTableName("无此类型"));
        }

        [Fact]
        public void 种子_空表或缺表时写入种子数据()
        {
            Func<List<object>> 种子 = () => new List<object> { new 种子行 { 名称 = "种" } };
            // Query and sqlTo seed only a missing table; an existing empty table stays empty even
            // with a seed factory.
            Assert.Empty(数据.Query(typeof(种子行), "select * from 种子行"));
            Assert.Empty(数据.Query(typeof(种子行), "select * from 种子行", 种子));
            数据.删除表<种子行>();
            Assert.Single(数据.Query(typeof(种子行), "select * from 种子行", 种子));
            数据.删除表<种子行>();
            Assert.Equal(0, 数据.sqlTo<int>(typeof(种子行), "select count(*) from 种子行"));
            数据.删除表<种子行>();
            Assert.Equal(1, 数据.sqlTo<int>(typeof(种子行), "select count(*) from 种子行", 种子));
            数据.DeleteAll<种子行>();
            Assert.Single(数据.恢复ListAll<种子行>(种子));
            // Rows already exist, so the seed factory must not be called at all.
            Assert.Single(数据.恢复ListAll<种子行>(() => throw new InvalidOperationException("不应再写入种子")));
            数据.删除表<种子行>();
            // A null factory on a missing table yields an empty list.
            Assert.Empty(数据.恢复ListAll<种子行>(null));
        }

        [Fact] // 工作 7
        public void ValidateSQL_只编译不执行()
        {
            数据.CreateTables<键值行>();
            数据.InsertAll(new[] { new 键值行 { 键 = 70 } });
            // The delete is only compiled, so row 70 survives.
            Assert.True(数据.ValidateSQL("delete from 键值行"));
            Assert.NotNull(数据.查找<键值行>("键 = 70"));
            // An unknown table already fails at compile time.
            Assert.False(数据.ValidateSQL("select * from 无此表"));
            Assert.False(数据.ValidateSQL("selec 1"));
        }

        [Fact] // 工作 8
        public void 删除_行与表()
        {
            数据.CreateTables<删行>();
            var 行 = Enumerable.Range(0, 4).Select(i => new 删行 { 名称 = "行" + i }).ToArray();
            数据.InsertAll(行);
            Assert.Equal(1, 数据.Delete(行[0]));
            Assert.Equal(2, 数据.DeleteRange(new[] { 行[1], 行[2] }));
            Assert.Equal("行3", 数据.ToListAll<删行>().Single().名称);
            // Only 行3 is left, so DeleteAll reports one row.
            Assert.Equal(1, 数据.DeleteAll<删行>());
            数据.删除表<删行>();
            // Validation fails once the table is gone, which is how each form of dropping is
            // checked.
            Assert.False(数据.ValidateSQL("select * from 删行"));
            数据.CreateTables<删行>();
            数据.删除表(typeof(删行));
            Assert.False(数据.ValidateSQL("select * from 删行"));
            数据.CreateTables<删行>();
            // The generic Delete with no object drops the whole table as well.
            SQLiteHelper.主.Delete<删行>();
            Assert.False(数据.ValidateSQL("select * from 删行"));
        }

        [Fact] // 工作 9
        public void 备份_复制数据库文件()
        {
            var 目标 = Path.Combine(测试环境.新文件夹(), "副本.sqlite");
            // Backup returns the source path; equal file lengths show that the copy was made.
            Assert.Equal(数据.路径, 数据.Backup(目标));
            Assert.Equal(new FileInfo(数据.路径).Length, new FileInfo(目标).Length);
            var 备份 = 数据.备份();
            Assert.True(File.Exists(备份));
            File.Delete(备份);
            // The relative path resolves against the current directory, which is the working
            // folder.
            File.Delete(@"数据库\数据库_备份.sqlite");
            数据.立即备份数据库();
            Assert.True(File.Exists(@"数据库\数据库_备份.sqlite"));
        }

        [Fact]
        public void 备份数据库_写后才备份_轮换()
        {
            const string 备份1 = @"数据库\数据库_备份.sqlite", 备份2 = @"数据库\数据库_备份2.sqlite";
            foreach (var f in Directory.GetFiles(".", @".\数据库\数据库*")) File.Delete(f);
            File.Delete(备份1);
            File.Delete(备份2);
            数据.Insert(new 收款行 { 类型 = "备份前" });
            // The insert marked the database as written, so the first run creates backup 1; the
            // second run, with no new write, creates nothing.
            数据.备份数据库(null);
            Assert.True(File.Exists(备份1));
            Assert.False(File.Exists(备份2));
            数据.备份数据库(null);
            Assert.False(File.Exists(备份2));
            // 通知备份数据库 raises the write flag by hand, so the next run rotates and produces backup
            // 2.
            SQLiteHelper.主.通知备份数据库();
            数据.备份数据库(null);
            Assert.True(File.Exists(备份2));
            // Backup 1 is made one byte longer than the database; an immediate backup must replace
            // it, so the lengths match again.
            File.WriteAllBytes(备份1, new byte[new FileInfo(数据.路径).Length + 1]);
            数据.立即备份数据库();
            Assert.Equal(new FileInfo(数据.路径).Length, new FileInfo(备份1).Length);
            Assert.Single(Directory.GetFiles(".", @".\数据库\数据库*"));
        }

        [Fact] // 工作 10
        public void 导入_从另一个文件复制表()
        {
            // The space and quotes in the file name check that the attach path is passed as a
            // parameter.
            var 源路径 = Path.Combine(测试环境.新文件夹(), "源 '库'.sqlite");
            using (var 源 = new SQLiteConnection(源路径))
            {
                源.CreateTable<键值行>();
                源.InsertAll(new[] { new 键值行 { 键 = 1, 值 = "源一" }, new 键值行 { 键 = 2, 值 = "源二" }, new 键值行 { 键 = 3, 值 = "源三" } });
            }
            数据.CreateTables<键值行>();
            数据.DeleteAll<键值行>();
            数据.Insert(new 键值行 { 键 = 1, 值 = "本库" });
            // Key 1 exists locally, so only keys 2 and 3 are copied; a second import copies
            // nothing.
            Assert.Equal(2, SQLiteHelper.主.导入(源路径, new[] { "键值行" }));
            Assert.Equal("本库", 数据.查找<键值行>("键 = 1").值);
            Assert.Equal("源三", 数据.查找<键值行>("键 = 3").值);
            Assert.Equal(0, SQLiteHelper.主.导入(源路径, new[] { "键值行" }));
        }

        [Fact]
        public void 导入_单独也需要备份()
        {
            var 源路径 = Path.Combine(测试环境.新文件夹(), "源.sqlite");
            using (var 源 = new SQLiteConnection(源路径)) 源.CreateTable<键值行>();
            数据.CreateTables<键值行>();
            // The source table is empty, yet an import must still set the backup flag.
            SQLiteHelper.主.需要备份数据库 = false;
            SQLiteHelper.主.导入(源路径, new[] { "键值行" });
            Assert.True(SQLiteHelper.主.需要备份数据库);
        }

        [Fact] // 工作 11
        public void 添加到保存组_由工作线程写入()
        {
            数据.CreateTables<队列行>();
            var 行 = new 队列行 { 名称 = "排队" };
            数据.添加到保存组(行);
            // A worker thread performs the write, so the test polls instead of reading once.
            Assert.True(等待(() => 数据.ToListAll<队列行>().Count == 1));
            行.名称 = "已改";
            数据.添加到保存组(行, false);
            Assert.True(等待(() => 数据.ToListAll<队列行>().Single().名称 == "已改"));
        }

        static bool 等待(Func<bool> 条件)
        {
            // Polls up to 300 times, 100 ms apart, roughly 30 seconds, before giving up.
            for (int i = 0; i < 300; i++)
            {
                if (条件()) return true;
                Thread.Sleep(100);
            }
            return false;
        }

        [Fact] // 工作 12
        public void 维护_执行清理关闭与删除文件()
        {
            var 路径 = Path.Combine(测试环境.新文件夹(), "维护.sqlite");
            // Two helpers share one file; a row written and cleaned through h is visible to the
            // second helper after h closes.
            var h = new SQLiteHelper(路径);
            var 同路径 = new SQLiteHelper(路径);
            Assert.Equal(0, h.CreateTables<删行>());
            Assert.Equal(1, h.Execute("insert into 删行 (名称) values ('a')"));
            h.清理();
            h.Close();
            Assert.Equal(1, 同路径.GetCountOfTable("删行"));
            同路径.Close();
            var 再开 = new SQLiteHelper(路径);
            Assert.Equal(1, 再开.GetCountOfTable("删行"));
            // 删除数据库文件 removes the file from disk, so the check needs a fresh helper that owns the
            // path.
            再开.删除数据库文件();
            Assert.False(File.Exists(路径));
            var 时间 = new DateTime(2026, 12, 14, 8, 5, 3);
            // Dates are formatted with a T separator; the day-begin and day-end forms clamp the
            // time to 00:00:00 and 23:59:59.
            Assert.Equal("2026-12-14T08:05:03", h.SqliteDateTimeStr(时间));
            Assert.Equal("2026-12-14T00:00:00", h.SqliteDateTimeStr_BeginDayTime(时间));
            Assert.Equal("2026-12-14T23:59:59", h.SqliteDateTimeStr_EndDayTime(时间));
        }
    }
}
