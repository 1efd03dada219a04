/*
 * Manages a hardware Direct3D 11 device with a Direct2D device context that draws into a DXGI swap
 * chain bound to a window handle. init must run before any drawing; it builds every device
 * resource and can be called again to rebuild them. render stamps a start time, wraps draw in
 * BeginDraw and EndDraw, then presents. resize swaps in a back buffer of the new size.
 * generate_img renders offscreen to a WIC bitmap through a callback, independent of the window
 * device.
 */
using System;

using SharpDX;
using SharpDX.Mathematics;
using SharpDX.Mathematics.Interop;

using System.Drawing;

using SharpDX.DXGI;
using SharpDX.Direct3D11;
using SharpDX.Direct3D;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;

using SharpDX.WIC;
using Ploverinfo.CommonLib.Image;

namespace BaseLib
{
    public class SharpDX2D
    {
        protected int _width;
        protected int _height;

        private IntPtr _hwnd;

        protected SharpDX.DXGI.SwapChain _swapChain;
        protected SharpDX.Direct2D1.DeviceContext _deviceContext;

        protected SharpDX.DirectWrite.Factory _factoryDWrite;

        private Surface _backBuffer;
        private Bitmap1 _targetBitmap;

        //输出文字特效
        protected TextFormat _textEffectDebug;
        protected SolidColorBrush _textBrushDebug;

        public SharpDX.Direct2D1.DeviceContext Device { get { return _deviceContext; } }

        public SharpDX.DirectWrite.Factory DWFactory { get { return _factoryDWrite; } }

        /// <summary>
        /// Disposes earlier resources first, so a repeated init replaces the old device context,
        /// swap chain and targets.
        /// </summary>
        private void InitializeDeviceResources()
        {
            _deviceContext?.Dispose();
            _swapChain?.Dispose();
            _targetBitmap?.Dispose();
            _backBuffer?.Dispose();

            _factoryDWrite?.Dispose();

            // BgraSupport is needed for Direct2D to draw on the Direct3D device.
            SharpDX.Direct3D11.Device device3D = new SharpDX.Direct3D11.Device(DriverType.Hardware,
                DeviceCreationFlags.BgraSupport);
            // Direct2D's Device constructor takes the DXGI view of the Direct3D device.
            SharpDX.DXGI.Device dxgiDevice = device3D.QueryInterface<SharpDX.Direct3D11.Device>().QueryInterface<SharpDX.DXGI.Device>();
            SharpDX.Direct2D1.Device device2D = new SharpDX.Direct2D1.Device(dxgiDevice);
            _deviceContext = new SharpDX.Direct2D1.DeviceContext(device2D, DeviceContextOptions.None);

            _factoryDWrite = new SharpDX.DirectWrite.Factory();

            SwapChainDescription swapChainDescription = new SwapChainDescription();
            swapChainDescription.BufferCount = 1;                   //后台缓冲区数量
            swapChainDescription.Usage = Usage.RenderTargetOutput;  //用作输出渲染目标
            swapChainDescription.OutputHandle = _hwnd;
            swapChainDescription.IsWindowed = true;
            // The B8G8R8A8 format matches the BGRA support requested for the device.
            swapChainDescription.ModeDescription = new ModeDescription(_width, _height,
                new SharpDX.DXGI.Rational(60, 1), SharpDX.DXGI.Format.B8G8R8A8_UNorm);
            // Single-sampled buffers, since Direct2D cannot target a multisampled back buffer, with a
            // discard swap effect; the back buffer holds nothing after Present.
            swapChainDescription.SampleDescription = new SampleDescription(1, 0);   //不使用多采样
            swapChainDescription.SwapEffect = SwapEffect.Discard;                   //呈现后丢弃后台缓冲区内容
            // The DXGI factory is taken from the device's own adapter, so the swap chain belongs
            // to the same adapter as the device.
            _swapChain = new SwapChain(dxgiDevice.GetParent<SharpDX.DXGI.Adapter>().GetParent<SharpDX.DXGI.Factory>(), device3D, swapChainDescription);

            // Buffer 0 is the back buffer; wrapping it as a Bitmap1 and setting it as Target sends
            // device context drawing to the window.
            _backBuffer = Surface.FromSwapChain(_swapChain, 0); //使用交换链中的后台缓冲区初始化Target
            _targetBitmap = new Bitmap1(_deviceContext, _backBuffer);
            _deviceContext.Target = _targetBitmap;
        }

