/*
 * Object-building stubs; 创建对象 pre-increments Max对象号, so numbers start at 1.
 */
namespace 数据库
{
	class 构建过程
	{
		int Max对象号;

		int 创建对象()
		{
			return ++Max对象号;
		}
		int 添加属性(int 对象号,string 属性名称)
        {
			return 0;
		}

		void 设置属性值(int 对象号, int 属性号, int 值号)
        {

		}

		void 创建类()
        {

		}

		void  重命名属性()
        {

		}

	}
}
