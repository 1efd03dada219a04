/*
 * Tests BaseLib's display pieces on a plain Form: a BaseGlobal bound with CreateInstance, a schema
 * drawn through the UI manager, and a schema-manager subclass run by LaunchTask. RecordingSchema
 * and CountingManager play the part of a program's own subclasses and only record what they are
 * given. ErrorListener collects trace lines so that debug drawing can be checked for logged
 * output. Each test builds its own form and objects; Global.IsDebugMode and the trace listener
 * list are static, and the draw test restores them in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Ploverinfo.CommonLib.App;
using Xunit;

namespace BaseLib.Tests
{
    public class DisplayTests
    {
        /// <summary>
        /// A schema as a program hands it in: it records the sizes it is drawn at.
        /// </summary>
        class RecordingSchema : BaseSchema
        {
            public List<SizeF> Sizes = new List<SizeF>();

            public override void Draw(float width, float height)
            {
                Sizes.Add(new SizeF(width, height));
            }
        }

        /// <summary>
        /// A schema manager as a program subclasses it: do_task records the thread it runs on.
        /// </summary>
        class CountingManager : BaseSchemaManager
        {
            public List<int> Threads = new List<int>();

            public CountingManager(BaseUIManager uiManager) : base(uiManager)
            {
            }

            /// <summary>
            /// Runs on the task loop's thread while the test reads Threads from its own, so both
            /// sides take the same lock.
            /// </summary>
            public override void do_task()
            {
                lock (Threads)
                {
                    Threads.Add(Thread.CurrentThread.ManagedThreadId);
                }
            }

            public int Count
            {
                get { lock (Threads) { return Threads.Count; } }
            }
        }

        class ErrorListener : TraceListener
        {
            public List<string> Errors = new List<string>();

            public override void Write(string message)
            {
            }

            /// <summary>
            /// Every line written through WriteLine is kept, whatever its level, while Write output
            /// is dropped; an empty list means no line was traced.
            /// </summary>
            public override void WriteLine(string message)
            {
                Errors.Add(message);
            }
        }

        [Fact]
        public void CreateInstanceBindsTheControllerToTheForm()
        {
            using (Form form = new Form())
            {
                BaseGlobal global = new BaseGlobal();
                global.CreateInstance(form);

                D2DController controller = Assert.IsType<D2DController>(global.managerUI.Controller);
                // The controller must be bound to this form's window handle and to the global's
                // schema manager.
                Assert.Equal(form.Handle, (IntPtr)controller.Handler);
                Assert.Same(global.managerSchema, controller.SchemaManager);
                Assert.True(controller.IsReady);
                Assert.NotNull(controller.GetRenderTarget());

                global.managerUI.ResetCanvas(new Rectangle(0, 0, 1024, 768), form);
                // The canvas copy must match the rectangle given to ResetCanvas exactly, and a
                // Graphic must exist afterwards.
                Assert.Equal(new Rectangle(0, 0, 1024, 768), global.managerUI.GetCanvasCopy());
                Assert.NotNull(global.managerUI.Graphic);
                // Reset reports false for a zero width and true for 800 by 600.
                Assert.False(controller.Reset(form, 0, 768));
                Assert.True(controller.Reset(form, 800, 600));
            }
        }

        [Fact]
        public void DrawDrawsTheCurrentSchemaAtTheCanvasSize()
        {
            using (Form form = new Form())
            {
                BaseGlobal global = new BaseGlobal();
                global.CreateInstance(form);
                RecordingSchema schema = new RecordingSchema() { sm = global.managerSchema };
                global.managerSchema.CurrentSchema = schema;
                global.managerUI.ResetCanvas(new Rectangle(0, 0, 640, 480), form);

                global.managerUI.Draw();
                // Draw hands the schema the canvas size, so the 640 by 480 canvas yields exactly
                // one recorded SizeF(640, 480).
                Assert.Equal(new[] { new SizeF(640, 480) }, schema.Sizes);

                ErrorListener listener = new ErrorListener();
                Trace.Listeners.Add(listener);
                try
                {
                    // With debug mode on and debug text set, Draw takes its debug path; the schema
                    // must still be drawn (a second size) and no trace line written.
                    Global.IsDebugMode = true;
                    BaseGlobal.DebugInfo = "调试";
                    global.managerUI.Draw();
                }
                finally
                {
                    // Restored in finally so that a failing Draw cannot leave debug mode or the
                    // listener in place for other tests.
                    Global.IsDebugMode = false;
                    Trace.Listeners.Remove(listener);
                }
                Assert.Equal(2, schema.Sizes.Count);
                Assert.Empty(listener.Errors);
            }
        }

        [Fact]
        public void LaunchTaskRunsOneLoopUntilStop()
        {
            using (Form form = new Form())
            {
                BaseUIManager ui = new BaseUIManager();
                CountingManager manager = new CountingManager(ui);
                ui.Init(form, manager);

                manager.LaunchTask(form);
                // The second call is deliberate: the assertions below expect do_task on one thread
                // only, so it must not start another loop.
                manager.LaunchTask(form);
                // Waits up to 5 seconds for at least five calls, which shows the loop repeats
                // rather than running once.
                SpinWait.SpinUntil(() => manager.Count >= 5, 5000);
                Assert.True(manager.Count >= 5);
                int[] threads;
                lock (manager.Threads)
                {
                    threads = manager.Threads.Distinct().ToArray();
                }
                Assert.Single(threads);

                manager.stop();
                // A 100 ms pause lets a call already in progress finish; the count must then stay
                // fixed over the next 200 ms and EnableRunTask must read false.
                Thread.Sleep(100);
                int stopped = manager.Count;
                Thread.Sleep(200);
                Assert.Equal(stopped, manager.Count);
                Assert.False(manager.EnableRunTask);
            }
        }
    }
}
