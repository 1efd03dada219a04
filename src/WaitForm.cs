/*
 * Progress dialog that runs a callback on a MultiThreadManager worker and polls a shared
 * ProgressInfo. Begin sets a fresh ProgressInfo and the callback, registers execute_task, and
 * starts both the worker and the timer. The callback receives the form, reads InputParam1 and
 * InputParam2, and reports through progress; its return value is stored in OutputParam. On each
 * tick the timer copies progress into the bar and label, and it closes the form once IsOver is
 * set.
 */
using System;
using System.Windows.Forms;
using Ploverinfo.CommonLib.App;

namespace BaseLib
{
    public partial class WaitForm : Form
    {
        private MultiThreadManager mtmExecute = new MultiThreadManager();

        public WaitForm()
        {
            InitializeComponent();
        }

        public ProgressInfo progress { get; set; }

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (progress.IsOver)
            {
                Close();
                timer1.Stop();
            }
            progressBar.Maximum = progress.Max;
            // The value is set only when Cur does not exceed the new maximum, because ProgressBar
            // rejects a Value above Maximum.
            if (progressBar.Maximum >= progress.Cur)
            {
                progressBar.Value = progress.Cur;
            }
            lblText.Text = progress.Message;
        }

        public object InputParam1 { get; set; }
        public object InputParam2 { get; set; }
        public object OutputParam { get; set; }

        public CallbackFunction Function { get; set; }

        public delegate object CallbackFunction(WaitForm form);

        public void Begin(CallbackFunction function)
        {
            progress = new ProgressInfo();
            Function = function;
            // The worker is registered only on the first Begin; later calls reuse it and just
            // start it again.
            if (mtmExecute.GetThreadCount() == 0)
            {
                mtmExecute.UseSingleThread = true;
                mtmExecute.AddThread(new ExecuteCallbackFunction(execute_task), this, 1, null, this);
            }
            mtmExecute.Start();

            timer1.Start();
        }

        public bool execute_task(object param)
        {
            WaitForm form = param as WaitForm;
            this.OutputParam = form.Function.Invoke(form);
            return false;
        }
    }
}
