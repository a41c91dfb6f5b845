/*
 * Tests for BarQrCodeHelper. QR codes are generated at several error-correction levels, decoded
 * back, and checked for size, cropped margins and an embedded centre image. The helpers that paste
 * a picture, frame it and build a rounded path are checked pixel by pixel.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Xunit;
using ZXing.QrCode.Internal;

namespace BackEnd.Tests
{
    public class 二维码Tests
    {
        static Bitmap 纯色图(int 宽, int 高, Color 颜色)
        {
            var 图 = new Bitmap(宽, 高);
            using (var g = Graphics.FromImage(图)) g.Clear(颜色);
            return 图;
        }

        /// <summary>最左到最右的黑色像素所跨的列数。</summary>
        static int 黑区宽(Bitmap 图)
        {
            // 左 starts past the right edge and 右 before zero, so an image without black gives
            // minus the width.
            int 左 = 图.Width, 右 = -1;
            for (int x = 0; x < 图.Width; x++)
                for (int y = 0; y < 图.Height; y++)
                    if (图.GetPixel(x, y).ToArgb() == Color.Black.ToArgb())
                    {
                        左 = System.Math.Min(左, x);
                        // Columns are scanned left to right, so the last black hit is the
                        // rightmost column.
                        右 = x;
                    }
            return 右 - 左 + 1;
        }

        [Fact] // 工作 33
        public void 二维码_生成与识别()
        {
            var 码 = BarQrCodeHelper.生成二维码(200, 200, "收款 12.50 元", 纯色图(20, 20, Color.Red));
            Assert.Equal("收款 12.50 元", BarQrCodeHelper.DecodeBarQrCode(码));
            // The red 20×20 logo covers the centre pixel of the 200×200 code.
            Assert.Equal(Color.Red.ToArgb(), 码.GetPixel(100, 100).ToArgb());
            Assert.Equal("Q", BarQrCodeHelper.DecodeBarQrCode(BarQrCodeHelper.生成二维码(120, "Q", ErrorCorrectionLevel.Q)));
            foreach (var (裁边, 级别, 文字) in new[] { (BarQrCodeHelper.生成高纠错二维码(200, "高"), ErrorCorrectionLevel.H, "高"), (BarQrCodeHelper.生成中纠错二维码(200, "中"), ErrorCorrectionLevel.M, "中"), (BarQrCodeHelper.生成低纠错二维码(200, "低"), ErrorCorrectionLevel.L, "低") })
            {
                Assert.Equal(裁边.Width, 裁边.Height);
                Assert.True(裁边.Width < 200);
                // The cropped code is as wide as the black span of the uncropped code at the same
                // level, so cropping removes exactly the white margin, and its corner pixel is
                // black.
                Assert.Equal(黑区宽(BarQrCodeHelper.生成二维码(200, 文字, 级别)), 裁边.Width);
                Assert.Equal(Color.Black.ToArgb(), 裁边.GetPixel(0, 0).ToArgb());
                Assert.Equal(文字, BarQrCodeHelper.DecodeBarQrCode(裁边));
            }
            Assert.Equal("", BarQrCodeHelper.DecodeBarQrCode(纯色图(50, 50, Color.White)));
        }

        [Fact]
        public void 二维码_空内容_编码失败()
        {
            // Empty or null content fails to encode and yields null instead of an exception.
            Assert.Null(BarQrCodeHelper.生成二维码(200, 200, "", null));
            Assert.Null(BarQrCodeHelper.EncodeBarQrCode(null, new ZXing.QrCode.QrCodeEncodingOptions { Width = 100, Height = 100 }));
        }

        [Fact] // 工作 33
        public void 嵌入图片_位置_边框与圆角()
        {
            var 底图 = BarQrCodeHelper.嵌入图片(纯色图(50, 50, Color.White), 纯色图(10, 5, Color.Blue), 3, 4);
            // The blue 10×5 picture placed at (3,4) covers rows 4 to 8, so row 10 stays white.
            Assert.Equal(Color.Blue.ToArgb(), 底图.GetPixel(5, 5).ToArgb());
            Assert.Equal(Color.White.ToArgb(), 底图.GetPixel(5, 10).ToArgb());
            var 有框 = BarQrCodeHelper.嵌套图片(纯色图(60, 60, Color.Black), 纯色图(20, 20, Color.Blue), 20, 10, 10, 3, 4);
            // A white border lies between the blue inset and the black base, while pixels outside
            // the frame keep the base colour.
            Assert.Equal(Color.White.ToArgb(), 有框.GetPixel(11, 20).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), 有框.GetPixel(20, 20).ToArgb());
            Assert.Equal(Color.Black.ToArgb(), 有框.GetPixel(10, 10).ToArgb());
            Assert.Null(BarQrCodeHelper.嵌套图片(纯色图(10, 10, Color.White), null, 5, 0, 0, 0, 0));
            var 路径 = BarQrCodeHelper.CreateRoundedRectanglePath(new Rectangle(10, 10, 40, 20), 5);
            // Rounded corners stay inside the rectangle, so the path bounds equal it.
            Assert.Equal(new RectangleF(10, 10, 40, 20), 路径.GetBounds());
        }
    }
}
