/*
 * Holds a second SQLiteHelper, opened at type initialisation on 收钱快报数据库.sqlite in a 数据库 folder
 * under the current directory. It also keeps pending insert and update lists that 保存 writes in
 * bulk. GetPropertiesNadkey splits a type's public properties into an int primary key and the
 * other readable, writable properties not marked Ignore.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using SQLite;
namespace 数据库
{
    public class 数据基础功能
    {
        public static SQLiteHelper SQLite;
        public static List<object> 主需要保存变化记录s;
        public static List<object> 主需要添加变化记录s;

        static 数据基础功能()
        {
            主需要保存变化记录s = new List<object>();
            主需要添加变化记录s = new List<object>();
            // The current directory is read once, at the first use of this class, so it must
            // already point to the working folder.
            var dir = Path.Combine(Directory.GetCurrentDirectory(), "数据库");
            Directory.CreateDirectory(dir);
            SQLite = new SQLiteHelper(dir + "\\收钱快报数据库.sqlite", SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);
        }

        public static PropertiesNadKey GetPropertiesNadkey(Type type)
        {
            PropertyInfo[] properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            PropertiesNadKey result = new PropertiesNadKey(properties.Length);
            foreach (var item in properties)
            {
                // Only an int property marked PrimaryKey becomes Key, and with several such
                // properties the last one wins. A non-int key property falls through to the
                // general list.
                if (item.PropertyType == typeof(int) && item.GetCustomAttributes(typeof(PrimaryKeyAttribute), true).Length != 0)
                    result.Key = item;
                else if (item.GetCustomAttributes(typeof(IgnoreAttribute), true).Length == 0 && item.CanWrite && item.CanRead)
                    result.Add(item);
            }
            return result;
        }

        public static void 添加保存(object o)
        {
            if (!主需要保存变化记录s.Contains(o))
                主需要保存变化记录s.Add(o);
        }

        /// <summary>
        /// Each list is swapped for a new one before writing, so objects added during the write
        /// wait for the next 保存. These lists have no lock.
        /// </summary>
        public static void 保存()
        {
            var list = 主需要添加变化记录s;
            主需要添加变化记录s = new List<object>();
            SQLite.InsertAll(list);
            list = 主需要保存变化记录s;
            主需要保存变化记录s = new List<object>();
            SQLite.UpdateAll(list);
        }

        public class PropertiesNadKey : List<PropertyInfo>
        {
            public PropertyInfo Key;

            public PropertiesNadKey(int capacity) : base(capacity)
            {
            }

            internal void Set对象号(object o, int 对象号)
            {
                if (Key != null)
                    Key.SetValue(o, 对象号, null);
            }
        }
    }
}
