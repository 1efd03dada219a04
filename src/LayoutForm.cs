/*
 * Lets the user edit a LuckyLayout's offset, size, spacing and visibility in a small dialog. The
 * constructor stores the layout before the controls are built, and the Load handler copies its
 * values into the text boxes. The apply button parses each box through ControlTools.ToInt and
 * writes the results straight back into the same layout object, so changes take effect without
 * closing the dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace BaseLib
{
    public partial class LayoutForm : Form
    {
        public LayoutForm(LuckyLayout layout)
        {
            // The layout goes into the dummy wrapper before InitializeComponent, so it is already
            // there when the Load handler reads it.
            dummy = new DummyClass();
            dummy.entity = layout;
            this.InitializeComponent();
        }
        protected DummyClass dummy { get; set; }
        public LuckyLayout Layout
        {
            get
            {
                // The as cast yields null if the wrapped entity is not a LuckyLayout.
                return dummy.entity as LuckyLayout;
            }
        }
        private void btnOK_Click(object sender, EventArgs e)
        {
            // One variable is reused for every box. When a parse fails, ToInt leaves it unchanged
            // and the method returns at once.
            int value = 0;
            if (tbxWidth.ToInt(ref value))
            {
                // Each value is written as soon as its box parses. If a later box fails, the
                // earlier fields have already changed, while the remaining fields, including
                // IsShow, keep their old values.
                this.Layout.RectAuto.Width = value;
            }
            else
            {
                return;
            }
            if (tbxHeight.ToInt(ref value))
            {
                this.Layout.RectAuto.Height = value;
            }
            else
            {
                return;
            }
            if (tbxOffsetX.ToInt(ref value))
            {
                this.Layout.XOffset = value;
            }
            else
            {
                return;
            }
            if (tbxOffsetY.ToInt(ref value))
            {
                this.Layout.YOffset = value;
            }
            else
            {
                return;
            }
            // Offsets and size accept negative numbers, but the four spacing boxes pass
            // checkPositive. A value below 0 shows a message and stops the apply, while 0 is
            // accepted.
            if (tbxSpaceUp.ToInt(ref value, true))
            {
                this.Layout.SpaceTop = value;
            }
            else
            {
                return;
            }
            if (tbxSpaceDown.ToInt(ref value, true))
            {
                this.Layout.SpaceBottom = value;
            }
            else
            {
                return;
            }
            if (tbxSpaceLeft.ToInt(ref value, true))
            {
                this.Layout.SpaceLeft = value;
            }
            else
            {
                return;
            }
            if (tbxSpaceRight.ToInt(ref value, true))
            {
                this.Layout.SpaceRight = value;
            }
            else
            {
                return;
            }
            // Reached only when all eight boxes have parsed.
            this.Layout.IsShow = cbxIsShow.Checked;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Closing does not undo anything applied earlier, because the apply button edits the
            // layout object directly.
            this.Close();
        }

        private void PositionForm_Load(object sender, EventArgs e)
        {
            tbxOffsetX.Text = this.Layout.XOffset.ToString();
            tbxOffsetY.Text = this.Layout.YOffset.ToString();

            tbxWidth.Text = this.Layout.RectAuto.Width.ToString();
            tbxHeight.Text = this.Layout.RectAuto.Height.ToString();

            tbxSpaceUp.Text = this.Layout.SpaceTop.ToString();
            tbxSpaceDown.Text = this.Layout.SpaceBottom.ToString();
            tbxSpaceLeft.Text = this.Layout.SpaceLeft.ToString();
            tbxSpaceRight.Text = this.Layout.SpaceRight.ToString();

            this.cbxIsShow.Checked = this.Layout.IsShow;

            // Puts the cursor in the first offset box.
            tbxOffsetX.Select();
        }
        #region Designer generated code

        private System.ComponentModel.IContainer components = null;
        private TextBox tbxOffsetX;
        private TextBox tbxOffsetY;
        private Label label3;
        private GroupBox groupBox1;
        private Label label4;
        private GroupBox groupBox2;
        private TextBox tbxWidth;
        private TextBox tbxHeight;
        private Label label5;
        private Label label6;
        private Button btnClose;
        private Button btnOK;
        private GroupBox groupBox3;
        private TextBox tbxSpaceUp;
        private TextBox tbxSpaceDown;
        private Label label1;
        private Label label2;
        private TextBox tbxSpaceLeft;
        private TextBox tbxSpaceRight;
        private Label label8;
        private Label label7;
        private CheckBox cbxIsShow;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tbxOffsetX = new System.Windows.Forms.TextBox();
            this.tbxOffsetY = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tbxHeight = new System.Windows.Forms.TextBox();
            this.tbxWidth = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.tbxSpaceLeft = new System.Windows.Forms.TextBox();
            this.tbxSpaceUp = new System.Windows.Forms.TextBox();
            this.tbxSpaceRight = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tbxSpaceDown = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbxIsShow = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbxOffsetX
            // 
            this.tbxOffsetX.Location = new System.Drawing.Point(52, 19);
            this.tbxOffsetX.Name = "tbxOffsetX";
            this.tbxOffsetX.Size = new System.Drawing.Size(32, 21);
            this.tbxOffsetX.TabIndex = 1;
            // 
            // tbxOffsetY
            // 
            this.tbxOffsetY.Location = new System.Drawing.Point(128, 19);
            this.tbxOffsetY.Name = "tbxOffsetY";
            this.tbxOffsetY.Size = new System.Drawing.Size(32, 21);
            this.tbxOffsetY.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(15, 23);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 12);
            this.label3.TabIndex = 0;
            this.label3.Text = "横向: ";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tbxOffsetX);
            this.groupBox1.Controls.Add(this.tbxOffsetY);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(172, 53);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "位置偏移";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(93, 23);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 12);
            this.label4.TabIndex = 0;
            this.label4.Text = "纵向: ";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tbxHeight);
            this.groupBox2.Controls.Add(this.tbxWidth);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Location = new System.Drawing.Point(199, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(172, 53);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "大小";
            // 
            // tbxHeight
            // 
            this.tbxHeight.Location = new System.Drawing.Point(127, 19);
            this.tbxHeight.Name = "tbxHeight";
            this.tbxHeight.Size = new System.Drawing.Size(32, 21);
            this.tbxHeight.TabIndex = 4;
            // 
            // tbxWidth
            // 
            this.tbxWidth.Location = new System.Drawing.Point(51, 19);
            this.tbxWidth.Name = "tbxWidth";
            this.tbxWidth.Size = new System.Drawing.Size(32, 21);
            this.tbxWidth.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(89, 23);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(41, 12);
            this.label5.TabIndex = 0;
            this.label5.Text = "高度: ";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(15, 23);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(41, 12);
            this.label6.TabIndex = 0;
            this.label6.Text = "宽度: ";
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(297, 133);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 6;
            this.btnClose.Text = "关闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(216, 133);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "应用";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.tbxSpaceLeft);
            this.groupBox3.Controls.Add(this.tbxSpaceUp);
            this.groupBox3.Controls.Add(this.tbxSpaceRight);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.tbxSpaceDown);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Location = new System.Drawing.Point(12, 73);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(360, 53);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "间距";
            // 
            // tbxSpaceLeft
            // 
            this.tbxSpaceLeft.Location = new System.Drawing.Point(238, 19);
            this.tbxSpaceLeft.Name = "tbxSpaceLeft";
            this.tbxSpaceLeft.Size = new System.Drawing.Size(32, 21);
            this.tbxSpaceLeft.TabIndex = 1;
            // 
            // tbxSpaceUp
            // 
            this.tbxSpaceUp.Location = new System.Drawing.Point(52, 19);
            this.tbxSpaceUp.Name = "tbxSpaceUp";
            this.tbxSpaceUp.Size = new System.Drawing.Size(32, 21);
            this.tbxSpaceUp.TabIndex = 1;
            // 
            // tbxSpaceRight
            // 
            this.tbxSpaceRight.Location = new System.Drawing.Point(314, 19);
            this.tbxSpaceRight.Name = "tbxSpaceRight";
            this.tbxSpaceRight.Size = new System.Drawing.Size(32, 21);
            this.tbxSpaceRight.TabIndex = 2;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(276, 23);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(29, 12);
            this.label8.TabIndex = 0;
            this.label8.Text = "右: ";
            // 
            // tbxSpaceDown
            // 
            this.tbxSpaceDown.Location = new System.Drawing.Point(128, 19);
            this.tbxSpaceDown.Name = "tbxSpaceDown";
            this.tbxSpaceDown.Size = new System.Drawing.Size(32, 21);
            this.tbxSpaceDown.TabIndex = 2;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(198, 23);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(29, 12);
            this.label7.TabIndex = 0;
            this.label7.Text = "左: ";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(93, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "下: ";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 23);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "上: ";
            // 
            // cbxIsShow
            // 
            this.cbxIsShow.AutoSize = true;
            this.cbxIsShow.Location = new System.Drawing.Point(12, 137);
            this.cbxIsShow.Name = "cbxIsShow";
            this.cbxIsShow.Size = new System.Drawing.Size(72, 16);
            this.cbxIsShow.TabIndex = 7;
            this.cbxIsShow.Text = "是否显示";
            this.cbxIsShow.UseVisualStyleBackColor = true;
            // 
            // LayoutForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 163);
            this.Controls.Add(this.cbxIsShow);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "LayoutForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "布局设置对话框";
            this.Load += new System.EventHandler(this.PositionForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
