/*
 * Declares the operations a variable builder must supply, all on int handles: create, delete, set,
 * rename, and join or leave a set. It also holds stub classes for versioned code and a build log.
 * The log's methods do nothing, and those that create something return -1.
 */
namespace 数据库
{
    abstract class 变量构建过程
    {
        public abstract int 创建变量();
        public abstract int 删除变量(int 变量);
        public abstract int 设置值(int 值);
        public abstract int 重命名(int 名称);

        public abstract int 属于集合(int 集合);
        public abstract int 移除属于集合(int 集合);
    }

    class 数据代码
    {
        class 版本执行体
        {
            int 版本号;

            int 代码;

            void 取值(int id)
            {
                
            }
        }
        class 数据构造记录
        {
            enum 方法枚举
            {
                创建字段,
                添加字段,
                创建实体,
                赋值,
            }
            /// <summary>
            /// One log entry: a 方法枚举 value stored as a byte, plus two int arguments.
            /// </summary>
            class 记录
            {
                byte 方法;
                int 参数1;
                int 参数2;
            }

            int 创建字段(int 名称,int 继承类型)
            {
                return -1;
            }
            int 创建类型(int 名称, int 继承类型)
            {
                return -1;
            }

            void 添加字段(int 类型id ,int 字段id)
            {

            }
            int 创建实体 (int 类型id)
            {
                return -1;
            }
            void 赋值(int 字段id, int 值)
            {

            }
        }
    }
}
