// 替代渲染器：SharpDX.DXGI 与 SharpDX.Direct3D11 中 BaseLib 用到的类型，仅在非 Windows 系统上编译。
// Stand-in for Windows' graphics device (DXGI, Direct3D 11): creating, presenting and resizing do nothing
// beyond keeping the description that later calls read back.
using System;

namespace SharpDX.Direct3D
{
    public enum DriverType
    {
        Hardware = 1,
    }
}

namespace SharpDX.Direct3D11
{
    [Flags]
    public enum DeviceCreationFlags
    {
        BgraSupport = 32,
    }

    public class Device : ComObject
    {
        public Device(SharpDX.Direct3D.DriverType driverType, DeviceCreationFlags flags)
        {
        }
    }
}

namespace SharpDX.DXGI
{
    public enum Format
    {
        B8G8R8A8_UNorm = 87,
    }

    [Flags]
    public enum Usage
    {
        RenderTargetOutput = 32,
    }

    public enum SwapEffect
    {
        Discard = 0,
    }

    [Flags]
    public enum SwapChainFlags
    {
        None = 0,
    }

    [Flags]
    public enum PresentFlags
    {
        None = 0,
    }

    public struct Rational
    {
        public int Numerator;
        public int Denominator;

        public Rational(int numerator, int denominator)
        {
            Numerator = numerator;
            Denominator = denominator;
        }
    }

    public struct ModeDescription
    {
        public int Width;
        public int Height;
        public Rational RefreshRate;
        public Format Format;

        public ModeDescription(int width, int height, Rational refreshRate, Format format)
        {
            Width = width;
            Height = height;
            RefreshRate = refreshRate;
            Format = format;
        }
    }

    public struct SampleDescription
    {
        public int Count;
        public int Quality;

        public SampleDescription(int count, int quality)
        {
            Count = count;
            Quality = quality;
        }
    }

    public struct SwapChainDescription
    {
        public ModeDescription ModeDescription;
        public SampleDescription SampleDescription;
        public Usage Usage;
        public int BufferCount;
        public IntPtr OutputHandle;
        public bool IsWindowed;
        public SwapEffect SwapEffect;
        public SwapChainFlags Flags;
    }

    public class DXGIObject : ComObject
    {
        /// <summary>
        /// Each call makes a new object of the requested type, unlike SharpDX, whose GetParent
        /// returns the object's actual parent.
        /// </summary>
        public T GetParent<T>() where T : ComObject
        {
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }

    public class Factory : DXGIObject
    {
    }

    public class Adapter : DXGIObject
    {
    }

    public class Device : DXGIObject
    {
    }

    public class SwapChain : DXGIObject
    {
        public SwapChain(Factory factory, ComObject device, SwapChainDescription description)
        {
            Description = description;
        }

        public SwapChainDescription Description { get; private set; }

        public void Present(int syncInterval, PresentFlags flags)
        {
        }

        public void ResizeBuffers(int bufferCount, int width, int height, Format newFormat, SwapChainFlags swapChainFlags)
        {
            SwapChainDescription description = Description;
            description.BufferCount = bufferCount;
            description.ModeDescription.Width = width;
            description.ModeDescription.Height = height;
            description.ModeDescription.Format = newFormat;
            description.Flags = swapChainFlags;
            Description = description;
        }
    }

    public class Surface : DXGIObject
    {
        /// <summary>
        /// The index is ignored and a new empty surface is returned, while DXGI returns the swap
        /// chain's buffer at that index.
        /// </summary>
        public static Surface FromSwapChain(SwapChain swapChain, int index)
        {
            return new Surface();
        }
    }
}
