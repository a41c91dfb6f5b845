/*
 * Declares an enum of primitive kinds and a type class holding only a name.
 */
using System;

namespace 数据库.抽象
{
        enum 基础类型 { Bool, Byte, Char, Decimal, Double, Float, Int, Long, Sbyte, Short, Uint, Ulong, Ushort }

    class 类型
    {
        private string name;


    }

 
}
