/*
 * Round-trip tests for the Lucky element XML serializers. Each element saves itself into a
 * throwaway document through RoundTrip, which writes the document out as text and parses it again,
 * and the matching static LoadFromXml reads it back from the new Root. Further tests feed a Root
 * with no children, or hand-written partial nodes, to check which defaults each loader falls back
 * to field by field. One test swaps the thread culture between saving and loading.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Xml;
using Xunit;

namespace BaseLib.Tests
{
    /// <summary>
    /// Each element is saved into a document, written out as text, parsed again and loaded back.
    /// </summary>
    public class XmlTests
    {
        /// <summary>
        /// Builds a Root element, appends whatever node save creates, then reparses doc.OuterXml
        /// and returns the new Root, so loaders only see what survived serialization as text. The
        /// save delegate must create its node from the document it is given, because
        /// XmlNode.AppendChild rejects nodes owned by another document. A null save yields an empty
        /// Root.
        /// </summary>
        static XmlNode RoundTrip(Func<XmlDocument, XmlNode> save)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Root");
            doc.AppendChild(root);
            if (save != null)
            {
                root.AppendChild(save(doc));
            }
            XmlDocument reloaded = new XmlDocument();
            // Reparsing is the point of the helper: loading from the in-memory nodes would skip
            // text formatting and parsing entirely.
            reloaded.LoadXml(doc.OuterXml);
            return reloaded.DocumentElement;
        }

        static LuckyLayout NewLayout()
        {
            // Every field differs from the loader defaults (a negative YOffset, and IsShow false
            // where a missing node gives true), so a field that fails to load shows up as a
            // mismatch.
            return new LuckyLayout() { RectAuto = new Rectangle(10, 20, 300, 40), XOffset = 5, YOffset = -3, SpaceTop = 1, SpaceBottom = 2, SpaceLeft = 3, SpaceRight = 4, IsShow = false };
        }

        static void AssertLayout(LuckyLayout expected, LuckyLayout actual)
        {
            Assert.Equal(expected.RectAuto, actual.RectAuto);
            // The six integer fields are compared as one array, so a failure prints all six values
            // side by side.
            Assert.Equal(new[] { expected.XOffset, expected.YOffset, expected.SpaceTop, expected.SpaceBottom, expected.SpaceLeft, expected.SpaceRight },
                new[] { actual.XOffset, actual.YOffset, actual.SpaceTop, actual.SpaceBottom, actual.SpaceLeft, actual.SpaceRight });
            Assert.Equal(expected.IsShow, actual.IsShow);
        }

        [Fact]
        public void LayoutAndFontLoadBackWhatTheySave()
        {
            LuckyLayout layout = NewLayout();
            // The name passed to SaveToXml and LoadFromXml must match: the loader looks for a
            // child named "Area" under the returned Root.
            AssertLayout(layout, LuckyLayout.LoadFromXml(RoundTrip(d => layout.SaveToXml(d, "Area")), "Area"));

            LuckyFont font = new LuckyFont() { Family = "黑体", Size = 36.5f, Style = FontStyle.Italic, Weight = FontStyle.Bold, Color = Color.FromArgb(255, 18, 52, 86), StrikeOut = FontStyle.Strikeout, Position = ShowPosition.RD };
            LuckyFont loaded = LuckyFont.LoadFromXml(RoundTrip(d => font.SaveToXml(d, "Font")), "Font");
            Assert.Equal(font.Family, loaded.Family);
            Assert.Equal(font.Size, loaded.Size);
            Assert.Equal(font.Style, loaded.Style);
            Assert.Equal(font.Weight, loaded.Weight);
            // Colors are compared by ToArgb because Color equality also compares name and
            // known-color state, which may differ for a color rebuilt from its ARGB value.
            Assert.Equal(font.Color.ToArgb(), loaded.Color.ToArgb());
            Assert.Equal(font.StrikeOut, loaded.StrikeOut);
            Assert.Equal(font.Position, loaded.Position);

            // saved where the decimal separator is a comma, loaded where it is a point
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Under de-DE, a culture-sensitive 36.5f would be written as "36,5", and en-US parsing
            // would read the comma as a group separator and give 365. The assertion therefore
            // requires save and load to use a culture-independent number format.
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                XmlNode saved = RoundTrip(d => font.SaveToXml(d, "Font"));
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                Assert.Equal(36.5f, LuckyFont.LoadFromXml(saved, "Font").Size);
            }
            finally
            {
                // Restores the original culture so later tests on this thread are not affected.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ElementsLoadBackWhatTheySave()
        {
            // Only Size is set on the font, so the title round trip checks that a partly filled
            // nested font survives.
            LuckyTitle title = new LuckyTitle() { Caption = "年会抽奖", IsScroll = true, Font = new LuckyFont() { Size = 20 }, Layout = NewLayout() };
            LuckyTitle titleBack = LuckyTitle.LoadFromXml(RoundTrip(d => title.SaveToXml(d, "Title")), "Title");
            Assert.Equal("年会抽奖", titleBack.Caption);
            Assert.True(titleBack.IsScroll);
            Assert.Equal(20, titleBack.Font.Size);
            AssertLayout(title.Layout, titleBack.Layout);

            LuckyButton button = new LuckyButton() { FolderName = "红色", Layout = NewLayout() };
            LuckyButton buttonBack = LuckyButton.LoadFromXml(RoundTrip(d => button.SaveToXml(d, "Button")), "Button");
            Assert.Equal("红色", buttonBack.FolderName);
            AssertLayout(button.Layout, buttonBack.Layout);

            LuckyIcons icons = new LuckyIcons() { FolderName = "图标", Layout = NewLayout() };
            LuckyIcons iconsBack = LuckyIcons.LoadFromXml(RoundTrip(d => icons.SaveToXml(d, "Icons")), "Icons");
            Assert.Equal("图标", iconsBack.FolderName);
            AssertLayout(icons.Layout, iconsBack.Layout);

            LuckyLogo logo = new LuckyLogo() { Layout = NewLayout(), Image = new LuckyImage() { Name = "logo.png", Width = 64, Height = 32 } };
            LuckyLogo logoBack = LuckyLogo.LoadFromXml(RoundTrip(d => logo.SaveToXml(d, "Logo")), "Logo");
            AssertLayout(logo.Layout, logoBack.Layout);
            // Object arrays are compared element by element, which checks the name and both boxed
            // dimensions in one assertion.
            Assert.Equal(new object[] { "logo.png", 64, 32 }, new object[] { logoBack.Image.Name, logoBack.Image.Width, logoBack.Image.Height });

            LuckyCustomImage custom = new LuckyCustomImage() { Layout = NewLayout(), Image = new LuckyImage() { Name = "bg.jpg", Width = 800, Height = 600 } };
            LuckyCustomImage customBack = LuckyCustomImage.LoadFromXml(RoundTrip(d => custom.SaveToXml(d, "Custom")), "Custom");
            AssertLayout(custom.Layout, customBack.Layout);
            Assert.Equal(new object[] { "bg.jpg", 800, 600 }, new object[] { customBack.Image.Name, customBack.Image.Width, customBack.Image.Height });

            // The same title instance is reused, so its caption is the value expected after the
            // nested round trip.
            LuckyItemDescription item = new LuckyItemDescription() { Image = new LuckyPrizeImage() { Layout = NewLayout() }, Title = title };
            LuckyItemDescription itemBack = LuckyItemDescription.LoadFromXml(RoundTrip(d => item.SaveToXml(d, "Item")), "Item");
            AssertLayout(item.Image.Layout, itemBack.Image.Layout);
            Assert.Equal("年会抽奖", itemBack.Title.Caption);

            LuckyTimeArea time = new LuckyTimeArea() { Font = new LuckyFont() { Family = "楷体" }, Layout = NewLayout() };
            LuckyTimeArea timeBack = LuckyTimeArea.LoadFromXml(RoundTrip(d => time.SaveToXml(d, "Time")), "Time");
            Assert.Equal("楷体", timeBack.Font.Family);
            AssertLayout(time.Layout, timeBack.Layout);

            LuckyMusic music = new LuckyMusic() { Name = "bgm.mp3" };
            Assert.Equal("bgm.mp3", LuckyMusic.LoadFromXml(RoundTrip(d => music.SaveToXml(d, "Music")), "Music").Name);
        }

        [Fact]
        public void MissingNodesGiveTheDefaults()
        {
            // A Root with no children, so every loader below takes its missing-node path.
            XmlNode empty = RoundTrip(null);

            // The one-argument overload reads the child named Layout, as the partial test below
            // relies on.
            LuckyLayout layout = LuckyLayout.LoadFromXml(empty);
            Assert.True(layout.IsShow);
            Assert.Equal(Rectangle.Empty, layout.RectAuto);

            LuckyFont font = LuckyFont.LoadFromXml(empty);
            Assert.Equal(new object[] { "黑体", 48f, Color.Yellow, ShowPosition.MM }, new object[] { font.Family, font.Size, font.Color, font.Position });

            LuckyTitle title = LuckyTitle.LoadFromXml(empty, "Title");
            Assert.Equal("此处输入内容", title.Caption);
            // A missing title still gets a caption, but its Font stays null rather than defaulted.
            Assert.Null(title.Font);

            Assert.Equal("系统默认", LuckyButton.LoadFromXml(empty, "Button").FolderName);
            Assert.Equal("系统默认", LuckyIcons.LoadFromXml(empty, "Icons").FolderName);
            Assert.Null(LuckyImage.LoadFromXml(empty, "Image"));
            Assert.Null(LuckyLogo.LoadFromXml(empty, "Logo").Image);
            Assert.Null(LuckyCustomImage.LoadFromXml(empty, "Custom").Image);
            // The third argument supplies the name used when the node is absent.
            Assert.Equal("default.mp3", LuckyMusic.LoadFromXml(empty, "Music", "default.mp3").Name);
            Assert.Equal(new Size(300, 300), LuckyPrizeImage.LoadFromXml(empty, "Prize").Layout.RectAuto.Size);
            LuckyItemDescription item = LuckyItemDescription.LoadFromXml(empty, "Item");
            Assert.Equal(new Size(300, 300), item.Image.Layout.RectAuto.Size);
            Assert.NotNull(item.Title);
            LuckyTimeArea time = LuckyTimeArea.LoadFromXml(empty, "Time");
            // The time-area font default size is 36, not the 48 a missing standalone font gets.
            Assert.Equal(new object[] { "黑体", 36f, Color.Yellow }, new object[] { time.Font.Family, time.Font.Size, time.Font.Color });
        }

        [Fact]
        public void PartialNodesFallBackFieldByField()
        {
            XmlDocument doc = new XmlDocument();
            // Each node is deliberately incomplete or malformed, so each field's fallback is
            // tested separately.
            doc.LoadXml("<Root><Layout XOffset=\"x\" /><Font><Size>0</Size><Style>Bold</Style></Font>"
                + "<Font2><Size>abc</Size></Font2><Button FolderName=\"\" /><Prize><Layout><RectAuto X=\"1\" Y=\"2\" Width=\"0\" Height=\"50\" /></Layout></Prize></Root>");
            XmlNode root = doc.DocumentElement;

            LuckyLayout layout = LuckyLayout.LoadFromXml(root);
            // An unparsable XOffset "x" gives 0.
            Assert.Equal(0, layout.XOffset);
            // IsShow is absent from a Layout node that is present, and the loader gives false
            // here, unlike the true it gives when the node is missing.
            Assert.False(layout.IsShow);
            LuckyFont font = LuckyFont.LoadFromXml(root);
            // A Font node that exists but has Size 0 takes a different fallback set from the
            // missing-node case: size 14, Regular despite the Bold element, and a different
            // family.
            Assert.Equal(14f, font.Size);
            Assert.Equal(FontStyle.Regular, font.Style);
            Assert.Equal("宋体", font.Family);
            // A non-numeric size "abc" gives 48, not the 14 that Size 0 produced above.
            Assert.Equal(48f, LuckyFont.LoadFromXml(root, "Font2").Size);
            // An empty FolderName attribute is treated like a missing one.
            Assert.Equal("系统默认", LuckyButton.LoadFromXml(root, "Button").FolderName);
            // Width 0 is replaced by the 300 default while X, Y and Height 50 are kept.
            Assert.Equal(new Rectangle(1, 2, 300, 50), LuckyPrizeImage.LoadFromXml(root, "Prize").Layout.RectAuto);
        }
    }
}
