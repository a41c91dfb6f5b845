using System.Collections.Generic;

namespace 数据库.抽象
{
    /// <summary>
    /// 数据值就是 代表一个值 一个数组  一个自定义对象  一个变量  一个函数  一个自定义对象数组
    /// 
    /// 具体的数据值 具有数据   还是 一个数据值制造器 取决于实现
    /// </summary>
    class 数据值
    {
        /// <summary>
        /// 函数名称
        /// </summary>
        private int 函数名称;


        /// <summary>
        /// 参数列表
        /// </summary>
        private List<参数> 参数s;



        /// <summary>
        /// A function argument pairs a numbered name with its value.
        /// </summary>
        private class 参数
        {
            int 名称;
            数据值 参数值;
            
        }
    }
}
