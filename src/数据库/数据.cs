/*
 * A static facade that forwards most calls to SQLiteHelper.主, which opens the database on first
 * use. It also picks the working folder, taken from the registry or defaulting to AppData, and
 * makes it the current directory so relative database paths resolve there. Objects queued by
 * 添加到保存组 are written in batches by one background thread, which waits 10 seconds after each pass.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using SQLite;
namespace 数据库
{
    public static class 数据
    {
        /// <summary>
        /// These two lists are guarded by 保存组锁. The worker replaces them rather than clearing them.
        /// </summary>
        static List<object> 需要添加List = new List<object>(5);
        static List<object> 需要保存List = new List<object>(5);
        static string 工作目录;
        static Thread 保存工作进行时Thread;
        static readonly object 保存组锁 = new object();

        public static string 默认工作目录 { get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\收款语音播报\\"; } }
        public static string 工作文件夹
        {
            get
            {
                // Directory.Exists returns false for a null path, so the first read always looks
                // the folder up.
                if (!Directory.Exists(工作目录))
                {
                    try
                    {
                        // Setting the property runs 设置工作文件夹, which creates the folder. A non-empty
                        // registry value therefore passes the next check. A null or empty value,
                        // or a thrown error, falls back to the default folder.
                        工作文件夹 = 基础功能.读注册项值("RALVANEX", "工作文件夹");
                        if (Directory.Exists(工作目录)) return 工作目录;
                    }
                    catch (Exception ex)
                    {
                    }
                    工作文件夹 = 默认工作目录;
                }
                return 工作目录;
            }
            set
            {
                工作目录 = value;
                设置工作文件夹(value);
            }
        }

        /// <summary>
        /// A null or empty path is ignored. Otherwise the folder becomes the process's current
        /// directory, and the speed-up folder is created relative to it.
        /// </summary>
        public static void 设置工作文件夹(string 文件夹路径)
        {
            if (string.IsNullOrEmpty(文件夹路径))
                return;
            if (!File.Exists(文件夹路径))
                Directory.CreateDirectory(文件夹路径);
            Directory.SetCurrentDirectory(文件夹路径);
            Directory.CreateDirectory(@".\用于程序加速(可删除)\语音");
        }

        /// <summary>主数据库</summary>
        public static void 打开数据库()
        {
            var dir = Path.Combine(工作文件夹, "数据库");
            Directory.CreateDirectory(dir);
            // There are five tries, waiting 0, 1, 2, 3 and 4 seconds after each failure. A sixth
            // attempt follows, and its exception reaches the caller.
            for (int i = 0; i < 5; i++)
            {
                try { 数据库.SQLiteHelper.打开(dir + "\\数据库.sqlite"); }
                catch (Exception ex)
                {
                    Thread.Sleep(1000 * i);
                    continue;
                }
                return;
            }
            数据库.SQLiteHelper.打开(dir + "\\数据库.sqlite");

        }
        public static string 路径 { get { return 数据库.SQLiteHelper.主.路径; } }
        public static string 备份()
        {
            return 数据库.SQLiteHelper.主.备份();
        }
        public static void 添加到保存组(object data, bool 添加 = true)
        {
            List<object> values;
            // Objects already queued are skipped. A worker thread starts only when none is
            // running. The lock keeps the worker from swapping the list or ending meanwhile.
            lock (保存组锁)
            {
                // Pass true to queue an insert, or false to queue an update. Contains uses Equals,
                // so an equal object already queued is not added again.
                if (添加) values = 需要添加List;
                else values = 需要保存List;
                if (!values.Contains(data))
                {
                    values.Add(data);
                    if (保存工作进行时Thread == null)
                    {
                        保存工作进行时Thread = new Thread(保存工作进行时);
                        保存工作进行时Thread.Start();
                    }
                }
            }
        }

        public static void 保存工作进行时()
        {
            // Each pass swaps in fresh lists before writing. Objects queued during the write go
            // into the new lists, and inserts run before updates. The thread clears its field and
            // ends once both lists are empty, under the same lock as 添加到保存组, so the next
            // queued object starts a new thread.
            while (true)
            {
                List<object> 添加组, 保存组;
                lock (保存组锁)
                {
                    if (需要添加List.Count == 0 && 需要保存List.Count == 0)
                    {
                        保存工作进行时Thread = null;
                        return;
                    }
                    添加组 = 需要添加List;
                    需要添加List = new List<object>(5);
                    保存组 = 需要保存List;
                    需要保存List = new List<object>(5);
                }
                // The writes run outside the lock, so callers can keep queueing objects while a
                // batch is being stored.
                if (添加组.Count > 0) 数据.InsertAll(添加组);
                if (保存组.Count > 0) 数据.UpdateAll(保存组);
                // Objects queued during this wait are written on the next pass.
                Thread.Sleep(10000);
            }
        }

        public static int Insert(object data)
        {
            return 数据库.SQLiteHelper.主.Insert(data);
        }

        public static int InsertAll(System.Collections.IEnumerable objects)
        {
            return 数据库.SQLiteHelper.主.InsertAll(objects);
        }

        public static int Add(object data)
        {
            return Insert(data);
        }

        public static int TryInsertAll(System.Collections.IEnumerable objects)
        {
            return 数据库.SQLiteHelper.主.TryInsertAll(objects);
        }
        public static int Update(object data)
        {
            return 数据库.SQLiteHelper.主.Update(data);
        }

        public static int UpdateAll(System.Collections.IEnumerable objects)
        {
            return 数据库.SQLiteHelper.主.UpdateAll(objects);
        }

        public static int 保存(SQLiteHelper.存储类型 o)
        {
            if (o.编号 == 0)
                return Add(o);
            return Update(o);
        }

        /// <summary>标准保存/修改数据方式</summary>
        public static int 保存数据(object selectedObject)
        {
            // Tries an update first, and inserts the object only when no row was changed.
            int 变化行数 = Update(selectedObject);
            if (变化行数 == 0) 变化行数 = Add(selectedObject);
            return 变化行数;
        }

        public static int DeleteRange<T>(IEnumerable<T> objects)
        {
            return 数据库.SQLiteHelper.主.DeleteRange<T>(objects);
        }
        public static int Delete(object obj)
        {
            return 数据库.SQLiteHelper.主.Delete(obj);
        }
        public static int DeleteAll<T>()
        {
            return 数据库.SQLiteHelper.主.DeleteAll<T>();
        }
        public static int 删除表<T>()
        {
            return 数据库.SQLiteHelper.主.删除表<T>();
        }
        /// <summary>
        /// Closes the connection unless another helper on the same path still uses it. main is not
        /// cleared.
        /// </summary>
        public static void Close()
        {
            数据库.SQLiteHelper.主.Close();
        }


        public static string Backup(string destFileName)
        {
            return 数据库.SQLiteHelper.主.Backup(destFileName);
        }
        public static void 删除数据库文件()
        {
            数据库.SQLiteHelper.主.删除数据库文件();
        }

        public static List<T> ToListAll<T>() where T : new()
        {
            return 数据库.SQLiteHelper.主.ToListAll<T>();
        }

        public static List<T> 恢复ListAll<T>(Func<IEnumerable<object>> 缺省初始化) where T : new()
        {
            return 数据库.SQLiteHelper.主.恢复ListAll<T>(缺省初始化);
        }

        public static int CreateTables<T>()
        {
            return 数据库.SQLiteHelper.主.CreateTables<T>();
        }

        public static int Execute(string sql)
        {
            return 数据库.SQLiteHelper.主.Execute(sql);
        }

        public static List<T> ToListSql<T>(string sql) where T : new()
        {
            return 数据库.SQLiteHelper.主.ToListSql<T>(sql);
        }

        public static List<object> ToListSql(Type tp, string sql)
        {
            return 数据库.SQLiteHelper.主.ToListSql(tp, sql);
        }

        public static bool ValidateSQL(string sql)
        {
            return 数据库.SQLiteHelper.主.ValidateSQL(sql);
        }

        public static List<T> ToList<T>(string sql) where T : new()
        {
            return 数据库.SQLiteHelper.主.ToList<T>(sql);
        }

        public static T Find<T>(string sql) where T : class, new()
        {
            return 数据库.SQLiteHelper.主.Find<T>(sql);
        }

        public static IList<object> Query(Type tp, string sqlText, Func<List<object>> 缺省初始化 = null)
        {
            return 数据库.SQLiteHelper.主.Query(tp, sqlText, 缺省初始化);
        }

        public static T 查找<T>(string 属性名称, string 条件值) where T : class, new()
        {
            // Doubles single quotes so the value stays inside one SQL string literal.
            return 查找<T>(属性名称 + " ='" + (条件值 ?? "").Replace("'", "''") + "'");
        }

        public static T 查找<T>(string 条件) where T : class, new()
        {
            Type type = typeof(T);
            return Find<T>("select * from " + type.Name + " where " + 条件 + " limit 0,1");
        }

        public static object 查找(Type tp, string 条件)
        {
            return Query(tp, "select * from " + tp.Name + " where " + 条件 + " limit 0,1");
        }

        public static T sqlTo<T>(Type tp, string sql, Func<List<object>> 缺省初始化 = null)
        {
            return 数据库.SQLiteHelper.主.sqlTo<T>(tp, sql, 缺省初始化);
        }


        public static T To<T>(Type tp, string sql)
        {
            return 数据库.SQLiteHelper.主.To<T>(tp, sql);
        }

        public static void 删除表(Type 类型)
        {
            数据库.SQLiteHelper.主.删除表(类型);
        }

        public static void 清理()
        {
            try { Execute("VACUUM"); }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Copies the database only when a change has been flagged since the last backup.
        /// </summary>
        public static void 备份数据库(object obj)
        {
            数据库.SQLiteHelper.主.备份数据库();
        }
        /// <summary>
        /// Sets the backup flag first, so a copy is made whenever the database file exists.
        /// </summary>
        public static string 立即备份数据库()
        {
            return 数据库.SQLiteHelper.主.立即备份数据库();
        }
    }
}
