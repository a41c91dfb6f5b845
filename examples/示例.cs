/*
 * Shows the property log end to end. It picks a working folder (the first argument or a new temp
 * folder), writes three payment records through PutWork and prints every record read back. It then
 * selects today's records by the 时间 column, totals their amounts, and encodes the count into a QR
 * image that is saved and decoded again.
 */
using System;
using System.Drawing;
using System.IO;
using SQLite;
using 数据库;

/// <summary>收款记录：存入属性日志，再查询、统计，并生成收款二维码。</summary>
public class 收款记录
{
    [PrimaryKey]
    public int 编号 { get; set; }
    public string 类型 { get; set; }
    public double 金额 { get; set; }
    public DateTime 时间 { get; set; }
}

static class 示例
{
    static void Main(string[] args)
    {
        // 工作文件夹同时设为当前目录，日志库 数据库\收钱快报数据库.sqlite 就建在这里。
        数据.工作文件夹 = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "BackEnd示例-" + Guid.NewGuid().ToString("N"));
        Console.WriteLine("工作文件夹：" + 数据.工作文件夹);

        var 现在 = DateTime.Now;
        new 数据记录s.PutWork(new[]
        {
            new 收款记录 { 类型 = "微信收款", 金额 = 12.5, 时间 = 现在 },
            new 收款记录 { 类型 = "支付宝收款", 金额 = 30, 时间 = 现在.AddMinutes(-5) },
            new 收款记录 { 类型 = "微信收款", 金额 = 8, 时间 = 现在.AddDays(-3) },
        });

        foreach (var 记录 in 数据记录s.Def.GetAllObjList<收款记录>())
            Console.WriteLine("{0} {1} {2} 元 {3:yyyy-MM-dd HH:mm}", 记录.编号, 记录.类型, 记录.金额, 记录.时间);

        // The record three days back is never today's; the one five minutes back is also excluded
        // if this runs just after midnight.
        var 今天 = new 表集合<收款记录>().附加StringTo时间段表达式(现在, "今天", "时间", 0);
        Console.WriteLine("今天收款笔数：" + 今天.Count);
        Console.WriteLine("今天收款合计：" + 运算生成集合.Sum<double>(今天.Get(), "金额") + " 元");

        var 文件 = Path.Combine(数据.工作文件夹, "收款码.png");
        BarQrCodeHelper.生成中纠错二维码(300, "今天收款 " + 今天.Count + " 笔").Save(文件);
        using (var 图 = new Bitmap(文件))
            Console.WriteLine("二维码识别：" + BarQrCodeHelper.DecodeBarQrCode(图));
    }
}
