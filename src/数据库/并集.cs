/*
 * Yields the union of the sets from 基集合.Get() and 并集合.Get().
 */
namespace 数据库
{
    public class 并集: 运算生成集合
    {
        public 运算生成集合 并集合;
        public override 数值集合 运算生成()
        {
            return 基集合.Get().取并集(并集合.Get());
        }
    }
}
