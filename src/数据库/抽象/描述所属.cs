/*
 * Chains owners through 描述所属: 值 belongs to 变量, 变量 to 对象, 对象 to 数组, and 数组 to 集合. Reads walk down
 * this chain by passing each 编号 along. Writes stop at 对象, which appends them to the global log.
 */
using System;
using System.Collections.Generic;

namespace 数据库.抽象
{
    class 描述所属<T>
    {
        //一定有上下文中的一个对象，也就有数组索引习惯
        public T 所属;

        //获取对象或值的唯一标识符
        public int 编号;
    }

    class 值 : 描述所属<变量>
    {
        /// <summary>
        /// 取自己的值
        /// </summary>
        /// <returns></returns>
        object Get()
        {
            // The value's own 编号 is passed as the version number.
            return 所属.GetValue(编号);
        }
    }

    class 变量 : 描述所属<对象>
    {
        internal object GetValue(int 版本号)
        {
            // This variable's 编号 serves as the property index in its owner, and 版本号 indexes the
            // returned list.
            return 所属.At(编号)[版本号];
        }

        private void SetValue(object value)
        {
            所属.SetValue(编号, value);
        }

        private void 重命名(string name)
        {

        }

    }

    class 对象 : 描述所属<数组>
    {
        public System.Collections.Generic.IList<object> At(int 属性号)
        {
            var list = 所属.At(编号);

            return list[属性号];
        }

        public void SetValue(int 属性编号, object value)
        {
            // The value is not stored in place but logged with this object's 编号 and the property
            // number.
            log.SetValue(编号, 属性编号, value);
        }
    }


    /// <summary>
    /// 无法保存的实例
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal abstract class 序列<T>
    {
        public abstract T At(int i);
    }

    class 数组 : 描述所属<集合>
    {
        /// <summary>
        /// 排序方式
        /// </summary>
        private 排序信息类型 排序方式;

        internal List<System.Collections.Generic.List<object>> At(int 索引)
        {
            throw new Exception();
        }
    }
}
