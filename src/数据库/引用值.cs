namespace 数据库
{
    public abstract class 引用值<T>
    {
        public int 版本号;

        public 属性值<T> 值;
        public bool 更新()
        {
            if (版本号 < 值.版本号 || 值.更新())
            {
                版本号 = 值.版本号;
                return true;
            }

            return false;
        }
    }

    public abstract class 属性值<T>
    {
        public T 值
        {
            get
            {
                更新();
                return 缓存;
            }
        }
        public T 缓存;
        /// <summary>
        /// The value this one is worked out from; null for a value that has none, which GetT works
        /// out on every read.
        /// </summary>
        public 引用值<T> 引用;

        public int 版本号;

        public abstract T GetT();

        public bool 更新()
        {
            if (引用 == null || 引用.更新())
            {
                缓存 = GetT();
                return true;
            }
            return false;
        }

    }


}
