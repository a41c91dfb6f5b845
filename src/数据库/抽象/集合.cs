/*
 * Defines 集合, which derives from 描述所属<集合>, so each collection's 所属 is another collection. It keeps
 * an integer 运算方法 code that 排序 switches on.
 */
using System;
using System.Collections.Generic;

namespace 数据库.抽象
{
    /// <summary>
    /// 集合应该具备的常用函数，运算方法，以及保存的特定类的对象引用值
    /// </summary>
    class 集合: 描述所属<集合>
    {
        int 运算方法;
        public List<int> 获取增量(int 曾经版本号)
        {
            throw new Exception();
        }


        public List<int> 获取减量(int 曾经版本号)
        {
            throw new Exception();
        }

        internal List<int> 排序(int 排序方法)
        {
            switch (this.运算方法)
            {
                default:
                    break;
            }
            throw new Exception();
        }
    }
}