        int nums_color_r = 0;
        int nums_color_g = 0;
        int nums_color_b = 0;

        protected RawColor4 RandomColor()
        {
            // The color is computed from the counters before they step. Red steps by 5 each call;
            // past 255 it resets and green steps by 5, then blue, and all three reset after blue
            // passes 255. E.g. a red counter of 260 gives 5/255, then returns to 0.
            float r = (1.0f * nums_color_r % 255) / 255.0f;
            float g = (1.0f * nums_color_g % 255) / 255.0f;
            float b = (1.0f * nums_color_b % 255) / 255.0f;
            if (nums_color_r > 255)
            {
                nums_color_r = 0;
                nums_color_g += 5;
                if (nums_color_g > 255)
                {
                    nums_color_g = 0;
                    nums_color_b += 5;
                    if (nums_color_b > 255)
                    {
                        nums_color_r = 0;
                        nums_color_g = 0;
                        nums_color_b = 0;
                    }
                }
            }
            else
            {
                nums_color_r += 5;
            }
            return new RawColor4(r, g, b, 1.0f);
        }

        /// <summary>
        /// Always returns true; device failures surface as exceptions. The debug text format is
        /// made only once and kept across later inits; the debug brush is made again for each new
        /// device context.
        /// </summary>
        public bool init(IntPtr hwnd, int w, int h)
        {
            this._width = w;
            this._height = h;
            this._hwnd = hwnd;
            InitializeDeviceResources();
            if (_textEffectDebug == null)
            {
                // TextFormat belongs to the DirectWrite factory, not the device context, so only
                // the brush is rebuilt below.
                _textEffectDebug = new TextFormat(_factoryDWrite, "微软雅黑",  FontWeight.Normal, SharpDX.DirectWrite.FontStyle.Normal, 15);
            }
            _textBrushDebug?.Dispose();
            _textBrushDebug = new SolidColorBrush(_deviceContext, new RawColor4(1f, 1f, 1f, 0.5f));
            return true;
        }

        /// <summary>
        /// Only an exact Bold value maps to bold weight, so a combined Bold | Italic stays Normal.
        /// fs is also matched exactly, and Strikeout is mapped to Oblique.
        /// </summary>
        public SharpDX.DirectWrite.TextFormat create_text_format(string font_name,float size, System.Drawing.FontStyle weight = System.Drawing.FontStyle.Regular, System.Drawing.FontStyle fs = System.Drawing.FontStyle.Regular)
        {
            SharpDX.DirectWrite.FontWeight fw = FontWeight.Normal;
            if (weight == System.Drawing.FontStyle.Bold)
            {
                fw = FontWeight.Bold;
            }
            SharpDX.DirectWrite.FontStyle dwfs = SharpDX.DirectWrite.FontStyle.Normal;
            switch (fs)
            {
                case System.Drawing.FontStyle.Italic:
                    dwfs = SharpDX.DirectWrite.FontStyle.Italic;
                    break;
                case System.Drawing.FontStyle.Strikeout:
                    dwfs = SharpDX.DirectWrite.FontStyle.Oblique;
                    break;
            }
            return new TextFormat(_factoryDWrite, font_name, fw, dwfs, size);
        }

        public SharpDX.Direct2D1.SolidColorBrush create_brush(System.Drawing.Color color)
        {
            // The brush is tied to the current _deviceContext; after another init, brushes made
            // earlier belong to the replaced context.
            return new SharpDX.Direct2D1.SolidColorBrush(_deviceContext, color.ToRawColor4());
        }

        /// <summary>
        /// Must be paired with end_draw, which also presents the frame.
        /// </summary>
        public void begin_draw()
        {
            _deviceContext.BeginDraw();
        }

