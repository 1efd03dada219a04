/*
 * Defines an abstract drawing back end. Its draw, measure and create methods are empty or return
 * defaults here, for subclasses to override. Init stores the UI and schema managers, and IsReady
 * reports whether both are set. GetResourceValue picks a branch from the requested type's simple
 * name and builds a key through UIControllerTools. It returns a hit from ResourceCache.Manager;
 * otherwise it calls the matching virtual Create method and stores the result under that key.
 * ResetMarquee removes one cached marquee entry.
 */
using Ploverinfo.CommonLib.App.Cryptography;
using System;
using System.Web;
using System.Drawing;
using System.Windows.Forms;
using SharpDX; 
using SharpDX.Mathematics;
using SharpDX.Mathematics.Interop;
using System.Runtime.Serialization.Formatters.Binary;
using SharpDX.DXGI;
using SharpDX.Direct3D11;
using SharpDX.Direct3D;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite; 
using SharpDX.WIC;
using Ploverinfo.CommonLib.Image;
using Bitmap = System.Drawing.Bitmap;
namespace BaseLib
{
    public abstract class BaseController
    {
		public nint Handler = IntPtr.Zero;
        private BaseUIManager uiManager;
        private BaseSchemaManager schemaManager;
        /// <summary>
        /// White with alpha 128 out of 255, so roughly half opaque.
        /// </summary>
        public static Color HalfTransparent = Color.FromArgb(128, Color.White);
        public BaseUIManager UIManager { get { return uiManager; } }
        public BaseSchemaManager SchemaManager { get { return schemaManager; } }

		/// <summary>
		/// 当前屏幕区域
		/// </summary>
		public Rectangle CurScreenBounds;

        public bool IsReady
        {
            get
            {
                // True only once both managers are non-null; Init sets both, so calling Init with
                // non-null managers makes the controller ready even though Init itself returns
                // false.
                return schemaManager != null && uiManager != null ? true : false;
            }
        }

        public virtual bool Init(Control control, BaseUIManager managerUI, BaseSchemaManager managerSchema)
        {
            uiManager = managerUI;
            schemaManager = managerSchema;
            // The base version only records the managers; the control argument is ignored and the
            // result is false.
            return false;
        }

        public virtual bool Reset(Control control,int width,int height)
        {
            return false;
        }

        public virtual void BeginDraw()
        {
        }        

        public virtual void EndDraw()
        {
        }

        public virtual void Draw(Rectangle rectCanvas)
        {
        }

        public virtual void DrawLine(Color color, Point pt1, Point pt2, bool isDrag)
        {

        }

        public virtual void DrawLines(Color color, Point[] pts, bool isDrag)
        {

        }

        public virtual void DrawRectangle(Color color, RectangleF rect, bool isDrag)
        {

        }

        public virtual void DrawText(string text, LuckyFont lf, float x, float y)
        {

        }

        public virtual void DrawText(string text, LuckyFont lf, RectangleF rect)
        {

        }

        public virtual void DrawImage(string filepath, RectangleF rect)
        {

        }

        public virtual void DrawImageByKey(string key, RectangleF rect,string filepath)
        {

        }

        public virtual void DrawImage(string filepath, RectangleF rectSource, RectangleF rectDestination)
        {

        }        

        public virtual void FillRectangle(Color color, RectangleF rect)
        {

        }

        public virtual void DrawLuckyItemTitle()
        {

        }

		/// <summary>
		/// In the base class every Create method returns null, so GetResourceValue yields real
		/// resources only when a subclass overrides them; the Bitmap branch then returns
		/// default(T), and the Brush, Pen and Font branches cache and return null.
		/// </summary>
		public virtual IDisposable CreateBitmap(string filename, object param1 = null)
		{
			return null;
		}

		public virtual IDisposable CreateBrush(Color color, object param1 = null)
		{
			return null;
		}

		public virtual IDisposable CreatePen(Color color, object param1 = null)
		{
			return null;
		}

		public virtual IDisposable CreateFont(LuckyFont lf, object param1 = null)
		{
			return null;
		}

