/*
 * Makes QR code bitmaps with ZXing, can draw a logo in their centre, crops them to the symbol, and
 * reads text back from an image. The 生成二维码 overloads fill QrCodeEncodingOptions (UTF-8, margin 0)
 * and hand off to EncodeBarQrCode. EncodeBarQrCode writes the code and, when a logo is given,
 * calls 嵌套图片 to draw it inside a white rounded box made by CreateRoundedRectanglePath. The
 * fixed-level helpers pass their result through 去除边, which trims the white edge. DecodeBarQrCode
 * reverses the process.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZXing;
using ZXing.Common;
using ZXing.Rendering;
using ZXing.QrCode;
using ZXing.QrCode.Internal;



public static class BarQrCodeHelper
{
    public static Bitmap 生成二维码(int Width, int Height, string code, Image logo)
    {
        // Only an empty string is stopped here; any exception for other input is swallowed in
        // EncodeBarQrCode, which then returns null.
        if (code == "") return null;
        ZXing.QrCode.QrCodeEncodingOptions options = new ZXing.QrCode.QrCodeEncodingOptions();
        options.CharacterSet = "UTF-8";
        options.ErrorCorrection = ZXing.QrCode.Internal.ErrorCorrectionLevel.M; //容错率级别
        options.Width = Width;
        options.Height = Height;
        options.Margin = 0;
        // Both logo coordinates come from Width, so Height does not move the logo.
        return EncodeBarQrCode(code, options, new BarQrCodeHelper.QrCodeOptions() { IsLogo=true , Logo=logo });

    }

    /// <summary>
    /// The three helpers differ only in error correction level, and each returns a square cropped
    /// bitmap.
    /// </summary>
    public static Bitmap 生成高纠错二维码(int Width, string  code)
    {
       return 去除边(生成二维码(Width, code, ZXing.QrCode.Internal.ErrorCorrectionLevel.H));
    }
    public static Bitmap 生成低纠错二维码(int Width, string code)
    {
        return 去除边(生成二维码(Width, code, ZXing.QrCode.Internal.ErrorCorrectionLevel.L));
    }
    public static Bitmap 生成中纠错二维码(int Width, string code)
    {
        return 去除边(生成二维码(Width, code, ZXing.QrCode.Internal.ErrorCorrectionLevel.M));
    }


    /// <summary>
    /// Walks the main diagonal from (0,0) to the first black pixel, which is the symbol's top-left
    /// corner, and then walks row testx leftward from the right edge to the last black pixel. If
    /// the symbol spans pixels 5 to 193 of a 200-wide image, testx stops at 5, endx at 193, and the
    /// crop is 189 square. If the diagonal has no black pixel, testx passes the edge and GetPixel
    /// throws.
    /// </summary>
    static Bitmap 去除边(Bitmap bitmap)
    {
        // A code the writer could not make stays null, as EncodeBarQrCode gives it.
        if (bitmap == null) return null;
        int testx = 0;
        while (true)
        {
            if (bitmap.GetPixel(testx, testx).ToArgb() == Color.Black.ToArgb()) break;
            testx++;
        }
        int endx = bitmap.Width - 1;
        while (true)
        {
            if (bitmap.GetPixel(endx, testx).ToArgb() == Color.Black.ToArgb()) break;
            endx--;
        }
        // FromLTRB uses testx for both the top and left edges and endx for both the right and
        // bottom edges, so the result is always square. Its right and bottom edges are exclusive,
        // so endx + 1 keeps the last black column and row. The full-size bitmap is released.
        using (bitmap)
        {
            return bitmap.Clone(Rectangle.FromLTRB(testx, testx, endx + 1, endx + 1), bitmap.PixelFormat);
        }
    }

    /// <summary>
    /// Height is set equal to Width because 去除边 makes a square crop from one corner pair.
    /// </summary>
    public static Bitmap 生成二维码(int Width, string code, ZXing.QrCode.Internal.ErrorCorrectionLevel 纠错级别)
    {
        ZXing.QrCode.QrCodeEncodingOptions options = new ZXing.QrCode.QrCodeEncodingOptions();
        options.CharacterSet = "UTF-8";
        options.ErrorCorrection = 纠错级别; //容错率级别
        options.Width = Width;
        options.Height = Width;
        options.Margin = 0;
        return EncodeBarQrCode(code, options, new BarQrCodeHelper.QrCodeOptions());
    }

    public static Bitmap 嵌入图片(Bitmap 底图, Bitmap 图片, int 边距x, int 边距y)
    {
        // Passing the image's own width keeps its height, and padding 0 skips the box.
        return 嵌套图片(底图, 图片, 图片.Width, 边距x, 边距y, 0, 0);
    }
    /// <summary>
    /// 图片和底图看，需要一定的比例，否则无法识别
    /// </summary>
    /// <param name="底图">底图</param>
    /// <param name="图片">嵌入的图片</param>
    /// <param name="宽度">嵌入图片的宽度</param>
    /// <param name="边距x">嵌入位置的横坐标</param>
    /// <param name="边距y">嵌入位置的纵坐标</param>
    /// <param name="边框距">上下左右边框空隙</param>
    /// <param name="圆角弧度">圆角弧度</param>
    /// <returns></returns>
    public static Bitmap 嵌套图片(Bitmap 底图, Bitmap 图片, int 宽度, int 边距x, int 边距y,int 边框距,int 圆角弧度)
    {
        if (图片 == null) return null;
        //拼接
        System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(底图);
        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
        graphics.CompositingQuality = CompositingQuality.HighQuality;
        graphics.SmoothingMode = SmoothingMode.AntiAlias;

        // The height is scaled to keep the aspect ratio: a 100x50 logo at width 30 gets height 15.
        Rectangle rect = new Rectangle(边距x, 边距y, 宽度, (int)(图片.Height * ((float)宽度 / 图片.Width)));
        // The box is drawn on the full rect first, and the image is then drawn inset within it.
        if (边框距 > 0)
        {
            GraphicsPath myRoundedRect = CreateRoundedRectanglePath(rect, 圆角弧度);
            graphics.FillPath(new System.Drawing.SolidBrush(Color.White), myRoundedRect); // 使用填充白色颜色
            graphics.DrawPath(new System.Drawing.Pen(Color.Gray), myRoundedRect); // 使用灰色画笔
            rect.Offset(边框距, 边框距);
            // With padding 1 the image only shifts. With larger padding it also shrinks by twice
            // the padding, so a 30-pixel box with padding 2 holds a 26-pixel image at offset 2.
            if (边框距 != 1)
            {
                rect.Height -= 边框距  * 2;
                rect.Width -= 边框距  * 2;
            }
           
           

        }

         
        graphics.DrawImage(图片, rect);


        graphics.Dispose();
        return 底图;

    }

    /// <summary>
    /// Logo settings read by EncodeBarQrCode: a non-null Logo turns the overlay on, and LogoPadding
    /// and Radius shape the box.
    /// </summary>
    public class QrCodeOptions
    {
        public bool IsLogo = false;
        public Image Logo = null;
        public int Radius = 4;
        public int LogoPadding = 2;
        public Color 内边距背景颜色 = Color.White;

    }

    public static Bitmap EncodeBarQrCode(string code, EncodingOptions options, QrCodeOptions qrcodeoptions = null, BitmapRenderer renderer = null)
    {

        BarcodeWriter write = new BarcodeWriter();
        write.Format = BarcodeFormat.QR_CODE;
        write.Options = options;
        //如果指定了渲染器(这个最主要是用于控制条码的纯色背景变成透明的)
        if (renderer != null)
        {
            write.Renderer = renderer;
        }
        Bitmap Poster_Bmp = null;
        try
        {
            // The plain code is stored before the logo step, so a failure in that step still
            // returns the code without the logo.
            Poster_Bmp = write.Write(code);


            if (qrcodeoptions != null && qrcodeoptions.Logo!=null)
            {
                int rectangleXY = (int)(options.Width * 0.85) / 2;
                // The logo sits in a white rounded box, LogoPadding inside its edge, with corners of
                // radius Radius. Worked example: Width 200 gives a 30-pixel box at (85, 85).
                Poster_Bmp = 嵌套图片(Poster_Bmp, (Bitmap)qrcodeoptions.Logo, (int)(options.Width * 0.15), rectangleXY, rectangleXY, qrcodeoptions.LogoPadding, qrcodeoptions.Radius);


            }

        }
        catch (Exception) { }
        return Poster_Bmp;

    }

    public static string DecodeBarQrCode(Bitmap code)
    {
        BarcodeReader reader = new BarcodeReader();
        reader.AutoRotate = true;
        Result result = reader.Decode(code);
        // An unreadable image and an empty payload both give string.Empty.
        if (result == null) return string.Empty;
        return result.Text;
    }
    /// <summary>
    /// Joins four quarter arcs of diameter 2 × cornerRadius with straight edges, going clockwise
    /// from the top-left corner, whose arc starts at 180 degrees. A radius of 4 puts an 8x8 arc box
    /// in each corner.
    /// </summary>
    public static GraphicsPath CreateRoundedRectanglePath(Rectangle rect, int cornerRadius)
    {
        GraphicsPath roundedRect = new GraphicsPath();
        int diameter = cornerRadius * 2;

        // 左上角圆角
        roundedRect.AddArc(rect.X, rect.Y, diameter, diameter, 180, 90);
        // 上边线
        roundedRect.AddLine(rect.X + cornerRadius, rect.Y, rect.Right - cornerRadius, rect.Y);
        // 右上角圆角
        roundedRect.AddArc(rect.Right - diameter, rect.Y, diameter, diameter, 270, 90);
        // 右边线
        roundedRect.AddLine(rect.Right, rect.Y + cornerRadius, rect.Right, rect.Bottom - cornerRadius);
        // 右下角圆角
        roundedRect.AddArc(rect.Right - diameter, rect.Bottom - diameter, diameter, diameter, 0, 90);
        // 下边线
        roundedRect.AddLine(rect.Right - cornerRadius, rect.Bottom, rect.X + cornerRadius, rect.Bottom);
        // 左下角圆角
        roundedRect.AddArc(rect.X, rect.Bottom - diameter, diameter, diameter, 90, 90);
        //左边线
        roundedRect.AddLine(rect.X, rect.Bottom - cornerRadius, rect.X, rect.Y + cornerRadius);

        // 闭合路径
        roundedRect.CloseFigure();

        return roundedRect;
    }

}
