/*
 * Tests the shared ResourceCache.Manager and the key builders in UIControllerTools. Keys are
 * dotted strings, and entries can be removed by exact key or by prefix. The flag on Resource shows
 * when the cache disposes what it holds.
 */
using System;
using Xunit;

namespace BaseLib.Tests
{
    public class ResourceCacheTests
    {
        class Resource : IDisposable
        {
            /// <summary>
            /// Set by Dispose, so the tests can see whether the cache disposed an entry.
            /// </summary>
            public bool Disposed;

            public void Dispose()
            {
                Disposed = true;
            }
        }

        [Fact]
        public void ValuesAreStoredReplacedAndRemoved()
        {
            Resource first = new Resource();
            ResourceCache.Manager.SetValue("Test.Brush.Red", first);
            Assert.Same(first, ResourceCache.Manager.GetValue<Resource>("Test.Brush.Red"));

            Resource second = new Resource();
            // Storing under a key that already has a value disposes the old value before replacing
            // it.
            ResourceCache.Manager.SetValue("Test.Brush.Red", second);
            Assert.True(first.Disposed);
            Assert.Same(second, ResourceCache.Manager.GetValue<Resource>("Test.Brush.Red"));

            ResourceCache.Manager.SetValue("Test.Brush.Blue", new Resource());
            ResourceCache.Manager.SetValue("Test.Pen.Red", new Resource());
            // Remove matches by prefix: both "Test.Brush" keys go, and "Test.Pen.Red" stays.
            ResourceCache.Manager.Remove("Test.Brush");
            Assert.Null(ResourceCache.Manager.GetValue<Resource>("Test.Brush.Red"));
            Assert.Null(ResourceCache.Manager.GetValue<Resource>("Test.Brush.Blue"));
            Assert.NotNull(ResourceCache.Manager.GetValue<Resource>("Test.Pen.Red"));

            // RemoveOne takes one exact key. A key that is not present is passed over without an
            // exception.
            ResourceCache.Manager.RemoveOne("Test.Pen.Red");
            Assert.Null(ResourceCache.Manager.GetValue<Resource>("Test.Pen.Red"));
            ResourceCache.Manager.RemoveOne("Test.Missing");

            Resource kept = new Resource();
            ResourceCache.Manager.SetValue("Test.Font", kept);
            // Clear empties the cache but leaves its values undisposed.
            ResourceCache.Manager.Clear();
            Assert.Null(ResourceCache.Manager.GetValue<Resource>("Test.Font"));
            Assert.False(kept.Disposed);
        }

        [Fact]
        public void KeysSeparateEveryFontAttribute()
        {
            LuckyFont font = new LuckyFont();
            LuckyFont red = font.Clone();
            red.Color = System.Drawing.Color.Red;
            // A clone that differs only in color gets a different key, so color is part of the
            // font key. A null font gives an empty string.
            Assert.NotEqual(UIControllerTools.get_key(font), UIControllerTools.get_key(red));
            Assert.Equal("", UIControllerTools.get_key(null));
            // The dash flag and a requested bitmap size each change the key they are part of.
            Assert.NotEqual(UIControllerTools.get_pen_key(System.Drawing.Color.Red, true), UIControllerTools.get_pen_key(System.Drawing.Color.Red, false));
            Assert.NotEqual(UIControllerTools.get_bitmap_key("a.png"), UIControllerTools.get_bitmap_key("a.png", new System.Drawing.Size(200, 0)));
            // Marquee keys compare by value: a cloned font gives the same key, while one more
            // character in the text gives another.
            Assert.Equal(UIControllerTools.get_marquee_key("Title", "恭喜发财", font), UIControllerTools.get_marquee_key("Title", "恭喜发财", font.Clone()));
            Assert.NotEqual(UIControllerTools.get_marquee_key("Title", "恭喜发财", font), UIControllerTools.get_marquee_key("Title", "恭喜发财!", font));
        }
    }
}