        public void end_draw()
        {
            _deviceContext.EndDraw();
            _swapChain.Present(1, SharpDX.DXGI.PresentFlags.None);
        }

        public void clear(System.Drawing.Color color)
        {
            _deviceContext.Clear(color.ToRawColor4());
        }

        public virtual void draw()
        {
            _deviceContext.Clear(Color.White.ToRawColor4());
            using (var brush = new SolidColorBrush(_deviceContext, RandomColor()))
            {
                var rect = new RawRectangleF(0, 0, _width, _height);
                _deviceContext.FillRectangle(rect, brush);
            }
        }

        public virtual void draw_debug()
        {
            // render does not call this itself; an overriding draw has to call it for the text to
            // appear.
            _deviceContext.DrawText(get_debug_text(), _textEffectDebug, new RawRectangleF(0, 0, this._width, this._height), _textBrushDebug);
        }

        public virtual string get_debug_text()
        {
            // Measures the time since render set dtEnter; zero is raised to 1 to avoid dividing by
            // zero, and e.g. 16 ms gives an integer fps of 62.
            int ticks = (int)(DateTime.Now - dtEnter).TotalMilliseconds;
            if (ticks == 0)
            {
                ticks = 1;
            }
            int fps = 1000/ticks;
            return string.Format("draw time:{0}ms fps:{1}", ticks, fps);
        }

        protected DateTime dtEnter;

        public void render()
        {
            // Stamped before drawing, so get_debug_text called inside draw reports time spent in
            // the current frame.
            dtEnter = DateTime.Now;
            _deviceContext.BeginDraw();
            draw();
            _deviceContext.EndDraw();            
            _swapChain.Present(1, SharpDX.DXGI.PresentFlags.None);//将WaitForVerticalBlank（垂直顿消）视为1
        }

        public void resize(int w,int h)
        {
            this._width = w;
            this._height = h;
            // DXGI will not resize buffers while references to them exist, so the target is
            // cleared and the buffer wrappers are disposed first.
            _deviceContext.Target = null;
            _backBuffer?.Dispose();
            _targetBitmap?.Dispose();
            // Buffer count, format and flags are kept from the current description; only the size
            // changes.
            _swapChain.ResizeBuffers(_swapChain.Description.BufferCount, w,
                h, _swapChain.Description.ModeDescription.Format,
                _swapChain.Description.Flags);
            _backBuffer = SharpDX.DXGI.Surface.FromSwapChain(_swapChain, 0);
            _targetBitmap = new SharpDX.Direct2D1.Bitmap1(_deviceContext, _backBuffer);
            _deviceContext.Target = _targetBitmap;
        }

        public delegate void callback_draw(WicRenderTarget rt, SharpDX.DirectWrite.Factory factory, object param1, object param2);
        /// <summary>
        /// The caller owns the returned WIC bitmap and must dispose it; the render target and both
        /// factories are always freed, and the bitmap too when the callback throws.
        /// </summary>
        public SharpDX.WIC.Bitmap generate_img(int width, int height, callback_draw callback_function, object param1, object param2)
        {
            // Uses its own factories, so it works without init; the render target and the
            // DirectWrite factory are disposed after the call, so the callback must not keep them.
            var factoryImage = new ImagingFactory2();
            SharpDX.Direct2D1.Factory d2dFactory = new SharpDX.Direct2D1.Factory();
            SharpDX.WIC.Bitmap img = new SharpDX.WIC.Bitmap(factoryImage, width,
                    height,
                    SharpDX.WIC.PixelFormat.Format32bppPBGRA,
                    BitmapCreateCacheOption.CacheOnDemand);
            WicRenderTarget rt
             = new WicRenderTarget(d2dFactory, img,
            new RenderTargetProperties());
            try
            {
                using (var factoryDW = new SharpDX.DirectWrite.Factory())
                {
                    rt.BeginDraw();
                    callback_function(rt, factoryDW, param1, param2);
                    rt.EndDraw();
                }
            }
            catch
            {
                img.Dispose();
                throw;
            }
            finally
            {
                rt?.Dispose();
                d2dFactory.Dispose();
                factoryImage.Dispose();
            }
            return img;
        }
    }
}
