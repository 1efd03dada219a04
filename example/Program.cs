/*
 * Runs a one-window demo of BaseLib. On load, the form reads a title (caption, font, layout) from
 * title.xml beside the executable and fills in a default font and rectangle where they are
 * missing. It then binds a BaseGlobal to itself and starts the schema task. WndProc answers each
 * WinAPI.USER + 1 message by having the UI manager draw the current TitleSchema, which paints the
 * background and the title text. Resizing resets the canvas, double-clicking opens the layout
 * dialog, and closing stops the task and writes the title back to the same file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using BaseLib;

namespace BaseLibExample
{
    /// <summary>
    /// 示例方案：填充背景，在标题的布局中用标题的字体绘制标题文字
    /// </summary>
    class TitleSchema : BaseSchema
    {
        public override void Draw(float width, float height)
        {
            Controller.FillRectangle(Color.DarkRed, new RectangleF(0, 0, width, height));
            if (Title.Layout.IsShow)
            {
                Controller.DrawText(Title.Caption, Title.Font, Title.Layout.RectOwn);
            }
        }
    }

    /// <summary>
    /// 主窗口：收到任务循环发来的 WinAPI.USER + 1 消息时绘制一帧，双击打开布局设置对话框
    /// </summary>
    class MainForm : Form
    {
        readonly string xmlFile = Path.Combine(Application.StartupPath, "title.xml");
        readonly BaseGlobal global = new BaseGlobal();
        LuckyTitle title;

        public MainForm()
        {
            Text = "BaseLib 示例";
            ClientSize = new Size(800, 450);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!global.IsReg("1001"))
            {
                Text += " (试用版)";
            }

            XmlDocument doc = new XmlDocument();
            if (File.Exists(xmlFile))
            {
                doc.Load(xmlFile);
            }
            else
            {
                // Without a saved file an empty Example root is used, so LoadFromXml still has a
                // document element to search under.
                doc.LoadXml("<Example />");
            }
            title = LuckyTitle.LoadFromXml(doc.DocumentElement, "Title");
            if (title.Font == null)
            {
                title.Font = new LuckyFont() { Size = 48, Color = Color.Gold };
            }
            // With the 800-wide client area set in the constructor, the default band is x 0, y 40,
            // 800 wide and 120 high.
            if (title.Layout.RectAuto.IsEmpty)
            {
                title.Layout.RectAuto = new Rectangle(0, 40, ClientSize.Width, 120);
            }

            global.CreateInstance(this);
            global.managerSchema.CurrentSchema = new TitleSchema() { sm = global.managerSchema, Title = title };
            global.managerUI.ResetCanvas(ClientRectangle, this);
            global.managerSchema.LaunchTask(this);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // A resize can arrive before OnLoad has called CreateInstance, while managerUI is
            // still null.
            if (global.managerUI != null)
            {
                global.managerUI.ResetCanvas(ClientRectangle, this);
            }
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            using (LayoutForm form = new LayoutForm(title.Layout))
            {
                form.ShowDialog(this);
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            global.managerSchema.stop();
            XmlDocument doc = new XmlDocument();
            // Only the Title element is written, so anything else held in an existing file is lost
            // on close.
            doc.AppendChild(doc.CreateElement("Example"));
            doc.DocumentElement.AppendChild(title.SaveToXml(doc, "Title"));
            doc.Save(xmlFile);
            base.OnFormClosing(e);
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WinAPI.USER + 1)
            {
                global.managerUI.Draw();
                return;
            }
            base.WndProc(ref m);
        }
    }

    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
