/*
 * Extension methods on SQLiteConnection: bulk import from another file, bulk insert that skips
 * duplicate keys, and checking SQL by compiling it without running it.
 */
using System.Collections;
using System.Collections.Generic;

namespace SQLite
{
    /// <summary>
    /// 本程序对 SQLiteConnection 的扩展方法。
    /// </summary>
    public static class SQLiteConnectionExtensions
    {
        /// <summary>
        /// 从另一个 SQLite 文件导入指定表的数据，本库已有主键的行保持不变，返回导入的行数。
        /// </summary>
        public static int importData(this SQLiteConnection cnn, string name, IList<string> 表名s)
        {
            // The path is bound as a parameter, so quotes or spaces in the file name need no
            // escaping; finally detaches the alias even if a copy fails.
            cnn.Execute("ATTACH DATABASE ? AS 导入源", name);
            try
            {
                int count = 0;
                foreach (var 表名 in 表名s)
                    count += cnn.Execute("INSERT OR IGNORE INTO main." + 表名 + " SELECT * FROM 导入源." + 表名);
                return count;
            }
            finally
            {
                cnn.Execute("DETACH DATABASE 导入源");
            }
        }

        /// <summary>
        /// 在一个事务中逐个插入，跳过主键重复的对象，返回插入的数量。
        /// </summary>
        public static int TryInsertAll(this SQLiteConnection cnn, IEnumerable objects)
        {
            int count = 0;
            cnn.RunInTransaction(() =>
            {
                foreach (var item in objects)
                {
                    try
                    {
                        count += cnn.Insert(item);
                    }
                    catch (SQLiteException ex) when (ex.Result == SQLite3.Result.Constraint)
                    {
                    }
                }
            });
            return count;
        }

        /// <summary>
        /// 只编译不执行：SQLite 能编译该语句时返回 true，报错时返回 false。
        /// </summary>
        public static bool ValidateSQL(this SQLiteConnection cnn, string sql)
        {
            try
            {
                // Prepare2 throws on bad syntax or an unknown table; the statement is finalized at
                // once and never stepped, so nothing runs.
                SQLite3.Finalize(SQLite3.Prepare2(cnn.Handle, sql));
                return true;
            }
            catch (SQLiteException)
            {
                return false;
            }
        }
    }
}
