// Stands in for Microsoft.VisualBasic.Compatibility.VB6.Support (the Visual Basic 6 compatibility
// library, which Mono does not have): only ImageToIPicture, which the add-on calls to hand its
// toolbar image to the host as an OLE picture.
namespace Microsoft.VisualBasic.Compatibility.VB6
{
    using System;
    using System.Drawing;

    public static class Support
    {
        /// <summary>Wraps an image as a bitmap-type stdole.IPictureDisp; null gives null.</summary>
        public static object ImageToIPicture(Image image)
        {
            return image == null ? null : new Picture(image);
        }

        /// <summary>An OLE picture over a managed image. Sizes are in HIMETRIC (0.01 mm), as OLE reports them.</summary>
        private class Picture : stdole.IPictureDisp
        {
            private const short PICTYPE_BITMAP = 1;
            private readonly Image image;
            private int handle;

            public Picture(Image image)
            {
                this.image = image;
            }

            public int Handle
            {
                get
                {
                    if (handle == 0)
                        handle = new Bitmap(image).GetHbitmap().ToInt32();
                    return handle;
                }
            }

            public int hPal { get; set; }

            public short Type { get { return PICTYPE_BITMAP; } }

            public int Width { get { return (int)Math.Round(image.Width * 2540.0 / image.HorizontalResolution); } }

            public int Height { get { return (int)Math.Round(image.Height * 2540.0 / image.VerticalResolution); } }

            public void Render(int hdc, int x, int y, int cx, int cy, int xSrc, int ySrc, int cxSrc, int cySrc, IntPtr prcWBounds)
            {
                // Source coordinates are HIMETRIC with y running up from the bottom of the picture.
                float sx = image.Width / (float)Width, sy = image.Height / (float)Height;
                var src = new RectangleF(xSrc * sx, image.Height - ySrc * sy, cxSrc * sx, -cySrc * sy);
                using (Graphics g = Graphics.FromHdc(new IntPtr(hdc)))
                    g.DrawImage(image, new RectangleF(x, y, cx, cy), src, GraphicsUnit.Pixel);
            }
        }
    }
}
