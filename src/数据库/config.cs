/*
 * Declares an internal 配置 class with private nested types of int fields and a 保存 method that
 * always returns false.
 */
using SQLite;

namespace 数据库
{
    class 配置
    {
        bool 保存(运行环境 条件, int 值编号)
        {
            return false;
        }

        class 运行环境
        {
            class 字段
            {
                int 名称;
                int 值;
            }
        }
        class 对象编号
        {
            int 编号;
            int 类型;
            int 值;
        }
    }
}
