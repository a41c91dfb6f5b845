/*
 * Holds a query description type and a database class whose members are mostly stubs. Reading a
 * builds text naming the current method and its caller through reflection and a stack trace, then
 * returns 0. 存入 prints one line per public field of the given object, each showing a.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace 数据库
{
	public class sql查询
	{
		public string 名称;
		public string sql语句;
		public string 表名称;
	}
	public class 数据库Class
	{
		class 数据块Class
		{
			public string 名称;
			public int 偏移;
			public int 大小;
		}

		class 数据集Class
		{
		}

		class 操作记录
		{
			操作类型 操作类型;
			string name;
			byte[] value;
		}

		enum 操作类型
		{
			set,
			del,
			get,
		}

		class 对象
		{
			public List<对象> 子对象s;
			/// <summary>
			/// Linear scan in list order; the first property with an exactly equal name wins, and
			/// null means no match.
			/// </summary>
			public byte[] 查询(string 名称)
			{
				for (int i = 0; i < 属性s.Count; i++)
				{
					if (属性s[i].名称 == 名称)
					{
						return 属性s[i].值;
					}
				}

				return null;
			}

			List<属性> 属性s;

			class 属性
			{
				public string 名称;
				public byte[] 值;
			}
		}

		public int a
		{
			get
			{

				//	 获取命名空间  
				var 本语句出现所在命名名称 = MethodBase.GetCurrentMethod();
				string str = "";
				str += "命名对象名:" + 本语句出现所在命名名称.DeclaringType.Namespace + "\n";
				//	 获取类型名  
				str += "类名:" + MethodBase.GetCurrentMethod().DeclaringType.FullName + "\n";
				//	 获取方法名  
				str += "方法名:" + MethodBase.GetCurrentMethod().Name + "\n";
				str += "\n";
				// Frame 0 is this getter, so frame 1 is the method that read a.
				System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
				System.Reflection.MethodBase mb = st.GetFrame(1).GetMethod();
				str += mb.DeclaringType.Namespace + "\n";
				str += mb.DeclaringType.Name + "\n";
				str += mb.DeclaringType.FullName + "\n";
				str += mb.Name + "\n";
				return 0;
			}
		}

		public static void 存入(object 数据)
		{
			Type type = 数据.GetType();

			FieldInfo[] myFieldInfo;
			myFieldInfo = type.GetFields();

			数据库Class o = new 数据库Class();
			// The field itself is not printed: every line shows o.a, which is 0.
			foreach (FieldInfo fi in myFieldInfo)
				Console.WriteLine("     Field:{0}", o.a);
			Console.WriteLine();
		}

		private class 表达式
		{
			public string 方法名;
			public 参数class[] 参数表;
		}

		private class 参数class
		{
			public string 名称;
			public 表达式 参数;
		}


		private class 对象类型
		{
			private string 类型;
		}

		public static void get(string 名称, int 下标, byte[] 数据)
		{

		}

		public static void set(string 路径, int 下标, byte[] 数据)
		{

		}
		public static void 删除(string 名称)
		{

		}

		void 修改为(string 名称, string 数据)
		{

		}





		void 打包(string 名称)
		{

		}
	}
}
