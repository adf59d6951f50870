// Stands in for the Syncfusion.Drawing structs that Syncfusion.Pdf uses (Color, PointF, SizeF, RectangleF):
// only what the app's receipt (Helpers/HelperFuction.cs) calls.
namespace Syncfusion.Drawing
{
    public struct Color
    {
        internal byte A, R, G, B;
        Color(byte a, byte r, byte g, byte b) { A = a; R = r; G = g; B = b; }
        public static Color Gray => new Color(255, 128, 128, 128);
        public static Color Transparent => new Color(0, 255, 255, 255);
    }

    public struct PointF
    {
        public PointF(float x, float y) { X = x; Y = y; }
        public float X { get; set; }
        public float Y { get; set; }
    }

    public struct SizeF
    {
        public SizeF(float width, float height) { Width = width; Height = height; }
        public float Width { get; set; }
        public float Height { get; set; }
    }

    public struct RectangleF
    {
        public RectangleF(PointF location, SizeF size) { X = location.X; Y = location.Y; Width = size.Width; Height = size.Height; }
        /// <summary>
        /// This stub makes the four-float constructor internal, so app code can only build a
        /// rectangle from a PointF and a SizeF. Syncfusion's constructor is public.
        /// </summary>
        internal RectangleF(float x, float y, float width, float height) { X = x; Y = y; Width = width; Height = height; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public float Bottom => Y + Height;
    }
}
