/*
 * Drives two dialogs the way a user would. LayoutForm is filled from a LuckyLayout, its text boxes
 * are typed into by control name and its OK button is clicked; the tests then read the layout back
 * to see which values were applied. Rejected input raises a message box, which ApplyRejected
 * closes from a timer so the click can return. WaitForm runs the task given to Begin when it is
 * shown and keeps what the task returns.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace BaseLib.Tests
{
    public class FormsTests
    {
        /// <summary>
        /// Searches the whole control tree for the name and takes the first match. A missing
        /// control throws on the index.
        /// </summary>
        static void Type(Form form, string name, string text)
        {
            form.Controls.Find(name, true)[0].Text = text;
        }

        /// <summary>
        /// PerformClick raises the button's Click event as a user click would, so the form's own
        /// apply code runs.
        /// </summary>
        static void Apply(Form form)
        {
            ((Button)form.Controls.Find("btnOK", true)[0]).PerformClick();
        }

        /// <summary>
        /// The form is shown modeless, and DoEvents lets the load handling finish, so the boxes
        /// hold the layout's values before the test reads or types into them.
        /// </summary>
        static LayoutForm OpenLayoutForm(LuckyLayout layout)
        {
            LayoutForm form = new LayoutForm(layout);
            form.Show();
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void LayoutFormAppliesTheTypedValues()
        {
            LuckyLayout layout = new LuckyLayout() { RectAuto = new Rectangle(7, 8, 100, 50), XOffset = 1, SpaceTop = 3, IsShow = true };
            using (LayoutForm form = OpenLayoutForm(layout))
            {
                // The offset box starts from the layout's XOffset.
                Assert.Equal("1", form.Controls.Find("tbxOffsetX", true)[0].Text);
                Type(form, "tbxWidth", "320");
                Type(form, "tbxHeight", "60");
                Type(form, "tbxOffsetX", "-15");
                Type(form, "tbxOffsetY", "25");
                Type(form, "tbxSpaceUp", "0");
                Type(form, "tbxSpaceDown", "4");
                Type(form, "tbxSpaceLeft", "5");
                Type(form, "tbxSpaceRight", "6");
                ((CheckBox)form.Controls.Find("cbxIsShow", true)[0]).Checked = false;
                Apply(form);
            }
            // Width and height are taken from the boxes while the location (7,8) is kept. A
            // negative offset and a zero space are both accepted.
            Assert.Equal(new Rectangle(7, 8, 320, 60), layout.RectAuto);
            Assert.Equal(new[] { -15, 25, 0, 4, 5, 6 }, new[] { layout.XOffset, layout.YOffset, layout.SpaceTop, layout.SpaceBottom, layout.SpaceLeft, layout.SpaceRight });
            Assert.False(layout.IsShow);
        }

        /// <summary>
        /// Applies with a message box expected and closes the box from a timer; returns the box's type
        /// name. Under Xvfb no form is active, so the box is found among the open forms.
        /// </summary>
        static string ApplyRejected(Form form)
        {
            string shown = null;
            // A Windows Forms timer ticks on the UI thread, which keeps pumping messages while the
            // modal message box is open. That lets the tick find and close the box so Apply can
            // return. If no other form appears, Apply returns on its own and null comes back.
            Timer timer = new Timer() { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms)
                {
                    if (box != form)
                    {
                        timer.Stop();
                        shown = box.GetType().FullName;
                        box.Close();
                        return;
                    }
                }
            };
            timer.Start();
            Apply(form);
            timer.Dispose();
            return shown;
        }

        [Fact]
        public void LayoutFormStopsAtTheFirstBadBox()
        {
            LuckyLayout layout = new LuckyLayout() { RectAuto = new Rectangle(0, 0, 100, 50), IsShow = true };
            using (LayoutForm form = OpenLayoutForm(layout))
            {
                Type(form, "tbxWidth", "200");
                // Boxes are applied in order, and the first one that fails stops the rest. The
                // width, which comes before the bad Y offset, is kept, while the top space and the
                // checkbox after it are not.
                Type(form, "tbxOffsetY", "abc");
                Type(form, "tbxSpaceUp", "9");
                ((CheckBox)form.Controls.Find("cbxIsShow", true)[0]).Checked = false;
                Assert.Contains("MessageBox", ApplyRejected(form));
                Assert.Equal(200, layout.RectAuto.Width);
                Assert.Equal(0, layout.SpaceTop);
                Assert.True(layout.IsShow);

                Type(form, "tbxOffsetY", "0");
                // With the Y offset corrected, the top space now goes through. A negative left
                // space is refused, although a negative offset is accepted.
                Type(form, "tbxSpaceLeft", "-1");
                Assert.Contains("MessageBox", ApplyRejected(form));
                Assert.Equal(9, layout.SpaceTop);
                Assert.Equal(0, layout.SpaceLeft);
            }
        }

        [Fact]
        public void WaitFormShowsProgressUntilTheTaskIsOver()
        {
            using (WaitForm form = new WaitForm() { InputParam1 = 20 })
            {
                int calls = 0;
                // ShowDialog runs the task given to Begin. The task sets IsOver so the dialog can
                // end, and its return value, 20 * 2 = 40, becomes OutputParam.
                form.Begin(f =>
                {
                    calls++;
                    f.progress.Max = 100;
                    f.progress.Cur = 100;
                    f.progress.IsOver = true;
                    return (int)f.InputParam1 * 2;
                });
                form.ShowDialog();
                Assert.Equal(40, form.OutputParam);
                Assert.Equal(1, calls);

                // a second Begin runs the task again on the same form
                form.Begin(f =>
                {
                    f.progress.IsOver = true;
                    return "again";
                });
                form.ShowDialog();
                Assert.Equal("again", form.OutputParam);
                // The count staying at 1 shows that the second Begin replaced the first task
                // rather than running it again.
                Assert.Equal(1, calls);
            }
        }
    }
}
