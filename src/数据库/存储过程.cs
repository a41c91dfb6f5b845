/*
 * Shapes for object-property-value storage with Put and Get stubs; Get returns 0 for every input.
 */
namespace 数据库
{
	/// <summary>
	/// 存储时的基本原型，类型分类
	/// </summary>
	internal class 存储过程
	{
		class a
		{
			int 对象;
			int 属性;
			int 值;
		}

		enum 类型
		{
			Put,
			删除对象,
			删除属性,
		}

		class 值
		{
			int 变量号;
			int 版本号;
		}

		void Put(int 对象, int 属性, int 值)
		{

		}

		int Get(int 对象, int 属性, int 值版本)
		{
			return 0;
		}



	}
}
