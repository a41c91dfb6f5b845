/*
 * Creates one Guid-named temporary working folder per test run and points the store at it. The
 * registry value is swapped only around the first read, then restored or deleted. 准备 is empty;
 * calling it just forces the static constructor to run.
 */
using System;
using System.IO;
using 数据库;

namespace BackEnd.Tests
{
    /// <summary>
    /// 所有测试共用一个临时工作文件夹：RALVANEX\工作文件夹 只在首次读取时指向它，随即恢复原值。
    /// 日志库与主库都在首次使用时打开，所以每个测试类的构造函数先调用 准备()。
    /// </summary>
    static class 测试环境
    {
        public static readonly string 工作文件夹 = Path.Combine(Path.GetTempPath(), "BackEndTests-" + Guid.NewGuid().ToString("N"));

        static 测试环境()
        {
            Directory.CreateDirectory(工作文件夹);
            var 原值 = 基础功能.取注册项("RALVANEX", "工作文件夹");
            基础功能.写注册项值("RALVANEX", "工作文件夹", 工作文件夹);
            try
            {
                var 当前 = 数据.工作文件夹;
            }
            finally
            {
                if (原值 == null) 基础功能.删除注册项值("RALVANEX", "工作文件夹");
                else 基础功能.写注册项值("RALVANEX", "工作文件夹", 原值);
            }
        }

        public static void 准备()
        {
        }

        public static string 新文件夹()
        {
            // Each call returns a new, unique subfolder inside the shared folder.
            var dir = Path.Combine(工作文件夹, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
