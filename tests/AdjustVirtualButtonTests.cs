/*
 * Drives the virtual-button adjustment end to end. Three tests start Form1 through RunForm, act on
 * it from inside its message loop, then close it and read back layout, pointer position and
 * Module1 state. Closing the form leaves the adjustment running, so each of those tests calls
 * Module1.StopButtonAdjust afterwards. One test runs the built program under Mono through
 * Program.Run and checks its log. One checks Module1's answers while STUB_NO_PANEL is set.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Adjust_VirtualButton;
using Xunit;

namespace Tests
{
    public class AdjustVirtualButtonTests
    {
        /// <summary>
        /// Runs Form1 as Module1.Main does, on a thread of its own, and calls whileRunning on the
        /// form's thread a third of a second after it is shown, while the stand-in panel still
        /// holds point 1 (it holds each point for more than a second). Returns whether the form
        /// closed in time.
        /// </summary>
        private static bool RunForm(Action<Form1> whileRunning, int milliseconds)
        {
            // Written on the form's thread or in this thread's catch, then read after Join, so an
            // exception raised inside the form is rethrown on the test thread rather than lost.
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try
                {
                    var form = new Form1();
                    form.Shown += (sender, e) =>
                    {
                        // A Windows Forms timer raises Tick on the thread running the message
                        // loop, so whileRunning can touch the form's controls directly; stopping
                        // it first makes the callback run once.
                        var timer = new System.Windows.Forms.Timer { Interval = 300 };
                        timer.Tick += (s, a) =>
                        {
                            timer.Stop();
                            try
                            {
                                whileRunning(form);
                            }
                            catch (Exception exception)
                            {
                                // Closing the form ends Application.Run, so Join returns promptly
                                // instead of waiting out the timeout.
                                failure = exception;
                                form.Close();
                            }
                        };
                        timer.Start();
                    };
                    Application.Run(form);
                }
                catch (Exception exception)
                {
                    failure = exception;
                }
            });
            // As a background thread it cannot keep the test process alive if Join gives up on a
            // form that never closes; WinForms needs a single-threaded apartment, set before
            // Start.
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            var closed = thread.Join(milliseconds);
            if (failure != null)
            {
                throw new Exception("The form failed", failure);
            }
            return closed;
        }

        [Fact]
        public void StartTakesSixPointsAndSendsThePointerToPointOne()
        {
            uint pointCount = 0;
            Point expected = Point.Empty, pointer = Point.Empty;

            var closed = RunForm(form =>
            {
                pointCount = Module1.GetButtonAdjustType();
                var strip = form.Controls["pictureBoxLeft"];
                // The pointer is expected one pixel up and to the left of the left strip's
                // top-left corner.
                expected = new Point(strip.Left - 1, strip.Top - 1);
                pointer = Cursor.Position;
                form.Close();
            }, 10000);
            Module1.StopButtonAdjust();

            Assert.True(closed);
            Assert.Equal(6u, pointCount);
            Assert.Equal(expected, pointer);
        }

        [Fact]
        public void TheProgramWalksAllSixPointsThenStopsAndCloses()
        {
            string text;

            // The program runs in its own Mono process, so its log is checked rather than this
            // process's Module1.
            Assert.Equal(0, Program.Run("AdjustVirtualButton.exe not-a-culture", out text));
            for (var point = 1; point <= 6; point++)
            {
                Assert.Contains("hid_write command 0x01 argument " + point + " -> 3", text);
            }
            Assert.DoesNotContain("argument 7", text);
            Assert.Contains("hid_write command 0x02 argument 0 -> 3", text);
            Assert.Contains("hid_close", text);
        }

        [Fact]
        public void EscapeClosesTheFormWithoutStoppingTheAdjustment()
        {
            var closed = RunForm(form =>
            {
                // OnKeyDown is protected, so it is found on Control by reflection; Invoke
                // dispatches virtually, so Form1's override handles the Escape key as if it had
                // been pressed.
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(form, new object[] { new KeyEventArgs(Keys.Escape) });
            }, 10000);
            // Read before StopButtonAdjust resets it.
            var stillAdjusting = Module1.have_set_device;
            Module1.StopButtonAdjust();

            Assert.True(closed);
            Assert.Equal(1, stillAdjusting);
        }

        [Fact]
        public void ResizeLaysTheStripsOutAgain()
        {
            Rectangle left = Rectangle.Empty, right = Rectangle.Empty;
            Point escape = Point.Empty, pointer = Point.Empty;
            var clientHeight = 0;

            RunForm(form =>
            {
                // The form is restored to a normal window so the explicit 1920 by 1080 size
                // applies and the layout is redone for it.
                form.WindowState = FormWindowState.Normal;
                form.Size = new Size(1920, 1080);
                left = form.Controls["pictureBoxLeft"].Bounds;
                right = form.Controls["pictureBoxRight"].Bounds;
                escape = form.Controls["labelESCExit"].Location;
                clientHeight = form.ClientRectangle.Height;
                pointer = Cursor.Position;
                form.Close();
            }, 10000);
            Module1.StopButtonAdjust();

            // 192 and 108 are a tenth of 1920 and 1080, and 1728 is nine tenths of 1920; the
            // height is 80% of the client height, not of 1080, because the client area excludes
            // the frame.
            Assert.Equal(new Point(192, 108), left.Location);
            Assert.Equal((int)(clientHeight * 0.8), left.Height);
            Assert.Equal(1728, right.Right);
            Assert.Equal(108, right.Top);
            Assert.Equal(left.Height, right.Height);
            // The label's left edge sits halfway between the strips' left edges and 50 pixels
            // below their top (108 + 50 = 158); the pointer again lands one pixel up and left of
            // the left strip, at (191, 107).
            Assert.Equal(new Point((left.X + right.X) / 2, 158), escape);
            Assert.Equal(new Point(191, 107), pointer);
        }

        [Fact]
        public void WithoutAPanelTheModuleAnswersAsItsCommentsSay()
        {
            // The variable belongs to the whole process, so the finally block clears it and later
            // tests run without it.
            Environment.SetEnvironmentVariable("STUB_NO_PANEL", "1");
            try
            {
                Assert.Equal(0u, Module1.SetButtonAdjustType(6));
                Assert.Equal(uint.MaxValue, Module1.GetButtonAdjustCurrentIndex());
                Assert.Equal(uint.MaxValue, Module1.GetButtonAdjustCurrentIndexState());
                Assert.Equal(0, Module1.StopButtonAdjust());
            }
            finally
            {
                Environment.SetEnvironmentVariable("STUB_NO_PANEL", null);
            }
        }
    }
}
