using System;
using System.Collections.Generic;
//环境树
namespace 数据库.抽象
{
    /// <summary>
    /// An environment holds its own entries, and 基环境 links to the enclosing environment, forming a
    /// tree.
    /// </summary>
    internal class 环境: List<环境.a>
    {
        
        /// <summary>
        /// 上面环境
        /// </summary>
        private 环境 基环境;

        /// <summary>
        /// 环境a
        /// </summary>
        public class a
        {
            /// <summary>
            /// 变量名称
            /// </summary>
            int 名称;

            /// <summary>
            /// 值
            /// </summary>
            数据值 值;
        }

        class 数据值
        {
            /// <summary>
            /// 函数名称
            /// </summary>
            int 函数名称;
            /// <summary>
            /// 数据环境
            /// </summary>
            环境 环境;
            

            /// <summary>
            /// 用函数计算数据环境
            /// </summary>
            /// <returns></returns>
            private 环境 Get()
            {
                // The result is computed fresh on every call by applying func to the stored
                // environment.
                return func(this.环境);
            }

            /// <summary>
            /// 函数
            /// </summary>
            System.Func<环境,环境> func;
        }
    }
}
