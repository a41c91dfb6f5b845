/*
 * Gives each distinct byte-array value a lasting integer number. All rows stay in the static list
 * 主, which is loaded once from the 数据基础功能.SQLite database. A lookup scans that list. A value not
 * yet present is appended and inserted as a new row, and its number is the list count after
 * adding. Because of this, number n sits at index n-1, which is what Tostring relies on.
 */
using System.Collections.Generic;
using SQLite;

namespace 数据库
{
    public class Bytes编号表
    {
        public static List<Bytes编号表> 主;
        static Bytes编号表()
        {
            主 = 数据基础功能.SQLite.恢复ListAll<Bytes编号表>(null);
        }
        /// <summary>
        /// The number must be between 1 and the count of 主. For example, number 3 reads index 2.
        /// Any other number throws an index error.
        /// </summary>
        public static string Tostring(int 编号)
        {
            return 数据库.ByteConvertHelper.ToString(主[编号 - 1].值);
        }
        public static int 取编号(object 值)
        {
            return 取编号(数据库.ByteConvertHelper.ToBytes(值));
        }
        /// <summary>
        /// Only values stored as exactly 4 bytes are compared. Their bytes are read in place as one
        /// int in native byte order. If nothing matches, the int is converted to bytes and added.
        /// </summary>
        public static unsafe int 取编号(int 值)
        {
            foreach (var item in 主)
            {
                if (item.值.Length == 4)
                {
                    fixed (byte* pf = item.值)
                    {
                        if (*(int*)pf == 值)
                            return item.编号;
                    }
                }
            }
            return New(数据库.ByteConvertHelper.ToBytes(值)).编号;
        }
        public static int 取编号(byte[] 值)
        {
            var id = 主.Find((a) => { return 基础功能.等于(a.值, 值); });
            if (id == null)
                id = New(值);
            return id.编号;
        }

        private static Bytes编号表 New(byte[] 值)
        {
            Bytes编号表 bid = new Bytes编号表();
            bid.值 = 值;
            主.Add(bid);
            // The number is the count after adding, so the first value ever stored gets 1 and the
            // third gets 3.
            bid.编号 = 主.Count;
            数据基础功能.SQLite.Insert(bid);
            return bid;
        }

        [SQLite.PrimaryKey]
        public int 编号 { get; set; }
        public byte[] 值 { get; set; }
    }
}
