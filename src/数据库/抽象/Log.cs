using System.Collections.Generic;

namespace 数据库.抽象
{
    /// <summary>
    /// 内部的Log，专门记录集合的设置信号
    /// </summary>
    class log
    {
        /// <summary>
        /// 全局Log
        /// </summary>
        static List<log> list = new List<log>();


        /// <summary>
        /// 哪个对象 为啥是int类型->对象太小，size是高速永远进行的信息，为啥使用byte数组->因为当有效内存积累到一定量之后将当前对象一次
        /// 写到文件里，比每次设置做点什么事效率高，然后这里高速的写入引用，<br/>
        /// 是为了表示内存，而不是为了存储所有信息，在数据库死掉的瞬间失去的容忍程度控制在1024项 <br/>
        /// 以内，这样保证了，最小的单个log和内存使用。随时可以根据实际情况实现文件内存映射，让大量的log不再存在于内存中
        /// 
        /// </summary>
        private int 对象编号;


        /// <summary>
        /// 对象的属性编号
        /// </summary>
        private int 属性编号;


        /// <summary>
        /// 存储的事物
        /// </summary>
        private int 值编号 ;


        /// <summary>
        /// 设置值，这个和这个对象时间应该是线程设置的，不支持多线程并行运输
        /// </summary>
        /// <param name="对象编号"></param>
        /// <param name="属性编号"></param>
        /// <param name="value"></param>
        public static void SetValue(int 对象编号, int 属性编号, object value)
        {
            // Each set appends a new entry. Earlier entries are kept, so the log holds the full
            // history.
            log item = new log();
            item.对象编号 = 对象编号;
            item.属性编号 = 属性编号;
            // The value is stored as its shared number from 值编号, not as the object itself.
            item.值编号 = 数据库.抽象.值编号.引用(value);

            // The static list has no lock, so concurrent SetValue calls can corrupt it.
            list.Add(item);
        }




        /// <summary>
        /// 带名字的log对象
        /// </summary>
        class 命名log
        {
            private int 对象编号;

            private int 属性编号;

            private int 值编号;
        }
    }
}
