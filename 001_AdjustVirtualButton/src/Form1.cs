/*
 * Runs a full-screen, six-point adjustment sequence whose progress is tracked in calls to Module1.
 * The constructor gives Module1 the point count and the starting index 1. After that, timerState
 * polls Module1: when Module1 reports index 0, the form advances its own index, sends it back and
 * moves the markers, and after the sixth point it stops the adjustment and closes. SetPos maps the
 * 1-based index to one of three points on each of the two picture boxes, moves the real cursor
 * there and places marker images next to it. Form1_Resize lays out the boxes relative to the form
 * size.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Adjust_VirtualButton
{
    public class Form1 : Form
    {
        private PictureBox pictureBoxLeft;
        private PictureBox pictureBoxRight;
        private Timer timerState;
        private ToolTip toolTipTopRight1;
        private ToolTip toolTipBottomLeft1;
        private ToolTip toolTipTopLeft2;
        private ToolTip toolTipBottonRight2;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Timer timerToolTip;
        private Timer timer1;
        private Label labelESCExit;
        private PictureBox pictureLeftCursor;
        private PictureBox pictureBoxRightCursor;
        private PictureBox pictureCursor;
        private IContainer components;
        /// <summary>
        /// 1-based index of the point being adjusted. SetPos and ShowToolTip subtract 1 to pick a
        /// case, so values outside 1..6 make SetPos do nothing.
        /// </summary>
        protected int m_dwAdjustButtonIndex;
        /// <summary>
        /// Total number of points, set to 6 in the constructor to match the six cases in SetPos.
        /// </summary>
        protected int m_dwAdjustCount;
    
        public Form1()
        {
            try
            {
                InitializeComponent();
                Cursor = Cursors.Cross;
                // The system cursor stays hidden; the pictureCursor and arrow images show where to
                // click instead.
                Cursor.Hide();
                m_dwAdjustCount = 6;
                // The point count goes to Module1 before the first index is set.
                Module1.SetButtonAdjustType((uint)m_dwAdjustCount);
                m_dwAdjustButtonIndex = 1;
                Module1.SetButtonAdjustCurrentIndex((uint)m_dwAdjustButtonIndex);
                toolTipTopRight1.Show(label1.Text, this);
            }
            catch
            {
                // Disposes the timers and tooltips created so far, so they don't keep ticking on a
                // form that was never returned, then rethrows.
                Dispose();
                throw;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Form1));
            pictureBoxLeft = new PictureBox();
            pictureBoxRight = new PictureBox();
            timerState = new Timer(components);
            toolTipTopRight1 = new ToolTip(components);
            label1 = new Label();
            label2 = new Label();
            label3 = new Label();
            label4 = new Label();
            labelESCExit = new Label();
            pictureLeftCursor = new PictureBox();
            pictureBoxRightCursor = new PictureBox();
            pictureCursor = new PictureBox();
            toolTipBottomLeft1 = new ToolTip(components);
            toolTipTopLeft2 = new ToolTip(components);
            toolTipBottonRight2 = new ToolTip(components);
            timerToolTip = new Timer(components);
            timer1 = new Timer(components);
            ((ISupportInitialize)pictureBoxLeft).BeginInit();
            ((ISupportInitialize)pictureBoxRight).BeginInit();
            ((ISupportInitialize)pictureLeftCursor).BeginInit();
            ((ISupportInitialize)pictureBoxRightCursor).BeginInit();
            ((ISupportInitialize)pictureCursor).BeginInit();
            SuspendLayout();
            // 
            // pictureBoxLeft
            // 
            pictureBoxLeft.AccessibleDescription = null;
            pictureBoxLeft.AccessibleName = null;
            resources.ApplyResources(pictureBoxLeft, "pictureBoxLeft");
            pictureBoxLeft.BackgroundImage = null;
            pictureBoxLeft.Cursor = Cursors.Cross;
            pictureBoxLeft.Font = null;
            pictureBoxLeft.ImageLocation = null;
            pictureBoxLeft.Name = "pictureBoxLeft";
            pictureBoxLeft.TabStop = false;
            toolTipBottomLeft1.SetToolTip(pictureBoxLeft, resources.GetString("pictureBoxLeft.ToolTip"));
            toolTipBottonRight2.SetToolTip(pictureBoxLeft, resources.GetString("pictureBoxLeft.ToolTip1"));
            toolTipTopRight1.SetToolTip(pictureBoxLeft, resources.GetString("pictureBoxLeft.ToolTip2"));
            toolTipTopLeft2.SetToolTip(pictureBoxLeft, resources.GetString("pictureBoxLeft.ToolTip3"));
            // 
            // pictureBoxRight
            // 
            pictureBoxRight.AccessibleDescription = null;
            pictureBoxRight.AccessibleName = null;
            resources.ApplyResources(pictureBoxRight, "pictureBoxRight");
            pictureBoxRight.BackgroundImage = null;
            pictureBoxRight.Cursor = Cursors.Cross;
            pictureBoxRight.Font = null;
            pictureBoxRight.ImageLocation = null;
            pictureBoxRight.Name = "pictureBoxRight";
            pictureBoxRight.TabStop = false;
            toolTipBottomLeft1.SetToolTip(pictureBoxRight, resources.GetString("pictureBoxRight.ToolTip"));
            toolTipBottonRight2.SetToolTip(pictureBoxRight, resources.GetString("pictureBoxRight.ToolTip1"));
            toolTipTopRight1.SetToolTip(pictureBoxRight, resources.GetString("pictureBoxRight.ToolTip2"));
            toolTipTopLeft2.SetToolTip(pictureBoxRight, resources.GetString("pictureBoxRight.ToolTip3"));
            // 
            // timerState
            // 
            timerState.Enabled = true;
            timerState.Tick += new EventHandler(timerState_Tick);
            // 
            // toolTipTopRight1
            // 
            toolTipTopRight1.AutoPopDelay = 10000;
            toolTipTopRight1.InitialDelay = 200;
            toolTipTopRight1.ReshowDelay = 100;
            toolTipTopRight1.ShowAlways = true;
            toolTipTopRight1.ToolTipIcon = ToolTipIcon.Info;
            toolTipTopRight1.ToolTipTitle = "Click this Point";
            // 
            // label1
            // 
            label1.AccessibleDescription = null;
            label1.AccessibleName = null;
            resources.ApplyResources(label1, "label1");
            label1.Font = null;
            label1.Name = "label1";
            toolTipTopRight1.SetToolTip(label1, resources.GetString("label1.ToolTip"));
            toolTipTopLeft2.SetToolTip(label1, resources.GetString("label1.ToolTip1"));
            toolTipBottomLeft1.SetToolTip(label1, resources.GetString("label1.ToolTip2"));
            toolTipBottonRight2.SetToolTip(label1, resources.GetString("label1.ToolTip3"));
            // 
            // label2
            // 
            label2.AccessibleDescription = null;
            label2.AccessibleName = null;
            resources.ApplyResources(label2, "label2");
            label2.Font = null;
            label2.Name = "label2";
            toolTipBottonRight2.SetToolTip(label2, resources.GetString("label2.ToolTip"));
            toolTipBottomLeft1.SetToolTip(label2, resources.GetString("label2.ToolTip1"));
            toolTipTopRight1.SetToolTip(label2, resources.GetString("label2.ToolTip2"));
            toolTipTopLeft2.SetToolTip(label2, resources.GetString("label2.ToolTip3"));
            // 
            // label3
            // 
            label3.AccessibleDescription = null;
            label3.AccessibleName = null;
            resources.ApplyResources(label3, "label3");
            label3.Font = null;
            label3.Name = "label3";
            toolTipBottomLeft1.SetToolTip(label3, resources.GetString("label3.ToolTip"));
            toolTipTopRight1.SetToolTip(label3, resources.GetString("label3.ToolTip1"));
            toolTipBottonRight2.SetToolTip(label3, resources.GetString("label3.ToolTip2"));
            toolTipTopLeft2.SetToolTip(label3, resources.GetString("label3.ToolTip3"));
            // 
            // label4
            // 
            label4.AccessibleDescription = null;
            label4.AccessibleName = null;
            resources.ApplyResources(label4, "label4");
            label4.Font = null;
            label4.Name = "label4";
            toolTipBottonRight2.SetToolTip(label4, resources.GetString("label4.ToolTip"));
            toolTipBottomLeft1.SetToolTip(label4, resources.GetString("label4.ToolTip1"));
            toolTipTopRight1.SetToolTip(label4, resources.GetString("label4.ToolTip2"));
            toolTipTopLeft2.SetToolTip(label4, resources.GetString("label4.ToolTip3"));
            // 
            // labelESCExit
            // 
            labelESCExit.AccessibleDescription = null;
            labelESCExit.AccessibleName = null;
            resources.ApplyResources(labelESCExit, "labelESCExit");
            labelESCExit.Name = "labelESCExit";
            toolTipBottonRight2.SetToolTip(labelESCExit, resources.GetString("labelESCExit.ToolTip"));
            toolTipBottomLeft1.SetToolTip(labelESCExit, resources.GetString("labelESCExit.ToolTip1"));
            toolTipTopRight1.SetToolTip(labelESCExit, resources.GetString("labelESCExit.ToolTip2"));
            toolTipTopLeft2.SetToolTip(labelESCExit, resources.GetString("labelESCExit.ToolTip3"));
            // 
            // pictureLeftCursor
            // 
            pictureLeftCursor.AccessibleDescription = null;
            pictureLeftCursor.AccessibleName = null;
            resources.ApplyResources(pictureLeftCursor, "pictureLeftCursor");
            pictureLeftCursor.BackgroundImage = null;
            pictureLeftCursor.Font = null;
            pictureLeftCursor.ImageLocation = null;
            pictureLeftCursor.Name = "pictureLeftCursor";
            pictureLeftCursor.TabStop = false;
            toolTipBottomLeft1.SetToolTip(pictureLeftCursor, resources.GetString("pictureLeftCursor.ToolTip"));
            toolTipBottonRight2.SetToolTip(pictureLeftCursor, resources.GetString("pictureLeftCursor.ToolTip1"));
            toolTipTopRight1.SetToolTip(pictureLeftCursor, resources.GetString("pictureLeftCursor.ToolTip2"));
            toolTipTopLeft2.SetToolTip(pictureLeftCursor, resources.GetString("pictureLeftCursor.ToolTip3"));
            // 
            // pictureBoxRightCursor
            // 
            pictureBoxRightCursor.AccessibleDescription = null;
            pictureBoxRightCursor.AccessibleName = null;
            resources.ApplyResources(pictureBoxRightCursor, "pictureBoxRightCursor");
            pictureBoxRightCursor.BackgroundImage = null;
            pictureBoxRightCursor.Font = null;
            pictureBoxRightCursor.ImageLocation = null;
            pictureBoxRightCursor.Name = "pictureBoxRightCursor";
            pictureBoxRightCursor.TabStop = false;
            toolTipBottomLeft1.SetToolTip(pictureBoxRightCursor, resources.GetString("pictureBoxRightCursor.ToolTip"));
            toolTipBottonRight2.SetToolTip(pictureBoxRightCursor, resources.GetString("pictureBoxRightCursor.ToolTip1"));
            toolTipTopRight1.SetToolTip(pictureBoxRightCursor, resources.GetString("pictureBoxRightCursor.ToolTip2"));
            toolTipTopLeft2.SetToolTip(pictureBoxRightCursor, resources.GetString("pictureBoxRightCursor.ToolTip3"));
            // 
            // pictureCursor
            // 
            pictureCursor.AccessibleDescription = null;
            pictureCursor.AccessibleName = null;
            resources.ApplyResources(pictureCursor, "pictureCursor");
            pictureCursor.BackColor = Color.Transparent;
            pictureCursor.BackgroundImage = null;
            pictureCursor.Font = null;
            pictureCursor.ImageLocation = null;
            pictureCursor.Name = "pictureCursor";
            pictureCursor.TabStop = false;
            toolTipBottomLeft1.SetToolTip(pictureCursor, resources.GetString("pictureCursor.ToolTip"));
            toolTipBottonRight2.SetToolTip(pictureCursor, resources.GetString("pictureCursor.ToolTip1"));
            toolTipTopRight1.SetToolTip(pictureCursor, resources.GetString("pictureCursor.ToolTip2"));
            toolTipTopLeft2.SetToolTip(pictureCursor, resources.GetString("pictureCursor.ToolTip3"));
            // 
            // toolTipBottomLeft1
            // 
            toolTipBottomLeft1.AutoPopDelay = 60000;
            toolTipBottomLeft1.InitialDelay = 200;
            toolTipBottomLeft1.ReshowDelay = 100;
            toolTipBottomLeft1.ShowAlways = true;
            toolTipBottomLeft1.ToolTipIcon = ToolTipIcon.Info;
            toolTipBottomLeft1.ToolTipTitle = "Click this Point";
            // 
            // toolTipTopLeft2
            // 
            toolTipTopLeft2.AutoPopDelay = 60000;
            toolTipTopLeft2.InitialDelay = 200;
            toolTipTopLeft2.ReshowDelay = 100;
            toolTipTopLeft2.ShowAlways = true;
            toolTipTopLeft2.ToolTipIcon = ToolTipIcon.Info;
            toolTipTopLeft2.ToolTipTitle = "Click this Point";
            // 
            // toolTipBottonRight2
            // 
            toolTipBottonRight2.AutoPopDelay = 60000;
            toolTipBottonRight2.InitialDelay = 200;
            toolTipBottonRight2.ReshowDelay = 100;
            toolTipBottonRight2.ShowAlways = true;
            toolTipBottonRight2.ToolTipIcon = ToolTipIcon.Info;
            toolTipBottonRight2.ToolTipTitle = "Click this Point";
            // 
            // timerToolTip
            // 
            timerToolTip.Enabled = true;
            timerToolTip.Tick += new EventHandler(timerToolTip_Tick);
            // 
            // timer1
            // 
            timer1.Interval = 2000;
            timer1.Tick += new EventHandler(timer1_Tick);
            // 
            // Form1
            // 
            AccessibleDescription = null;
            AccessibleName = null;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImage = null;
            ControlBox = false;
            Controls.Add(pictureCursor);
            Controls.Add(pictureBoxRightCursor);
            Controls.Add(pictureLeftCursor);
            Controls.Add(labelESCExit);
            Controls.Add(label4);
            Controls.Add(label3);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(pictureBoxRight);
            Controls.Add(pictureBoxLeft);
            Font = null;
            FormBorderStyle = FormBorderStyle.None;
            Icon = null;
            Name = "Form1";
            toolTipBottonRight2.SetToolTip(this, resources.GetString("$this.ToolTip"));
            toolTipTopRight1.SetToolTip(this, resources.GetString("$this.ToolTip1"));
            toolTipTopLeft2.SetToolTip(this, resources.GetString("$this.ToolTip2"));
            toolTipBottomLeft1.SetToolTip(this, resources.GetString("$this.ToolTip3"));
            WindowState = FormWindowState.Maximized;
            Resize += new EventHandler(Form1_Resize);
            KeyDown += new KeyEventHandler(Form1_KeyDown);
            ((ISupportInitialize)pictureBoxLeft).EndInit();
            ((ISupportInitialize)pictureBoxRight).EndInit();
            ((ISupportInitialize)pictureLeftCursor).EndInit();
            ((ISupportInitialize)pictureBoxRightCursor).EndInit();
            ((ISupportInitialize)pictureCursor).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private void Form1_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape closes the form directly and does not call StopButtonAdjust.
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// Polls Module1 on every tick, at the default timer interval, because nothing else
        /// advances the sequence.
        /// </summary>
        void timerState_Tick(object sender, EventArgs e)
        {
            int iValue = (int)Module1.GetButtonAdjustCurrentIndex();
            // Module1 reporting index 0 is taken to mean the current point is finished. For
            // example, at index 6 the increment gives 7, which is greater than 6, so the
            // adjustment is stopped and the form closes. "FAILED" is shown when StopButtonAdjust
            // returns 0, but Close runs either way.
            if (iValue == 0)
            {
                m_dwAdjustButtonIndex++;
                if (m_dwAdjustButtonIndex > m_dwAdjustCount)
                {
                    if (Module1.StopButtonAdjust() == 0)
                    {
                        MessageBox.Show("FAILED");
                    }
                    Close();
                }
                else
                {
                    Module1.SetButtonAdjustCurrentIndex((uint)m_dwAdjustButtonIndex);
                    SetPos(m_dwAdjustButtonIndex);
                }
    
            }
            else if (Module1.GetButtonAdjustCurrentIndexState() == 1)
            {
                // State 1 previews the next point's markers without changing the index. At the
                // last point, SetPos(7) matches no case, and the form closes with StopButtonAdjust
                // called after Close.
                SetPos(m_dwAdjustButtonIndex + 1);
                if (m_dwAdjustButtonIndex + 1 > m_dwAdjustCount)
                {
                    Close();
                    if (Module1.StopButtonAdjust() == 0)
                    {
                        MessageBox.Show("FAILED");
                    }
                }
            }
        }
        private void SetPos(int index)
        {
            // Index 1..3 uses pictureBoxLeft and 4..6 uses pictureBoxRight, each in the order
            // top-left, right edge 28 px down, bottom-right. For example, index 2 becomes case 1.
            switch (index - 1)
            {
                case 0:
                    // The -1 offsets put the cursor one pixel outside the box's top-left corner,
                    // while the arrow image sits 48 px to the left.
                    Module1.SetCursorPos(pictureBoxLeft.Location.X - 1, pictureBoxLeft.Location.Y - 1);
                    pictureLeftCursor.Location = new Point(pictureBoxLeft.Location.X - 48, pictureBoxLeft.Location.Y - 13);
                    pictureLeftCursor.Show();
                    pictureBoxRightCursor.Hide();
                    pictureCursor.Location = new Point(pictureBoxLeft.Location.X - 2, pictureBoxLeft.Location.Y - 2);
                    pictureCursor.Show();
                    break;
                case 1:
                    Module1.SetCursorPos(pictureBoxLeft.Location.X + pictureBoxLeft.Size.Width,pictureBoxLeft.Location.Y + 28);
                    pictureBoxRightCursor.Location = new Point(pictureBoxLeft.Location.X + 48, pictureBoxLeft.Location.Y + 24 - 13);
                    pictureLeftCursor.Hide();
                    pictureBoxRightCursor.Show();
                    pictureCursor.Location = new Point(pictureBoxLeft.Location.X + 42, pictureBoxLeft.Location.Y + 24);
                    pictureCursor.Show();
                    break;
                case 2:
                    Module1.SetCursorPos(pictureBoxLeft.Location.X + pictureBoxLeft.Size.Width, pictureBoxLeft.Location.Y + pictureBoxLeft.Size.Height - 1);
                    pictureBoxRightCursor.Location = new Point(pictureBoxLeft.Location.X + 48, pictureBoxLeft.Location.Y + pictureBoxLeft.Height - 20);
                    pictureLeftCursor.Hide();
                    pictureBoxRightCursor.Show();
                    pictureCursor.Location = new Point(pictureBoxLeft.Location.X + 42, pictureBoxLeft.Location.Y + pictureBoxLeft.Height - 10);
                    pictureCursor.Show();
                    break;
                case 3:
                    Module1.SetCursorPos(pictureBoxRight.Location.X - 1, pictureBoxRight.Location.Y - 1);
                    pictureLeftCursor.Location = new Point(pictureBoxRight.Location.X - 48, pictureBoxRight.Location.Y - 13);
                    pictureLeftCursor.Show();
                    pictureBoxRightCursor.Hide();
                    pictureCursor.Location = new Point(pictureBoxRight.Location.X - 1, pictureBoxRight.Location.Y - 1);
                    pictureCursor.Show();
                    break;
                case 4:
                    Module1.SetCursorPos(pictureBoxRight.Location.X + pictureBoxRight.Size.Width, pictureBoxRight.Location.Y + 28);
                    pictureBoxRightCursor.Location = new Point(pictureBoxRight.Location.X + 48, pictureBoxRight.Location.Y + 24 - 13);
                    pictureLeftCursor.Hide();
                    pictureBoxRightCursor.Show();
                    pictureCursor.Location = new Point(pictureBoxRight.Location.X + pictureBoxRight.Size.Width - 8, pictureBoxRight.Location.Y + 22);
                    pictureCursor.Show();
                    break;
                case 5:
                    Module1.SetCursorPos(pictureBoxRight.Location.X + pictureBoxRight.Size.Width, pictureBoxRight.Location.Y + pictureBoxRight.Size.Height - 1);
                    pictureBoxRightCursor.Location = new Point(pictureBoxRight.Location.X + 48, pictureBoxRight.Location.Y + pictureBoxRight.Height - 19);
                    pictureLeftCursor.Hide();
                    pictureBoxRightCursor.Show();
                    pictureCursor.Location = new Point(pictureBoxRight.Location.X + pictureBoxRight.Size.Width - 8, pictureBoxRight.Location.Y + pictureBoxRight.Height - 8);
                    pictureCursor.Show();
                    break;
    
            }
        }
        /// <summary>
        /// Only indices 1..4 have cases. Each one hides the previous tooltip before showing the
        /// next, so at indices 5 and 6 the last tooltip stays as it was.
        /// </summary>
        private void ShowToolTip()
        {
            switch (m_dwAdjustButtonIndex - 1)
            {
                case 0:
                    toolTipTopRight1.Show(label3.Text, this);
                    break;
                case 1:
                    toolTipTopRight1.Hide(this);
                    toolTipBottomLeft1.Show(label4.Text, this);
                    break;
                case 2:
                    toolTipBottomLeft1.Hide(this);
                    toolTipTopLeft2.Show(label3.Text, this);
                    break;
                case 3:
                    toolTipTopLeft2.Hide(this);
                    toolTipBottonRight2.Show(label4.Text, this);
                    break;
    
            }
        }

        /// <summary>
        /// On a 1920x1080 borderless form, pictureBoxLeft goes to (192,108) with height 864. With a
        /// 60 px wide left box, pictureBoxRight's X is 1728-60=1668. The exit label then sits at
        /// ((192+1668)/2, 158) = (930,158).
        /// </summary>
        private void Form1_Resize(object sender, EventArgs e)
        {
            pictureBoxLeft.Location = new Point((int)(Size.Width * 0.1), (int)(Size.Height * 0.1));
            pictureBoxLeft.Height = (int)(ClientRectangle.Height * 0.8);
            // Uses pictureBoxLeft's width so the right box mirrors the left one, 10% from the
            // right edge.
            pictureBoxRight.Location = new Point((int)(Size.Width * 0.9 - pictureBoxLeft.Width), (int)(Size.Height * 0.1));
            pictureBoxRight.Height = (int)(ClientRectangle.Height * 0.8);
            labelESCExit.Location = new Point((pictureBoxLeft.Location.X + pictureBoxRight.Location.X) / 2, pictureBoxLeft.Location.Y + 50);
            // All marker and cursor positions are derived from the box locations, so they must be
            // recomputed after the boxes move.
            SetPos(m_dwAdjustButtonIndex);
        }

        private void timerToolTip_Tick(object sender, EventArgs e)
        {
            // Reapplying the current point on every tick moves the cursor back to the target even
            // if the mouse is moved away.
            SetPos(m_dwAdjustButtonIndex);
        }

        /// <summary>
        /// timer1 has a 2000 ms interval but is not enabled in InitializeComponent. When it does
        /// tick, it advances the index without checking Module1 and calls SetPos both before and
        /// after the tooltip change.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            m_dwAdjustButtonIndex++;
            SetPos(m_dwAdjustButtonIndex);
            ShowToolTip();
            SetPos(m_dwAdjustButtonIndex);
        }
    }
}
