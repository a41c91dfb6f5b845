/*
 * Wraps one SQLite connection per database path, and several helpers opened on the same path share
 * it. One static lock serialises writes. Most write methods also flag the database for backup
 * through 通知备份数据库. When a call fails with a message containing "no such" or "no column", the table
 * for the affected type is created through CreateTable and the call runs once more. The static 主
 * instance is opened lazily through 数据.打开数据库. 备份数据库 copies the file only when a change has been
 * flagged, keeping older, larger backups under timestamped names.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;

using SQLite;
namespace 数据库
{
    /*定案：无需移动代码至CreateTable，已经设置了表格未创建时和表格字段改变时将自动重建
     可能会延迟；因性能需要前端使用Insert()方法；避免手写修改sql语句，加强类型检查。
         */
    public class SQLiteHelper : IDisposable
    {
        /// <summary>
        /// Set by the write methods and by 立即备份数据库. Cleared only after 备份数据库 has made a copy.
        /// </summary>
        public bool 需要备份数据库;
        static SQLiteHelper main;
        SQLiteConnection cnn;

        public string 立即备份数据库()
        {
            需要备份数据库 = true;
            return 备份数据库();
        }

        /// <summary>
        /// Paths here are relative to the current directory, which 数据.设置工作文件夹 sets. When a copy is
        /// made, the result is the connection's database path returned by Backup. When nothing is
        /// copied, the result is the relative main-file path.
        /// </summary>
        public string 备份数据库()
        {
            string bakPath = @"数据库\数据库.sqlite";

            if (File.Exists(bakPath) && 需要备份数据库)
            {
                var sizeDb1 = 获取文件大小(bakPath);
                bakPath = @"数据库\数据库_备份.sqlite";
                var sizeDb0 = 获取文件大小(bakPath);
                // Suppose the database is 10 MB and 数据库_备份.sqlite is 12 MB. The larger backup is
                // renamed to a timestamped name, and the new copy then goes to 数据库_备份.sqlite. A
                // failed rename is ignored.
                if (sizeDb0 > sizeDb1)
                {
                    try
                    {
                        File.Move(bakPath, string.Format(@".\数据库\数据库{0:yy年M月d日H时m分s秒}.sqlite", DateTime.Now));
                    }
                    catch
                    {
                    }
                }
                // If the first backup still exists, because it was not larger or the rename
                // failed, it is kept. The copy goes to 数据库_备份2.sqlite instead, and any older file
                // of that name is deleted first.
                if (File.Exists(bakPath))
                {
                    bakPath = @"数据库\数据库_备份2.sqlite";
                    if (File.Exists(bakPath)) File.Delete(bakPath);
                }
                bakPath = Backup(bakPath);
                需要备份数据库 = false;
            }
            return bakPath;
        }

        /// <summary>
        /// A missing file counts as size 0, so an absent backup is never larger than the database.
        /// </summary>
        public static long 获取文件大小(string sFullName)
        {
            long lSize = 0;

            if (File.Exists(sFullName))
            {
                lSize = new FileInfo(sFullName).Length;
            }
            return lSize;
        }

        public void 通知备份数据库()
        {
            需要备份数据库 = true;
        }
        /// <summary>
        /// On first read, 数据.打开数据库 runs and calls 打开, which assigns main.
        /// </summary>
        public static SQLiteHelper 主
        {
            get
            {
                if (main == null)
                {
                    数据.打开数据库();
                }
                return main;
            }
            set
            {
                main = value;
            }
        }

        public string 路径 { get { return cnn.DatabasePath; } }
        public string 备份()
        {
            string destFileName = string.Format(@".\数据库\数据库{0:yy年M月d日H时m分s秒}.sqlite", DateTime.Now);
            Backup(destFileName);
            return destFileName;
        }

        /// <summary>
        /// Connections are keyed by the exact path string, so two different spellings of the same
        /// file open two connections.
        /// </summary>
        public SQLiteHelper(string dbPath,
            SQLiteOpenFlags openFlags = SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create)
        {
            lock (ConnDic)
            {
                // A second helper for the same path reuses the existing connection, and openFlags is
                // then ignored.
                if (!ConnDic.TryGetValue(dbPath, out cnn))
                {
                    cnn = new SQLiteConnection(dbPath, openFlags, false);
                    ConnDic.Add(dbPath, cnn);
                }
                OpenHelpers.Add(this);
            }
        }

        public void Close()
        {
            lock (ConnDic)
            {
                OpenHelpers.Remove(this);
                // The shared connection stays open while another helper for this path still uses it.
                if (OpenHelpers.Exists(h => h.cnn == cnn)) return;
                ConnDic.Remove(cnn.DatabasePath);
                cnn.Close();
            }
        }

        public int CreateTables<T>()
        {
            return (int)cnn.CreateTable<T>();
        }

        public int CreateTables(Type type)
        {
            return (int)cnn.CreateTable(type);
        }

        internal int Delete(object obj)
        {
            this.通知备份数据库();
            lock (objForLock)
            {
                return cnn.Delete(obj);
            }
        }

        /// <summary>
        /// This lock is static and shared by every helper, so writes to different databases also
        /// wait on each other.
        /// </summary>
        readonly static object objForLock = new object();
        /// <summary>
        /// ConnDic and OpenHelpers are changed only while holding a lock on ConnDic.
        /// </summary>
        readonly static Dictionary<string, SQLiteConnection> ConnDic = new Dictionary<string, SQLiteConnection>();
        readonly static List<SQLiteHelper> OpenHelpers = new List<SQLiteHelper>();
        internal int DeleteRange<T>(IEnumerable<T> list)
        {
            通知备份数据库();
            lock (objForLock)
            {
                int 返回数 = 0;
                // All deletes run in one transaction. The result adds up the row counts that each
                // Delete returns.
                cnn.RunInTransaction(() =>
                {
                    foreach (var item in list)
                    {
                        返回数 += cnn.Delete(item);
                    }
                });
                return 返回数;
            }
        }
        public static SQLiteHelper 打开(string dbPath)
        {
            return main = new SQLiteHelper(dbPath);
        }

        public int 导入(string name, IList<string> 表名s)
        {
            this.通知备份数据库();
            lock (objForLock)
            {
                return cnn.importData(name, 表名s);
            }
        }

        internal int Add(object a)
        {
            return Insert(a);
        }

        public int DeleteAll<T>()
        {
            this.通知备份数据库();
            lock (objForLock)
            {
                return cnn.DeleteAll<T>();
            }
        }


        public int Delete<T>()
        {
            return this.删除表<T>();
        }

        public int 删除表(Type type)
        {
            return cnn.DropTable(cnn.GetMapping(type));
        }

        public int 删除表<T>()
        {
            this.通知备份数据库();
            lock (objForLock)
            {
                return cnn.DropTable<T>();
            }
        }

        internal int Insert(object data)
        {
            return this.执行(cnn.Insert, data);
        }

        /// <summary>
        /// The backup flag is set before the call runs. A retry after creating the table uses the
        /// runtime type of data, and a second failure propagates.
        /// </summary>
        int 执行<T>(Func<T, int> func, T data)
        {
            this.通知备份数据库();
            lock (objForLock)
            {
                try
                {
                    return func(data);
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("no such") || ex.Message.Contains("no column"))
                    {
                        CreateTables(data.GetType());
                        return func(data);
                    }
                    throw;
                }
            }
        }

        public int InsertAll(System.Collections.IEnumerable objects)
        {
            this.通知备份数据库();
            lock (objForLock)
            {
                return cnn.InsertAll(objects);
            }
        }

        internal int TryInsertAll(System.Collections.IEnumerable objects)
        {
            this.通知备份数据库();
            lock (objForLock)
            {
                return cnn.TryInsertAll(objects);
            }
        }
        internal int Update(object obj)
        {
            this.通知备份数据库();
            lock (objForLock)
            {
                try
                {
                    return cnn.Update(obj);
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("no such") || ex.Message.Contains("no column"))
                    {
                        CreateTables(obj.GetType());
                        return cnn.Update(obj);
                    }
                    throw;
                }
            }
        }

        internal int UpdateAll(System.Collections.IEnumerable objects)
        {
            this.通知备份数据库();
            lock (objForLock)
            {
                return cnn.UpdateAll(objects);
            }
        }

        /// <summary>
        /// A 编号 of 0 means the object is not stored yet. The insert then lets the AutoIncrement key
        /// assign the number.
        /// </summary>
        internal int 保存(存储类型 o)
        {
            if (o.编号 == 0)
                return Add(o);
            return Update(o);
        }

        public class 存储类型
        {
            [PrimaryKey, AutoIncrement]
            public int 编号 { get; set; }
        }
        public int Execute(string sql)
        {
            lock (objForLock)
            {
                return cnn.Execute(sql);
            }
        }

        /// <summary>
        /// The copy runs under the write lock, so no write from any helper here runs during the
        /// copy. The return value is the source path, not destFileName.
        /// </summary>
        public string Backup(string destFileName)
        {
            lock (objForLock)
            {
                File.Copy(cnn.DatabasePath, destFileName, true);
            }
            return cnn.DatabasePath;
        }

        public void 删除数据库文件()
        {
            // The connection is closed first, unless another helper still uses it, so the file is
            // not held open when deleted.
            Close();
            File.Delete(cnn.DatabasePath);
        }

        /// <summary>
        /// The table name is taken to be the class name, so "select * from 类名" is run directly.
        /// </summary>
        public List<T> ToListAll<T>() where T : new()
        {
            Type type = typeof(T);
            var sql = "select * from " + type.Name;

            return cnn.Query<T>(sql);
        }

        /// <summary>
        /// Rows are returned as soon as the table has any. A missing table is created and the
        /// method starts from an empty list. Defaults are added only when the table is empty or was
        /// just created. Each default is cast to T, so every default must be a T.
        /// </summary>
        public List<T> 恢复ListAll<T>(Func<IEnumerable<object>> 缺省初始化) where T : new()
        {
            List<T> list;
            try
            {
                list = ToListAll<T>();
                if (list.Count != 0) return list;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("no such") || ex.Message.Contains("no column"))
                {
                    CreateTables<T>();
                    list = new List<T>();
                }
                else
                    throw;
            }
            if (缺省初始化 != null)
            {
                // Read once, so the rows returned are the rows inserted.
                var 初始化数据 = new List<object>(缺省初始化());
                foreach (T item in 初始化数据)
                    list.Add(item);
                this.InsertAll(初始化数据);
            }
            return list;
        }
        /// <summary>
        /// Runs VACUUM to compact the file, and any failure is ignored.
        /// </summary>
        public void 清理()
        {
            try { Execute("VACUUM"); }
            catch (Exception ex)
            {
            }
        }

        public List<T> ToListSql<T>(string sql) where T : new()
        {
            return cnn.Query<T>(sql);
        }

        public List<object> ToListSql(Type tp, string sql)
        {
            TableMapping map = cnn.GetMapping(tp);
            return cnn.Query(map, sql);
        }

        public bool ValidateSQL(string sql)
        {
            return cnn.ValidateSQL(sql);
        }

        /// <summary>
        /// The SQL is the caller's own, so the retry after CreateTables succeeds only if the
        /// failure was about T's table.
        /// </summary>
        public List<T> ToList<T>(string sql) where T : new()
        {
            try
            {
                return cnn.Query<T>(sql);
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("no such") || ex.Message.Contains("no column"))
                {
                    CreateTables(typeof(T));
                    return cnn.Query<T>(sql);
                }
                throw;
            }
        }

        /// <summary>
        /// Returns the first row of the result, or null when no row matches.
        /// </summary>
        public T Find<T>(string sql) where T : class, new()
        {
            List<T> list = cnn.Query<T>(sql);
            if (list.Count == 0)
                return null;
            return list[0];
        }

        /// <summary>
        /// The mapping for tp is built before the query. On a missing table or column, the table is
        /// created, and either an empty list or the inserted seed list is returned without querying
        /// again.
        /// </summary>
        public IList<object> Query(Type tp, string sqlText, Func<List<object>> 缺省初始化 = null)
        {
            List<object> list;

            var map = cnn.GetMapping(tp);
            try
            {
                return cnn.Query(map, sqlText);
            }
            catch (Exception ex)
            {
                // This check looks for "no such " with a trailing space, unlike the other methods.
                if (ex.Message.Contains("no such ") || ex.Message.Contains("no column"))
                {
                }
                else throw;
            }
            CreateTables(tp);
            if (缺省初始化 == null)
                return new List<object>();
            list = 缺省初始化();
            InsertAll(list);
            return list;
        }

        /// <summary>
        /// Single quotes are doubled and null becomes an empty string. For example, a'b gives the
        /// condition 属性名称 ='a''b'.
        /// </summary>
        public T 查找<T>(string 属性名称, string 条件值) where T : class, new()
        {
            return 查找<T>(属性名称 + " ='" + (条件值 ?? "").Replace("'", "''") + "'");
        }

        public T 查找<T>(string 条件) where T : class, new()
        {
            Type type = typeof(T);
            // "limit 0,1" asks SQLite for at most the first row.
            return Find<T>("select * from " + type.Name + " where " + 条件 + " limit 0,1");
        }

        public object 查找(Type tp, string 条件)
        {
            return Query(tp, "select * from " + tp.Name + " where " + 条件 + " limit 0,1");
        }

        /// <summary>
        /// Returns a single scalar. After creating a missing table, it returns default(T) when no
        /// seed is given. Otherwise it inserts the seed and runs the SQL again.
        /// </summary>
        public T sqlTo<T>(Type tp, string sql, Func<List<object>> 缺省初始化 = null)
        {
            var map = cnn.GetMapping(tp);
            try
            {
                return cnn.CreateCommand(sql).ExecuteScalar<T>();
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("no such") || ex.Message.Contains("no column"))
                {
                }
                else throw;
            }
            CreateTables(tp);
            if (缺省初始化 == null)
                return default(T);
            InsertAll(缺省初始化());
            return cnn.CreateCommand(sql).ExecuteScalar<T>();
        }

        public T To<T>(Type tp, string sql)
        {
            var map = cnn.GetMapping(tp);
            return cnn.CreateCommand(sql).ExecuteScalar<T>();
        }

        /// <summary>
        /// Returns null when no type in the executing assembly has this simple name.
        /// </summary>
        public IList<object> ToListByTableName(string tableName)
        {
            Type tp = GetTypeByTableName(tableName);
            if (tp == null)
                return null;

            var map = cnn.GetMapping(tp);

            return cnn.Query(map, "select * from " + tableName);
        }

        /// <summary>
        /// Compares only the simple Name, so the first match in any namespace wins.
        /// </summary>
        public static Type GetTypeByTableName(string tableName)
        {
            foreach (var item in Assembly.GetExecutingAssembly().GetTypes())
            {
                if (item.Name == tableName)
                {
                    return item;
                }
            }
            return null;
        }

        public int GetCountOfTable(string tableName)
        {
            return cnn.CreateCommand("select count(*) from " + tableName).ExecuteScalar<int>();
        }


        //sqlite日期函数使用的格式
        public string SqliteDateTimeStr(DateTime dt)
        {
            return dt.ToString("yyyy-MM-ddTHH:mm:ss");
        }

        /// <summary>
        /// Keeps the date and fixes the time to the last second of that day, for use as an
        /// inclusive end of a day range.
        /// </summary>
        public string SqliteDateTimeStr_EndDayTime(DateTime dt)
        {
            return dt.ToString("yyyy-MM-ddT23:59:59");
        }
        public string SqliteDateTimeStr_BeginDayTime(DateTime dt)
        {
            return dt.ToString("yyyy-MM-ddT00:00:00");
        }

        /// <summary>
        /// Does nothing here, so the connection is released only through Close.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Tries an update first. Zero changed rows means no row with that key exists, so the
        /// object is then inserted.
        /// </summary>
        public int 保存数据(object selectedObject)
        {
            int 变化行数 = Update(selectedObject);
            if (变化行数 == 0) 变化行数 = Add(selectedObject);
            return 变化行数;
        }
    }
}
