/*
 * Groups a table's objects by the stored value of one field.
 */
using SQLite;
using System.Collections.Generic;

namespace 数据库
{
	class 查询
	{
		string 表名称;

        class 分组 : 运算生成集合
        {
            string 依据字段;
            public override 数值集合 运算生成()
            {
                var s = Get();

                throw new System.NotImplementedException();
            }
            /// <summary>
            /// Walks the table's object numbers and reads each one's latest record for 字段. Each
            /// number goes into the group whose key bytes are equal, and a group is created when
            /// none matches. Groups come out in order of first appearance, and finding one is a
            /// linear scan, so cost grows with the number of distinct values.
            /// </summary>
            public static List<组<byte[], int>> Group(string 表名称, string 字段)
            {
                var c = new 表集合(表名称);

                var pid = Bytes编号表.取编号(字段);

                var dicts = new List<组<byte[], int>>();

                c.Get().遍历处理(a =>
                {
                    var vs = 数据记录s.Def.Get(a, pid);
                    var b = vs.值;

                    var bj = dicts.Find(bs => 基础功能.等于(bs.Key, b));

                    if (bj == null)
                    {
                        bj = new 组<byte[], int>
                        {
                            Key = b,
                        };
                        dicts.Add(bj);
                    }
                    bj.Add(a);

                    return true;
                });

                return dicts;
            }
            public class 组<K, V> : List<V>
            {
                public K Key;
            }
        }


    }
}
