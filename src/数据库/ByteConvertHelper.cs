/*
 * Converts single values to and from byte arrays for storage. ToBytes picks an encoding from the
 * value's runtime type, and ToObject reverses it when given a target Type, so a reader must pass
 * the same type the writer used. Strings use UTF-8, while numbers, dates and colors go through
 * BitConverter in the machine's byte order. Images are handed to 基础功能. Object2Bytes and
 * Bytes2Object instead round-trip whole object graphs with BinaryFormatter, and Main prints type
 * sizes and sample byte layouts to the console.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;
using System.IO.Compression;

using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing;

namespace 数据库
{
    public static class ByteConvertHelper
    {
        /// <summary>
        /// Shared by GetBytes, ToString and the string branches of ToObject and ToBytes, so text
        /// written by one reads back in another only while all of them use this one encoding.
        /// </summary>
        static Encoding encoding = Encoding.UTF8;

        /// <summary>
        /// Extension form: a null string yields null instead of throwing, the same as ToBytes does
        /// for a null value.
        /// </summary>
        public static byte[] GetBytes(this string s)
        {
            if (s == null) 
            { 
                return null; 
            }
            return encoding.GetBytes(s);
        }

        public static string ToString(byte[] bs)
        {
            return encoding.GetString(bs);
        }

        #region 泛型转字节数组

        /// <summary>
        /// bs 必须都有值。不然将报错
        /// </summary>
        public static object ToObject(this byte[] bs, Type type)
        {
            // A null array maps back to null, mirroring ToBytes, which returns null for a null
            // value.
            if (bs == null)
            {
                return null;
            }

            if (type == typeof(string))
            {
                
                
                return  encoding.GetString(bs);
            }

            // The BitConverter branches from here on read from offset 0. Bytes past the type's
            // width are ignored, and an array shorter than that width makes BitConverter throw.
            if (type == typeof(bool))
            {
                return BitConverter.ToBoolean(bs, 0);
            }

            // ToBytes widens a byte to a 2-byte short, so two bytes are read back here and
            // narrowed. For example, 200 is written as C8,00 on a little-endian machine and comes
            // back as 200.
            if (type == typeof(byte))
            {
                return (byte)BitConverter.ToInt16(bs, 0);
            }

            if (type == typeof(short))
            {
                return BitConverter.ToInt16(bs, 0);
            }

            if (type == typeof(int))
            {
                return BitConverter.ToInt32(bs, 0);
            }

            if (type == typeof(long))
            {
                return BitConverter.ToInt64(bs, 0);
            }

            if (type == typeof(float))
            {
                return BitConverter.ToSingle(bs, 0);
            }

            if (type == typeof(double))
            {
                return BitConverter.ToDouble(bs, 0);
            }

            // BitConverter has no decimal overload, so ToBytes stores a decimal as an 8-byte
            // double and it is read back the same way before the cast.
            if (type == typeof(decimal))
            {
                return (decimal)BitConverter.ToDouble(bs, 0);
            }

            if (type == typeof(char))
            {
                return BitConverter.ToChar(bs, 0);
            }

            if (type == typeof(uint))
            {
                return BitConverter.ToUInt32(bs, 0);
            }

            if (type == typeof(ushort))
            {
                return BitConverter.ToUInt16(bs, 0);
            }

            // DateTime and TimeSpan are both stored as their 64-bit tick counts.
            if (type == typeof(DateTime))
            {
                return new DateTime(BitConverter.ToInt64(bs, 0));
            }

            if (type == typeof(TimeSpan))
            {
                return new TimeSpan(BitConverter.ToInt64(bs, 0));
            }

            if (type == typeof(DateTimeOffset))
            {
                // ToBytes writes UtcTicks, so the value is rebuilt with a zero offset: the same
                // instant, expressed in UTC.
                return new DateTimeOffset(BitConverter.ToInt64(bs, 0), TimeSpan.Zero);
            }

            if (type == typeof(Guid))
            {
                // The Guid byte constructor expects the 16 bytes produced by Guid.ToByteArray.
                return new Guid(bs);
            }

            if (type == typeof(byte[]))
            {
                // The input array itself is returned, not a copy.
                return bs;
            }

            if (type == typeof(System.Drawing.Color))
            {
                return System.Drawing.Color.FromArgb(BitConverter.ToInt32(bs, 0));
            }

            if (type == typeof(System.Drawing.Image) || type == typeof(System.Drawing.Bitmap))
            {
                return 基础功能.Bytes2Bitmap(bs);
            }

            if (type.IsEnum)
            {
                // Enums are checked after every fixed type and are stored as a 32-bit integer,
                // which Enum.ToObject turns back into a member of the requested enum type.
                return Enum.ToObject(type, BitConverter.ToInt32(bs, 0));
            }

            // Any other target type is rejected rather than guessed.
            throw new NotSupportedException();
        }

        public static byte[] ToBytes(this object value)
        {
            // Encodes value by its runtime type, and the result is meant to be decoded by ToObject
            // with that same type. Null gives null, and an unlisted type throws
            // NotSupportedException naming the type.
            if (value == null)
            {
                return null;
            }

            byte[] results;

            if (value is string)
            {
                results = encoding.GetBytes((string)value);
            }
            else if (value is bool)
            {
                results = BitConverter.GetBytes((bool)value);
            }
            else if (value is byte)
            {
                results = BitConverter.GetBytes((short)(byte)value);
            }
            else if (value is short)
            {
                results = BitConverter.GetBytes((short)value);
            }
            else if (value is char)
            {
                results = BitConverter.GetBytes((char)value);
            }
            else if (value is int)
            {
                results = BitConverter.GetBytes((int)value);
            }
            else if (value is long)
            {
                results = BitConverter.GetBytes((long)value);
            }
            else if (value is ushort)
            {
                results = BitConverter.GetBytes((ushort)value);
            }
            else if (value is uint)
            {
                results = BitConverter.GetBytes((uint)value);
            }
            else if (value is float)
            {
                results = BitConverter.GetBytes((float)value);
            }
            else if (value is double)
            {
                results = BitConverter.GetBytes((double)value);
            }
            else if (value is decimal)
            {
                // Converted through double to fit a BitConverter overload, matching the double
                // read in ToObject.
                results = BitConverter.GetBytes((double)(decimal)value);
            }
            else if (value is System.Drawing.Color)
            {
                results = BitConverter.GetBytes(((System.Drawing.Color)value).ToArgb());
            }
            else if (value is TimeSpan)
            {
                results = BitConverter.GetBytes(((TimeSpan)value).Ticks);
            }
            else if (value is DateTime)
            {
                results = BitConverter.GetBytes(((DateTime)value).Ticks);
            }
            else if (value is DateTimeOffset)
            {
                // UtcTicks drops the offset, so ToObject can rebuild the value with TimeSpan.Zero.
                results = BitConverter.GetBytes(((DateTimeOffset)value).UtcTicks);
            }
            else if (value.GetType().IsEnum)
            {
                // Convert.ToInt32 takes the enum's numeric value, giving the 4 bytes that ToObject
                // hands to Enum.ToObject.
                results = BitConverter.GetBytes(Convert.ToInt32(value));
            }
            else if (value is System.Drawing.Image)
            {
                // Any Image subclass, including Bitmap, goes to 基础功能 for encoding; ToObject
                // reverses this for Image or Bitmap targets.
                results = 基础功能.Bitmap2Bytes((Image)value);
            }
            else if (value is byte[])
            {
                // Passed through as the same array instance, so later changes to the caller's
                // array show in the result.
                results = (byte[])value;
            }
            else if (value is Guid)
            {
                results = ((Guid)value).ToByteArray();
            }
            else
            {
                throw new NotSupportedException("Cannot store type: " + value.GetType());
            }

            return results;
        }
        #endregion
        #region object 和字节数组


        /// <summary>
        /// 与Bytes2Object逆向
        /// </summary>
        public static byte[] Object2Bytes(object obj)
        {
            // BinaryFormatter writes the full graph of obj into the memory stream. obj and
            // everything it references must be serializable, otherwise Serialize throws.
            using (MemoryStream ms = new MemoryStream())
            {
                IFormatter formatter = new BinaryFormatter();
                formatter.Serialize(ms, obj);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// 与Object2Bytes逆向
        /// </summary>
        public static object Bytes2Object(byte[] buff)
        {
            // Reads back one graph written by Object2Bytes; the caller casts the returned object
            // to the type it expects.
            using (MemoryStream ms = new MemoryStream(buff))
            {
                IFormatter iFormatter = new BinaryFormatter();
                return iFormatter.Deserialize(ms);
            }
        }


        #endregion

        private static void Main()
        {
            // Prints each primitive's size, then the BitConverter bytes of sample values, showing
            // the layouts that ToBytes relies on.
            Console.WriteLine(string.Format("【bool】所占用的字节数【{0}】", sizeof(bool))); //1
            Console.WriteLine(string.Format("【sbyte】所占用的字节数【{0}】", sizeof(sbyte))); //1
            Console.WriteLine(string.Format("【byte】所占用的字节数【{0}】", sizeof(byte))); //1
            Console.WriteLine(string.Format("【short】所占用的字节数【{0}】", sizeof(short))); //2
            Console.WriteLine(string.Format("【ushort】所占用的字节数【{0}】", sizeof(ushort))); //2
            Console.WriteLine(string.Format("【char】所占用的字节数【{0}】", sizeof(char)));//2
            Console.WriteLine(string.Format("【int】所占用的字节数【{0}】", sizeof(int)));//4
            Console.WriteLine(string.Format("【uint】所占用的字节数【{0}】", sizeof(uint)));//4
            Console.WriteLine(string.Format("【float】所占用的字节数【{0}】", sizeof(float)));//4
            Console.WriteLine(string.Format("【long】所占用的字节数【{0}】", sizeof(long)));//8
            Console.WriteLine(string.Format("【ulong】所占用的字节数【{0}】", sizeof(ulong)));//8
            Console.WriteLine(string.Format("【double】所占用的字节数【{0}】", sizeof(double)));//8
            Console.WriteLine(string.Format("【decimal】所占用的字节数【{0}】", sizeof(decimal)));//16

            var boolByte = BitConverter.GetBytes(true);
            Console.WriteLine("【bool】类型转化为【1】个字节：" + string.Join(",", boolByte));


            var shortByte = BitConverter.GetBytes((short)-20000);
            Console.WriteLine("【short】类型转化为【2】个字节：" + string.Join(",", shortByte));

            var ushortByte = BitConverter.GetBytes((ushort)45536);
            Console.WriteLine("【ushort】类型转化为【2】个字节：" + string.Join(",", ushortByte));


            var charByte = BitConverter.GetBytes('中');
            Console.WriteLine("【char】类型转化为【2】个字节：" + string.Join(",", charByte));


            var intByte = BitConverter.GetBytes(-1234567);
            Console.WriteLine("【int】类型转化为【4】个字节：" + string.Join(",", intByte));


            var uintByte = BitConverter.GetBytes(1234567u);
            Console.WriteLine("【uint】类型转化为【4】个字节：" + string.Join(",", uintByte));

            var floatByte = BitConverter.GetBytes(12345.346f);
            Console.WriteLine("【float】类型转化为【4】个字节：" + string.Join(",", floatByte));


            var longByte = BitConverter.GetBytes(-123456789876L);
            Console.WriteLine("【long】类型转化为【8】个字节：" + string.Join(",", longByte));


            var ulongByte = BitConverter.GetBytes(1234567898764321UL);
            Console.WriteLine("【ulong】类型转化为【8】个字节：" + string.Join(",", ulongByte));


            var doubleByte = BitConverter.GetBytes(12345678.40625);
            Console.WriteLine("【double】类型转化为【8】个字节：" + string.Join(",", doubleByte));

            var decimalValue = 123456789.123456789M;
            // decimal has no BitConverter overload. GetBits yields four ints, which are flattened
            // below into 16 bytes.
            var decimalBits = decimal.GetBits(decimalValue);
            Console.WriteLine("【decimal】类型转化为【4】个整数【int】：" + string.Join(",", decimalBits));

            var decimalByte = decimalBits.SelectMany(element => BitConverter.GetBytes(element));
            Console.WriteLine("【decimal】类型转化为【16】个字节：" + string.Join(",", decimalByte));

            Console.WriteLine(string.Format("本计算机是否是低字节在前：【{0}】", BitConverter.IsLittleEndian));
            // 1000 is 0x03E8, so X4 prints 03E8. On a little-endian machine BitConverter yields E8
            // then 03, which prints as E803.
            short number = 1000;
            Console.WriteLine(string.Format("【{0}】使用格式化字符串是：{1}", number, number.ToString("X4")));
            List<string> stringList = new List<string>();
            var b1s = BitConverter.GetBytes(number).ToList();
            b1s.ForEach(num => stringList.Add(num.ToString("X2")));
            Console.WriteLine(string.Format("【{0}】使用字节转化类是：{1}", number, string.Join("", stringList)));
            Console.WriteLine("可以看出【普通格式化是高字节在前】，使用【BitConverter是低字节在前的】，字节顺序恰好相反");
            Console.ReadLine();
        }


    }
}
