// 替代渲染器：SharpDX 4.0.1 核心程序集中 BaseLib 用到的类型，仅在非 Windows 系统上编译。
// Stand-in for the DirectX renderer (SharpDX core types), compiled only where Windows is not: it draws no pixels.
using System;

namespace SharpDX
{
    public abstract class DisposeBase : IDisposable
    {
        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            if (!IsDisposed)
            {
                Dispose(true);
                IsDisposed = true;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public class ComObject : DisposeBase
    {
        /// <summary>
        /// 替代实现中同一设备的各接口由各自的对象代表
        /// </summary>
        public T QueryInterface<T>() where T : ComObject
        {
            // Returns this when it already is a T, otherwise a fresh T; unlike SharpDX it never
            // throws for an unsupported interface.
            return this as T ?? (T)Activator.CreateInstance(typeof(T), true);
        }
    }

    public struct Size2
    {
        public int Width;
        public int Height;

        public Size2(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }

    public struct Size2F
    {
        public float Width;
        public float Height;

        public Size2F(float width, float height)
        {
            Width = width;
            Height = height;
        }
    }
}

namespace SharpDX.Mathematics.Interop
{
    public struct RawColor4
    {
        public float R;
        public float G;
        public float B;
        public float A;

        public RawColor4(float r, float g, float b, float a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }
    }

    public struct RawRectangleF
    {
        public float Left;
        public float Top;
        public float Right;
        public float Bottom;

        public RawRectangleF(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }

    public struct RawVector2
    {
        public float X;
        public float Y;

        public RawVector2(float x, float y)
        {
            X = x;
            Y = y;
        }
    }
}
