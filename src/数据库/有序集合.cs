using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using 数据库.抽象;

namespace 数据库
{
    /// <summary>
    /// 带排序信息的集合
    /// </summary>
    public class 有序集合
    {
        /// <summary>
        /// 编号集合
        /// </summary>
        public 运算生成集合 集合;

        /// <summary>
        /// 排序信息属性值
        /// </summary>
        public 排序信息类型 排序信息;

        private List<int> 排序(List<int> list, string 属性名, Type 排序属性类型, bool 降序排序)
        {
            // Each record number is paired with its sort property value first, so the value is
            // read once per record rather than once per comparison.
            var listbyte = Tointtobytes(list, 属性名, 排序属性类型);

            // OrderBy and OrderByDescending are stable sorts, so records with equal or missing
            // values keep their order from the collection.
            var sorted = 降序排序 ? listbyte.OrderByDescending(a => a.b) : listbyte.OrderBy(a => a.b);

            return sorted.Select(a => a.i).ToList();
        }
        /// <summary>
        /// 将一个列表根据查询序列附加属性值到列表
        /// </summary>
        /// <param name="list"></param>
        /// <param name="属性名"></param>
        /// <param name="排序属性类型"></param>
        /// <returns></returns>
        public static List<inttobytes> Tointtobytes(List<int> list, string 属性名, Type 排序属性类型)
        {
            int 属性号 = Bytes编号表.取编号(属性名);
            return list.Select((int a) =>
            {
                // A record without the property gets a null sort value, which the default comparer
                // places before every non-null value in ascending order.
                return new inttobytes()
                {
                    i = a,
                    b = ByteConvertHelper.ToObject(数据记录s.Def.Get(a, 属性号)?.值,排序属性类型)
                };
            }).ToList();
        }

        /// <summary>
        /// 读取数据
        /// </summary>
        /// <param name="返回值属性名"></param>
        /// <param name="返回值类型"></param>
        /// <param name="数组编号"></param>
        /// <returns></returns>
        public object 查询(string 返回值属性名, Type 返回值类型, int 数组编号)
        {
            var list = 集合.GetToList();
            // The page is always sorted by 排序信息, so this method needs 排序信息 and 集合 to be set.
            list = 排序(list, 排序信息.属性名称, 排序信息.属性类型, 排序信息.降序排序);
           // An index outside the sorted list throws instead of returning null.
           var v= list.ToArray()[数组编号];
            int num = Bytes编号表.取编号(返回值属性名);
            var 记录 = 数据记录s.Def.Get(v, num);
            if (记录 != null)
            {
                return ByteConvertHelper.ToObject(记录.值, 返回值类型);
            }
            // Null means the record at that index has no value for the requested property.
            return null;
        }

        /// <summary>
        /// 获取对象列表
        /// </summary>
        /// <param name="type"></param>
        /// <param name="起始"></param>
        /// <param name="数量"></param>
        /// <returns></returns>
        public List<object> ToObjectList(Type type, int 起始 = 0, int 数量 = -1)
        {
            var list = 集合.GetToList();

            // An empty collection returns before the type's properties are looked up.
            if (list.Count == 0)
            {
                return new List<object>();
            }
            数据基础功能.PropertiesNadKey propertiesNadKey = 数据基础功能.GetPropertiesNadkey(type);

            // A sort property that the target type does not declare is ignored, and the list keeps
            // the collection's order.
            if (排序信息 != null && 排序信息.属性名称 != null)
            {
                var pr = propertiesNadKey.Find(a =>
                {
                    return a.Name == 排序信息.属性名称;
                });
                if (pr != null)
                {
                    list = 排序(list, pr.Name, pr.PropertyType, 排序信息.降序排序);
                }
            }

            // A negative count means every record from 起始 onward.
            if (数量 < 0)
            {
                数量 = list.Count();
            }

            int num = 起始 + 数量;
            // The end is clamped to the list length. For example, with 10 records, 起始 8 and 数量 5,
            // num becomes 10 and 数量 becomes 2. A 起始 past the end gives an empty page.
            if (num > list.Count)
            {
                num = list.Count;
                数量 = Math.Max(0, num - 起始);
            }
            var li = new List<object>(数量);
            for (int i = 起始; i < num; i++)
            {
                int v = list[i];
                li.Add(数据记录s.Def.GetObject(v, type, propertiesNadKey));
            }

            return li;
        }

        /// <summary>
        /// 按属性名创建一个终结集合
        /// </summary>
        /// <param name="属性名"></param>
        /// <param name="属性值"></param>
        /// <param name="比较符号"></param>
        /// <returns></returns>
        public static 有序集合 创建终结(string 属性名, object 属性值, 运算生成集合.值比较符号 比较符号)
        {
            // The property name is turned into its number and then passed to 创建终结符.
            return 创建终结符(Bytes编号表.取编号(属性名), 属性值, 比较符号);
        }

        /// <summary>
        /// 按属性号创建一个终结集合
        /// </summary>
        /// <param name="属性号"></param>
        /// <param name="属性值"></param>
        /// <param name="比较符号"></param>
        /// <returns></returns>
        public static 有序集合 创建终结符(int 属性号, object 属性值, 运算生成集合.值比较符号 比较符号)
        {
            有序集合 集合 = new 有序集合();
            // The resulting set has no 排序信息, so ToObjectList returns it unsorted.
            集合.集合 = new 筛选(属性号, 属性值, 比较符号);
            return 集合;
        }

        /// <summary>
        /// 记录编号与排序值
        /// </summary>
        public class inttobytes
        {
            public int i;
            public object b;
        }
    }

    /// <summary>
    /// 排序信息
    /// </summary>
    public class 排序信息类型
    {
        public string 属性名称;
        public Type 属性类型;
        public bool 降序排序;
    }
}
