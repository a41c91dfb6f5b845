using System;
using System.Collections.Concurrent;
using System.Reflection;

namespace DraveLor.Serialization
{
    /// <summary>
    /// 类的实例对象
    /// </summary>
    internal class InstanceObject
    {
        /// <summary>
        /// SerializeObject类型
        /// </summary>
        internal InstanceType instanceType;

        /// <summary>
        /// 实例类型
        /// </summary>
        internal Type Type;

        /// <summary>
        /// 实例对象
        /// </summary>
        internal object Instance;

        /// <summary>
        /// 构造函数参数类型
        /// </summary>
        internal Type[] ArgTypes;

        /// <summary>
        /// 属性支持的参数类型
        /// </summary>
        internal Type[] ProTypes;

        /// <summary>
        /// 属性
        /// </summary>
        internal PropertyInfo[] Properties;


        /// <summary>
        /// 添加方法
        /// </summary>
        internal MethodInfo AddMethod;

        /// <summary>
        /// 转换方法
        /// </summary>
        internal MethodInfo ToArrayMethod;
    }
}
