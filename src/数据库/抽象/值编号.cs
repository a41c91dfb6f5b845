/*
 * Stores values as byte arrays in one static list shared by every caller. 引用 converts a value to
 * bytes, reuses the entry whose bytes match or appends a new one, and counts the reference.
 * GetObject turns a number back into an object of the requested type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace 数据库.抽象
{
    //一个值的编号和他的值

    public class 值编号
    {
        private int 编号;

        private int 引用数量;

        private byte[] bytes;

        /// <summary>
        /// 所有编号
        /// </summary>
        private static List<值编号> list = new List<值编号>();



        /// <summary>
        /// 引用一个对象
        /// </summary>
        /// <param name="Value"></param>
        /// <returns>返回引用对象的编号</returns>
        public static int 引用(object Value)
        {
            byte[] bs = ByteConvertHelper.ToBytes(Value);


            var li = list.Find(a =>
            {
                return 基础功能.等于(a.bytes , bs );
            });
            if (li ==null )
            {
                // 编号 is taken from list.Count before the add, so each number equals the entry's
                // list index. For example, the first value gets 0 and the next distinct value gets
                // 1.
                li = new 值编号()
                {
                    bytes = bs,
                    编号 = list.Count,
                };
                list.Add(li);
            }
            // Equal bytes share one entry, so referencing the same value twice returns 0 both
            // times with 引用数量 at 2.
            li.引用数量++;
            return li.编号;
        }

        /// <summary>
        /// 获取一个对象
        /// </summary>
        /// <param name="编号"></param>
        /// <returns></returns>
        static object GetObject(int 编号,Type type)
        {
            var li = list.Find(a =>
            {
                return a.编号== 编号;
            });
            if (li == null)
            {
                // An unknown number yields null instead of a conversion.
                return null;
            }
            return ByteConvertHelper.ToObject(li.bytes, type);
        }

        private static void 删除(object Value)
        {
        }
    }
}
