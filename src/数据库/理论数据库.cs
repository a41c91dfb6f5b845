/*
 * Models tables whose rows keep an append-only history of named int values, read back by taking
 * the latest entry. It also has two per-property timelines. 表s creates a table by name on first
 * request, and 表.查询 filters rows by their latest value.
 */
using System;
using System.Collections.Generic;

namespace 数据库
{
    class 理论数据库
    {
        public class 表s
        {
            void 执行()
            {
                // Sample flow: fetch the table, find rows whose "" property reads 0, and store 2
                // in the first match.
                var 表 = 取表("收款记录");
                var r = 表.查询("", 0);
                if (r.Count == 0) return;
                var t = r[0];
                t.存值("", 2);
            }
            List<记录> 修改记录s = new List<记录>();

            internal class 记录
            {
                int 属性;
                int 值;
                DateTime 时间;
            }

            enum 类型
            {
                属性名,
            }

            void 修改(int 表, int 条, int 字)
            {
            }
            void 修改(int 字,int 值)
            {

            }

            /// <summary>
            /// Maps table names to tables; filled only by 取表.
            /// </summary>
            Dictionary<string,表> 字典 =new Dictionary<string, 表>();

            void 添加(string 名称)
            {

            }

            void 重命名(int 字, string NewName)
            {
            }

            void 删除(string 名称)
            {

            }

            /// <summary>
            /// Creates and registers an empty table on first request, so the same name always
            /// returns the same instance.
            /// </summary>
            表 取表(string 名称)
            {
                if (字典.TryGetValue(名称,out 表 a))
                {
                    return a;
                }

                a = new 表();
                字典.Add(名称, a);

                return a;
            }
        }
        public class 表
        {
            public List<一条> 查询(string 属性名,int 值) 
            {
                var b = new List<一条>();
                foreach (var a in 条s)
                {
                    // A row with no entry for the name reads as 0, so querying for 0 also matches
                    // rows that lack the property.
                    if (a.查询(属性名)== 值)
                    {
                        b.Add(a);
                    }
                }

                return b;
            }

            List<一条> 条s = new List<一条>();
        }

        public class 一条
        {
            class 属性的值记录
            {
                public string 名;
                public int 值;
            }

            List<属性的值记录> 记录s = new List<属性的值记录>();

            /// <summary>
            /// 偏移时间 is not used, so this gives the same result as 查询.
            /// </summary>
            int 取值(string 属性名,int 偏移时间)
            {
                for (int i = 记录s.Count-1; i >= 0; i--)
                {
                    if (记录s[i].名 == 属性名)
                        return 记录s[i].值;
                }

                return 0;
            }


            /// <summary>
            /// Never overwrites: each store appends, and later reads see the newest entry.
            /// </summary>
            public void 存值(string 属性名,int 值)
            {
                记录s.Add(new 属性的值记录 {名=属性名,值=值});

            }
            public int 查询(string 属性名)
            {
                for (int i = 记录s.Count - 1; i >= 0; i--)
                {
                    if (记录s[i].名 == 属性名)
                        return 记录s[i].值;
                }

                return 0;
            }
        }

        public class 属性线
        {
            /// <summary>
            /// 每次改动值都单记录，
            /// </summary>
            Dictionary<int, int> 值记录s = new Dictionary<int, int>();
            int 当前我时间;

            /// <summary>
            /// Keys start at 1, so 取当前值 before any change throws KeyNotFoundException, and 取历史值
            /// throws for any time never recorded.
            /// </summary>
            int 更改(int z)
            {
                当前我时间++;
                值记录s.Add(当前我时间, z);
                return 当前我时间;
            }

            int 取未来值(int 绝对我时间)
            {
                throw new Exception();
            }

            int 取历史值(int 绝对我时间)
            {
                return 值记录s[绝对我时间];
            }

            int 取当前值()
            {
                return 值记录s[当前我时间];
            }

        }

        public class 属性线0
        {
            /// <summary>
            /// list 的下标作为时间戳，时间固定间隔。
            /// </summary>
            List<int> 值记录s = new List<int>();

            /// <summary>
            /// Returns the list index as the time, starting at 0; 取当前值 on an empty list throws
            /// ArgumentOutOfRangeException.
            /// </summary>
            int 更改(int z)
            {
                值记录s.Add(z);
                return 值记录s.Count-1;
            }

            int 取未来值(int 绝对我时间)
            {
                throw new Exception();
            }

            int 取历史值(int 绝对我时间)
            {
                return 值记录s[绝对我时间];
            }

            int 取当前值()
            {
                return 值记录s[值记录s.Count-1];
            }

        }

    }
}
