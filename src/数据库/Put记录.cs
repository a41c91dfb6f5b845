/*
 * Holds one stored value, addressed by an object number and a property number, with the value kept
 * as raw bytes.
 */
namespace 数据库
{
    public class Put记录
    {
        public int 对象号 { get; set; }

        public int 属性号 { get; set; }

        public byte[] 值 { get; set; }

        public Put记录() { }


        public Put记录(int 对象号, int 属性号, object 值bytes)
        {
            // Encodes through ToBytes, so a null value leaves 值 null.
            this.赋值(对象号, 属性号, 值bytes.ToBytes());
        }

        public Put记录(int 对象号, int 属性号, byte[] 值bytes)
        {
            this.赋值(对象号, 属性号, 值bytes);
        }

        private void 赋值(int 对象号, int 属性号, byte[] 值bytes)
        {
            this.值 = 值bytes;
            this.对象号 = 对象号;
            this.属性号 = 属性号;
        }

    }

}
