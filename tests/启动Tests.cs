/*
 * Runs ByteConvertHelper's non-public static Main by reflection, with console output and input
 * redirected to strings. It then checks the printed type sizes and byte lines, and that Main read
 * exactly one line. The original streams are restored in finally.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;
using 数据库;

namespace BackEnd.Tests
{
    public class 启动Tests
    {
        [Fact] // 工作 1
        public void Main_打印字节表后等待一行()
        {
            var 原输出 = Console.Out;
            var 原输入 = Console.In;
            var 输出 = new StringWriter();
            var 输入 = new StringReader("回车\n剩余");
            Console.SetOut(输出);
            Console.SetIn(输入);
            try
            {
                typeof(ByteConvertHelper).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            }
            finally
            {
                Console.SetOut(原输出);
                Console.SetIn(原输入);
            }
            var 文本 = 输出.ToString();
            Assert.Contains("【int】所占用的字节数【4】", 文本);
            Assert.Contains("【decimal】所占用的字节数【16】", 文本);
            Assert.Contains("【int】类型转化为【4】个字节：121,41,237,255", 文本);
            Assert.Contains("【1000】使用字节转化类是：E803", 文本);
            // Only the first line was consumed, so the rest remains unread.
            Assert.Equal("剩余", 输入.ReadToEnd());
        }
    }
}