		public virtual T GetResourceValue<T>(object param1, object param2=null, int target_type=0)
		{
			// The branch is chosen by the type's simple Name, not its namespace; any name other
			// than the four cases leaves res null, and that null is cast to T.
			var tname = typeof(T).Name;			
			string key = "";
			IDisposable res = null;
			switch (tname)
			{
				case "Bitmap":
					var filepath = param1.ToString();
					var forced = false;
					// Without a size, the key depends on the file path alone, so every unscaled
					// request for one file shares one cached bitmap.
					if (param2 == null)//不缩放
					{
						key = UIControllerTools.get_bitmap_key(filepath);
					}
					else //根据第二个参数强制缩放
					{
						forced = true;
                        // param2 must be a boxed Size here, or the unboxing cast throws.
                        var size = (Size)param2;
						key = UIControllerTools.get_bitmap_key(filepath, size);
					}
					var bmp = ResourceCache.Manager.GetValue<System.Drawing.Bitmap>(key);
					if (bmp == null)
					{
						var img = (Bitmap)CreateBitmap(filepath);
						if (img == null)
						{
							return default(T);
						}
						if (forced)
						{
                            var size = (Size)param2;
                            // A zero dimension is passed to Zoom as 0 with the other one given,
                            // e.g. Size(0, 32) calls Zoom(img, 0, 32); if neither dimension is
                            // positive, no branch runs and bmp stays null, which is then stored
                            // and returned.
                            if (size.Width == 0 && size.Height > 0)
                            {
                                bmp = new Bitmap(ImageHelper.Zoom(img, 0, size.Height));
                            }
							else if (size.Width > 0 && size.Height == 0)
							{
                                bmp = new Bitmap(ImageHelper.Zoom(img, size.Width, 0));
							}
							else if (size.Width > 0 && size.Height > 0)
							{
                                bmp = new Bitmap(ImageHelper.Zoom(img, size.Width, size.Height));
							}
							
						}
						else
						{
							// The cache receives a clone, so the image returned by CreateBitmap
							// can be disposed right after.
							bmp = (Bitmap)img.Clone();
						}
						img.Dispose();
						// Later calls with the same path and size return this instance from the
						// cache instead of loading the file again.
						ResourceCache.Manager.SetValue(key, bmp);
					}
					res = bmp;
					break;
				case "Brush":
					var color1 = (Color)param1;
					key = UIControllerTools.get_brush_key(color1);
					var brush = ResourceCache.Manager.GetValue<System.Drawing.Brush>(key);
					if (brush == null)
					{
						// The result is stored even when CreateBrush returns null.
						res = CreateBrush(color1);
						ResourceCache.Manager.SetValue(key, res);
					}
					else
					{
						res = brush;
					}
					break;
				case "Pen":
					var color2 = (Color)param1;
                    // For Pen, param2 must be a boxed bool; it only changes the cache key and is
                    // not passed to CreatePen.
                    var flag = (bool)param2;
                    key = UIControllerTools.get_pen_key(color2, flag);
					var pen = ResourceCache.Manager.GetValue<System.Drawing.Pen>(key);
					if (pen == null)
					{
						res = CreatePen(color2);
						ResourceCache.Manager.SetValue(key, res);
					}
					else
					{
						res = pen;
					}
					break;
				case "Font":
					var lf = (LuckyFont)param1;
					// A null font gives the empty key.
					key = UIControllerTools.get_key(lf);
					var font = ResourceCache.Manager.GetValue<System.Drawing.Font>(key);
					if (font == null)
					{
						res = CreateFont(lf);
						ResourceCache.Manager.SetValue(key, res);
					}
					else
					{
						res = font;
					}
					break;
			}
			return (T)res;
		}

		public virtual System.Drawing.Bitmap LoadImageFromFile(string filepath)
		{
			// Returns a new Bitmap copied from the loaded image and disposes the loaded one, so
			// the caller owns only the copy.
			var img = ImageHelper.LoadFromFile(filepath);
			var bitmap = new Bitmap(img);
			img.Dispose();
			return bitmap;
		}

        public virtual Size MeasureString(LuckyFont lf, string text)
        {
            return new Size();
        }

        public virtual Size GetBitmapSize(string filepath,Size btnSize)
        {
            return new Size();
        }

        public virtual Size GetBitmapSize(string filepath)
        {            
            return new Size();
        }

        /// <summary>
        /// 滑动文字
        /// </summary>
        public virtual void Marquee(string usage,Rectangle rectArea, string text, int step, ref float offset,LuckyFont lf)
        { 
        }

		/// <summary>
		/// 重置滑动计数
		/// </summary>
		public virtual void ResetMarquee(string usage, string text, LuckyFont lf)
		{
			// The key must match one built by get_marquee_key from the same usage, text and font,
			// or nothing is removed.
			ResourceCache.Manager.RemoveOne(UIControllerTools.get_marquee_key(usage, text, lf));
		}
    }     
}
