using System.Collections.Generic;

namespace 数据库
{
    /// <summary>
    /// 版本值
    /// </summary>
    public class z
    {
        //假设每个文件仅有一个对象的物理版本概念
        private static List<z> zs = new List<z>();

        public z()
        {
            zs.Add(this);
        }


        /// <summary>
        /// 对象的一个属性值或本身
        /// </summary>
        public object 所属对象;


        /// <summary>
        /// 定义为的情况下，代表此对象属性名称
        /// </summary>
        public 值<string> 属性名称;


        /// <summary>
        /// 所属对象的对象版本,当版本的所属对象并不是整个对象的时候，这个版本记录代表版本信息
        /// </summary>
        public int 对象版本号;

        /// <summary>
        /// 查找所属对象为指定值的版本值，找不到时返回null。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="v"></param>
        /// <returns></returns>
        public static z to<T>(object v)
        {
            // This matches by reference, not by value, so a boxed value that is equal but a
            // different object is not found.
            foreach (z item in zs )
            {
                if (item.所属对象 == v )
                {
                    return item;
                }
            }
            return null;
        }
    }
    /// <summary>
    /// 类型描述
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class 值<T> : z
    {
        /// <summary>
        /// 获取T类型的值
        /// </summary>
        /// <returns></returns>
        public T GetT()
        {


            // Without a property name, the owner is the value itself.
            if (属性名称 == null)
            {
                return (T)所属对象;
            }

            // A property that is missing, or whose value is not a 值<object>, leaves value null,
            // which reads as default(T).
            var value= ((对象)所属对象).获取属性值(属性名称 ,对象版本号) as 值<object>;
            if (value == null) return default(T);
            return (T)value.GetT();
        }

    }



    /// <summary>
    /// 变量
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class 变量<T>
    {
        /// <summary>
        /// 变量名
        /// </summary>
        public int 变量号;


        /// <summary>
        /// 所有变量的信息
        /// </summary>
        public static List<log> logs;

        private void 设置值(int 变量号)
        {
        }

        private void 重命名(int 变量号)
        {
        }


        private T 取值(int 版本)
        {
            // This walks back from the given version to the first entry, so the latest assignment
            // at or before that version wins.
            for (int i = 版本; i >= 0; i--)
            {
                var log = logs[i];
                // A version at or beyond the log length throws before this check runs.
                if (log.变量号==变量号)
                {
                    return (T)log.值.GetT();
                }
            }
            // A variable that was never assigned at or before the version yields default(T).
            return default(T);
        }


        public class log
        {
            //变量号int -> 变量号本身
            public int 变量号;
            public 值<object> 值;
        }
    }

    /// <summary>
    /// 对象
    /// </summary>
    class 对象
    {

        private List<属性值> 属性s = new List<属性值>();


        /// <summary>
        /// 获取属性值
        /// </summary>
        /// <param name="属性名称"></param>
        /// <param name="对象版本号"></param>
        /// <returns></returns>
        public 值<object> 获取属性值(值<string> 属性名称, int 对象版本号)
        {
            // 值<string> has no equality override here, so a property name only matches when it is
            // the same instance.
            var item= 属性s.Find(a => a.属性名称== 属性名称);

            return item?.值;
        }





        class 属性值
        {
            public 值<string> 属性名称;
            public 值<object> 值;
        }

    }

}
