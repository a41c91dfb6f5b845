/*
 * Keeps every change as an append-only log of records holding an object number, a property number
 * and value bytes, and rebuilds objects from that log. Put appends a record, queues it for saving
 * and hands it to Def's change handlers. Reads go through 对象号分组, a cache that groups the log by
 * object number and catches up on new records whenever it is read. PutWork and UpWork write
 * objects by reflection, tagging each one with a table-name record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using SQLite;
using static 数据库.SQLiteHelper;

namespace 数据库
{
	/// <summary>
	/// key,属性关键字
	/// </summary>
	public class 数据记录s : 存储类型
	{
		/// <summary>
		/// Shared instance restored from SQLite in the static constructor; Put, the caches and
		/// PutWork all go through it.
		/// </summary>
		public static 数据记录s Def;

		private 对象号分组对象 对象号分组 = new 对象号分组对象();

		static 数据记录s()
		{
			// The lambda builds one record with Max对象号 0; vs[0] becomes Def, so the call must
			// yield at least one element.
			var vs = 数据基础功能.SQLite.恢复ListAll<数据记录s>(() => new List<object> { new 数据记录s { Max对象号 = 0 } });
			Def = vs[0];
		}
        public 数据记录s()
        {
	        this.Put记录List = 数据基础功能.SQLite.恢复ListAll<Put记录>(null);
    }

        public int Count => Put记录List.Count;

		[Ignore]
		public List<Put记录> Put记录List { get; set; }

		public int Max对象号 { get; set; }
		
		/// <summary>
		/// Copies every row of the SQLite table named after the type into the log under new object
		/// numbers, then saves.
		/// </summary>
		public void 迁移数据(Type type)
		{
			var 表名称 = type.Name;
			var str = "select * from " + 表名称;
			var vs = 主.ToListSql(type, str);


			var properties = 数据基础功能.GetPropertiesNadkey(type);

			new PutWork(表名称, vs, properties);
			数据基础功能.保存();
		}
		/// <summary>
		/// Appends a delete record for each object whose 表名称 record equals T's name, saves once and
		/// returns how many were found.
		/// </summary>
		internal int 删除All对象<T>()
		{
			var vs = new 筛选("表名称", typeof(T).Name, 运算生成集合.值比较符号.等于).GetToList();

			foreach (int item in vs)
			{
				删除对象(item);
			}

			数据基础功能.保存();

			return vs.Count;
		}

		public void 删除对象(object 对象)
		{
			GetPropertiesAndNmae(对象, out _, out var Properties);
			var 对象号 = (int)Properties.Key.GetValue(对象, null);
			删除对象(对象号);

			数据基础功能.保存();
		}
		public void 删除对象(int 对象号)
		{
			// A delete is an ordinary record with the object number negated, so it is grouped
			// under -对象号, apart from the object's own records.
			Put(new Put记录 {	对象号 = -对象号});
		}

		public static void GetPropertiesAndNmae(object item, out string 表名称, out 数据基础功能.PropertiesNadKey Properties)
		{
			var type = item.GetType();

			表名称 = type.Name;
			Properties = 数据基础功能.GetPropertiesNadkey(type);
		}

        public Put记录 Put(int 对象号, int 属性号, byte[] 值bytes)
		{
			var p = new Put记录(对象号, 属性号, 值bytes);
			Put(p);
			return p;
		}

		public void Put(Put记录 a)
		{
			Put记录List.Add(a);
			数据基础功能.主需要添加变化记录s.Add(a);

			foreach (var item in Def.处理变动记录s)
			{
				item(a);
			}
		}

		List<Action<Put记录>> 处理变动记录s = new List<Action<Put记录>>();

		private int 申请新对象号()
		{
			// Numbers start at 1 when Max对象号 is 0; the updated counter is queued for saving.
			this.Max对象号++;
			数据基础功能.添加保存(this);
			return Max对象号;
		}

		public Put记录 Get(int 对象号, int 属性号)
		{
			var vs = Get对象Put记录s(对象号);
			// The last matching record wins, so a read sees the latest write; null when none
			// exists.
			return LastPut记录(vs, 属性号);
		}

		public List<Put记录> Get对象Put记录s(int 对象号)
		{
			var vs = default(List<Put记录>);
			// Null when the cache holds no groups or none for this number.
			if (对象号分组.Get().Count != 0)
			{
				对象号分组.Get().TryGetValue(对象号, out vs);
			}
			return vs;
		}

		public static Put记录 LastPut记录(List<Put记录> 记录s, int 属性号)
		{
			return 记录s?.FindLast(a => a.属性号 == 属性号);
		}

		public List<T> GetAllObjList<T>() where T : new()
		{
			var type = typeof(T);
			var ids = new 筛选("表名称", type.Name, 运算生成集合.值比较符号.等于).GetToList();
			var properties = 数据基础功能.GetPropertiesNadkey(type);
			var b = new List<T>(ids.Count);
			foreach (int a in ids)
			{
				b.Add((T)GetObject(a, type, properties));
			}

			return b;
		}

		public object GetObject(int 对象号, Type type, 数据基础功能.PropertiesNadKey Properties)
		{
			object b = Activator.CreateInstance(type);
			var puts = Get对象Put记录s(对象号);
			Properties.Set对象号(b, 对象号);

			foreach (var property in Properties)
			{
				var 属性名 = property.Name;
				// Names map to property numbers through Bytes编号表, the same mapping PutObj uses
				// when writing.
				var id = Bytes编号表.取编号(属性名);

				var pp = puts.FindLast(a => a.属性号 == id);
				if (pp != null)
				{
					var v = ByteConvertHelper.ToObject(pp.值, property.PropertyType);
					if (v != null)
						property.SetValue(b, v, null);
				}
			}

			return b;
		}

		List<Put记录> GetPuts(int 对象号)
		{
			if (对象号分组.Get().Count != 0)
			{
				if (对象号分组.Get().TryGetValue(对象号, out List<Put记录> List))
					return List;
			}

			return null;
		}

		enum 更新方式
		{
			有变动时则更新,
			使用时检查更新,
		}

		private class 对象号分组对象 : 缓存对象<Dictionary<int, List<Put记录>>>
		{
			public override int 初始化()
			{
				缓存 = new Dictionary<int, List<Put记录>>();
				return 0;
			}

			public override bool 处理a变动(Put记录 a)
			{
				// Groups keep log order: for records [obj1, obj2, obj1] the map becomes {1: [r0,
				// r2], 2: [r1]}. If Add throws, the list already stored under that key is used.
				if (!缓存.TryGetValue(a.对象号, out List<Put记录> puts))
				{
					try
					{
						puts = new List<Put记录>();
						缓存.Add(a.对象号, puts);
					}
					catch (Exception)
					{
						缓存.TryGetValue(a.对象号, out puts);
					}


				}

				puts.Add(a);

				return true;
			}
		}

		private object 获取属性值(int 对象号, string 属性名, Type type)
		{
			return null;
		}

		private int 最新时间号 => Put记录List.Count;

		public bool IsReadOnly => throw new NotImplementedException();

		[Ignore]
		public Put记录 this[int index]
		{
			get => Put记录List[index];
			set => Put记录List[index] = value;
		}

		public abstract class 缓存对象<T>
		{
			public T 缓存;
			private int 时间号;
			private int 有影响时间号;

			IList<Put记录> list => 数据记录s.Def.Put记录List;
			
			/// <summary>
			/// 初始化 runs while the cache is null and returns the index to start from. Later calls
			/// handle only the records from 时间号 onward: with 3 seen and 4 logged, only index 3 is
			/// handled.
			/// </summary>
			public T Get()
			{
				if (缓存 == null)
				{
					lock (this)
					{
						时间号 = 初始化();
					}
				}

				if (时间号 < 数据记录s.Def.Count)
				{
					lock (this)
					{
						while (时间号 < list.Count)
						{
							if (处理a变动(list[时间号]))
							{
								有影响时间号 = 时间号;
							}

							时间号++;
						}
					}
				}

				return 缓存;
			}

			public abstract bool 处理a变动(Put记录 a);

			public abstract int 初始化();
		}

		public class PutWork
		{
			internal int 返回值;

			public PutWork()
			{

			}

			/// <summary>
			/// Writes each row under a new object number without saving; 返回值 counts the rows.
			/// </summary>
			public PutWork(string 表名称, IEnumerable s, 数据基础功能.PropertiesNadKey properties)
			{
				foreach (var item in s)
				{
					Put表名称AndObj(表名称, properties, item);
					返回值++;
				}
			}

			public PutWork(IEnumerable s)
			{
				返回值 = PutObjs(s);
			}

			public int PutObjs(IEnumerable s)
			{
				var j = 0;
				foreach (var item in s)
				{
					NoSave_PutObj(item);
					j++;
				}

				数据基础功能.保存();
				return j;
			}

			public virtual void NoSave_PutObj(object item)
			{
				GetPropertiesAndNmae(item, out string 表名称, out 数据基础功能.PropertiesNadKey Properties);

				var 对象号 = Put表名称AndObj(表名称, Properties, item);

				Properties.Set对象号(item, 对象号);
			}

			private int Put表名称AndObj(string 表名称, List<PropertyInfo> Properties, object item)
			{
				var 对象号 = 数据记录s.Def.申请新对象号();
				Put表名称(对象号, 表名称);
				PutObj(对象号, Properties, item);
				return 对象号;
			}
			private void Put表名称(int 对象号, string 表名称)
			{
				var id = Bytes编号表.取编号("表名称");
				Put(对象号, id, 表名称);
			}

			public virtual Put记录 Put(int 对象号, int 属性号, object 值)
			{
				var v = ByteConvertHelper.ToBytes(值);

				return Def.Put(对象号, 属性号, v);
			}
			public void PutObj(int 对象号, IList<PropertyInfo> Properties, object 值)
			{
				foreach (var property in Properties)
				{
					var 属性号 = Bytes编号表.取编号(property.Name);
					var v = property.GetValue(值, null);
					// Empty strings are stored as null, so "" and null produce the same record
					// value.
					if (v is string && v != null && (string)v == "")
					{
						v = null;
					}

					Put(对象号, 属性号, v);
				}
			}
		}
		/// <summary>
		/// Updates objects in place: the number comes from the key property, and existing records
		/// are loaded so Put can skip unchanged values.
		/// </summary>
		public class UpWork : PutWork
		{
			public UpWork(IEnumerable s)
			{
				返回值 = PutObjs(s);
			}

			List<Put记录> list;
			public override void NoSave_PutObj(object item)
			{
				GetPropertiesAndNmae(item, out string 表名称, out 数据基础功能.PropertiesNadKey Properties);

				var 对象号 = (int)Properties.Key.GetValue(item, null);
				list = Def.Get对象Put记录s(对象号);

				PutObj(对象号, Properties, item);
			}

			public override Put记录 Put(int 对象号, int 属性号, object 值)
			{
				var v = ByteConvertHelper.ToBytes(值);

				var last = LastPut记录(list, 属性号);
				// If the bytes equal the latest record's bytes, no new record is written and that
				// existing record is returned.
				if (last != null && 基础功能.等于(last.值, v))
				{
					return last;
				}

				return base.Put(对象号, 属性号, v);
			}
		}
	}
}
