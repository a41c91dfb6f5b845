/*
 * Keeps an append-only list of named values in which the latest record for a name wins, plus a map
 * that gives each object a number. Execution and renaming are stubs.
 */
using System.Collections.Generic;


namespace 数据库
{
    class 数据记录对象
    {
        private static void 测试()
        {
            var dd = @"

a=0.01
时间1=
a=100.00
收款记录=null
收款记录.类型='微信收款'
收款记录.类型='支付宝收款'
收款记录.金额=a
设置.播报语音=true
收款记录=null
收款记录.类型=收款记录[-1].类型
收款记录.金额=a[时间1]

收款记录=收款记录[-1]

";
        }

    	class 记录
    	{
    		public int 名;
    		public 数据记录对象 值;
    	}


        void 执行(string 代码)
        {


        }

        bool 是否是终结符(int 值)
        {
            return 值 >= 0;
        }

        void 记录值(int 名,数据记录对象 值)
        {
            记录s.Add(new 记录 { 值 = 值, 名 = 名 });
        }
        /// <summary>
        /// Records added without a name get 名 = 0.
        /// </summary>
        void 记录值(数据记录对象 值)
        {
            记录s.Add(new 记录 {  值 = 值 });
        }


        数据记录对象 取值(int 名)
        {
            // Searches newest to oldest, so a later record shadows earlier ones; null when the
            // name was never recorded.
            for (int i = 记录s.Count-1; i >= 0; i--)
            {
                if (记录s[i].名 == 名)
                {
                    return 记录s[i].值;
                }
            }
            return null;
        }

        int max编号;
        Dictionary<数据记录对象, int> 编号表;

        int 对象转编号(数据记录对象 vs)
        {
            // Numbering starts at 1; an object already in 编号表 keeps its number, so asking twice
            // gives the same value.
            if(编号表.TryGetValue(vs,out int v))
                return v;

            max编号++;
            编号表.Add(vs, max编号);
            return max编号;
        }

        List<记录> 记录s = new List<记录>();

        List<记录> 命名表 = new List<记录>();

        class 查询表
        {
            int 默认;

            Dictionary<int, int> 表;

            int 查询(int a)
            {
                return 默认;
            }
        }

        class 数据对象
        {
            int 编号;
            int 所在文件名;
            int 文件偏移指针;
            int 长度;
        }

        void 重命名(int 名,int 值)
        {

        }
    }
}
