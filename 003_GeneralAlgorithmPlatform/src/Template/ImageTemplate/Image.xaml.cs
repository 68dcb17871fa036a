/*
 * Displays a stack of RGB images inside a WPF user control, drawing them through an OpenTK
 * GLControl hosted in ImageHost. InitializeImageHost creates that control and wires its paint,
 * resize and mouse events. Setting ImageData queues a repaint, copies the collection into
 * ImageList for bindings, and refreshes PixelInfo. Each paint clears the frame, fills it grey and
 * draws each image in its own horizontal band, one quad per pixel. Mouse moves only store the
 * cursor's band and position; PixelInfo is recomputed from them when ImageData changes. ImageData
 * and ImagePixel carry each image's size and row-major colour values.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using Color = System.Windows.Media.Color;
using MouseEventArgs = System.Windows.Forms.MouseEventArgs;
using PaintEventArgs = System.Windows.Forms.PaintEventArgs;
using SolidColorBrush = System.Windows.Media.SolidColorBrush;

namespace GeneralAlgorithmPlatform.Template.ImageTemplate
{
    public partial class Image : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Null by default. Its change callback is the only path that updates ImageList and
        /// PixelInfo, so editing items inside the same collection triggers neither.
        /// </summary>
        public static readonly DependencyProperty ImageDataProperty = DependencyProperty.Register(
            "ImageData", typeof (ObservableCollection<ImageData>), typeof (Image), new PropertyMetadata(null, ImageDataPropertyChanged));

        /// <summary>
        /// Created in InitializeImageHost. The ImageData callback, Render and SetupViewport use it
        /// without a null check, so it must exist before ImageData is first set.
        /// </summary>
        public GLControl ImageGlControl;
        /// <summary>
        /// Grey (200, 200, 200) painted behind the images on every frame.
        /// </summary>
        private SolidColorBrush canvasBgColorBrush = new SolidColorBrush(Color.FromRgb(200, 200, 200));
        /// <summary>
        /// Last known control size in pixels, set when the host is created and on each resize.
        /// DrawImage divides it into cells, and the mouse handler scales x by DisplayWidth.
        /// </summary>
        private double DisplayHeight;
        private double DisplayWidth;
        /// <summary>
        /// Cursor position in band coordinates: x is scaled to 0..750 across the width, and y is
        /// measured from the top of the 58-pixel band given by MouseCursorIndex.
        /// </summary>
        private double MouseCursorX;
        private double MouseCursorY;
        private int MouseCursorIndex;
        private string _pixelInfo = String.Empty;
        private ObservableCollection<ImageData> _imageList;
        public ObservableCollection<ImageData> ImageData
        {
            get { return GetValue(ImageDataProperty) as ObservableCollection<ImageData>; }
            set { SetValue(ImageDataProperty, value); }
        }

        /// <summary>
        /// Invalidate only marks the GL control for a later paint, so the new images appear on the
        /// next Paint. PixelInfo is rebuilt from the last stored cursor position, not from a new
        /// mouse event.
        /// </summary>
        private static void ImageDataPropertyChanged(DependencyObject dobj, DependencyPropertyChangedEventArgs args)
        {
            ((Image) dobj).ImageGlControl.Invalidate();

            ((Image)dobj).ImageList = ((Image) dobj).ImageData;
            ((Image)dobj).UpdateMouseCoordValue();
        }

        public Image()
        {
            InitializeComponent();
            InitializeDataBindings();
        }

        #region Set gl for Image

        /// <summary>
        /// Asks for a 32-bit colour and 24-bit depth format and an OpenGL 2.0 context, then docks
        /// the control to fill the WinForms host. GLControl_Resize refreshes the sizes read here.
        /// </summary>
        private void InitializeImageHost(object sender, EventArgs e)
        {
            var mode = new GraphicsMode(32, 24);
            
            var flags = GraphicsContextFlags.Default;

            ImageGlControl = new GLControl(mode, 2, 0, flags);

            ImageGlControl.Load += GLControl_Load;
            ImageGlControl.Paint += GLControl_Paint;
            ImageGlControl.Resize += GLControl_Resize;
            ImageGlControl.Dock = System.Windows.Forms.DockStyle.Fill;
            ImageGlControl.MouseMove += GLControl_MouseMove;

            ImageHost.Child = ImageGlControl;

            DisplayWidth = ImageGlControl.Width;
            DisplayHeight = ImageGlControl.Height;
        }

        private void GLControl_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Every repaint, including those queued by ImageData changes, goes through Render.
        /// </summary>
        private void GLControl_Paint(object sender, PaintEventArgs e)
        {
            Render();
        }

        private void GLControl_Resize(object sender, EventArgs e)
        {
            // The projection must be rebuilt on each size change so that one GL unit stays one
            // control pixel.
            SetupViewport();
            DisplayWidth = ImageGlControl.Width;
            DisplayHeight = ImageGlControl.Height;
        }

        /// <summary>
        /// The y offset is split into a row index and an offset within that row. For example, e.Y =
        /// 130 gives index 2 and MouseCursorY = 130 - 116 = 14. The x offset is scaled to the
        /// band's 750 columns; with DisplayWidth = 375, e.X = 100 gives MouseCursorX = 200.
        /// </summary>
        private void GLControl_MouseMove(object sender, MouseEventArgs e)
        {
            MouseCursorIndex = e.Y / 58;
            MouseCursorX = (double) e.X/DisplayWidth*750;
            MouseCursorY = e.Y - 58*MouseCursorIndex;
        }

        /// <summary>
        /// If the context cannot be made current, the frame is skipped after a one-second sleep on
        /// the painting thread. Otherwise the frame is cleared, filled grey, drawn image by image
        /// and swapped to the screen.
        /// </summary>
        private void Render()
        {
            try
            {
                ImageGlControl.MakeCurrent();
            }
            catch (GraphicsContextException ex)
            {
                Console.WriteLine(ex.Message);
                Thread.Sleep(1000);
                return;
            }

            GL.Clear(ClearBufferMask.ColorBufferBit);
            GL.LoadIdentity();

            DrawBackground(canvasBgColorBrush);

            DrawImage(this.ImageData);

            ImageGlControl.SwapBuffers();
        }

        /// <summary>
        /// Maps GL coordinates one-to-one to control pixels with the origin at the top-left and y
        /// growing downward, the same axes as mouse coordinates. Depth testing is off, so later
        /// quads cover earlier ones.
        /// </summary>
        private void SetupViewport()
        {
            ImageGlControl.MakeCurrent();
            int width = ImageGlControl.Width;
            int height = ImageGlControl.Height;

            GL.MatrixMode(MatrixMode.Projection);
            GL.LoadIdentity();

            GL.Ortho(0, width, height, 0, 0, 1);
            GL.Viewport(0, 0, width, height);

            GL.MatrixMode(MatrixMode.Modelview);
            GL.Disable(EnableCap.DepthTest);
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);
        }

        private void DrawBackground(SolidColorBrush brush)
        {
            DrawBackground(brush.Color.R, brush.Color.G, brush.Color.B);
        }

        /// <summary>
        /// GL.Color3 with bytes treats 0..255 as the full range. The background is one quad
        /// spanning the whole client area.
        /// </summary>
        private void DrawBackground(byte r, byte g, byte b)
        {
            int ClientRectangleWidth, ClientRectangleHeight;

            ClientRectangleWidth = ImageGlControl.ClientSize.Width;
            ClientRectangleHeight = ImageGlControl.ClientSize.Height;

            GL.Color3(r, g, b);
            GL.Begin(PrimitiveType.Quads);
            GL.Vertex2(0, 0);
            GL.Vertex2(ClientRectangleWidth, 0);
            GL.Vertex2(ClientRectangleWidth, ClientRectangleHeight);
            GL.Vertex2(0, ClientRectangleHeight);
            GL.End();
        }
        
        private void DrawImage(ObservableCollection<ImageData> images)
        {
            if (images == null)
                return;

            for (int phaseIdx = 0; phaseIdx < images.Count; phaseIdx++)
            {
                ImageData target = images[phaseIdx];
                ImagePixel[] buffer = target.PixelData;

                int imageWidth = target.Width;
                int imageHeight = target.Height;

                // Cell size is the integer share of the display. DisplayWidth 1500 over width 750
                // gives 2, and DisplayHeight 348 over height 6 over 2 images gives 29. A share
                // below 1 is raised to 1, so large images can extend past the control.
                int zoomWidth = (int)(DisplayWidth / imageWidth);
                int zoomHeight = (int)(DisplayHeight / imageHeight / images.Count);

                if (zoomWidth == 0)
                    zoomWidth = 1;
                if (zoomHeight == 0)
                    zoomHeight = 1;

                // PixelData is read row-major and must hold at least Width*Height entries. Pixel i
                // sits at column i % width and row i / width, shifted down by imageHeight rows for
                // each earlier image. With zoomHeight 29 and height 6, image 1 starts at y = 174.
                for (int i = 0; i < imageWidth * imageHeight; i++)
                {
                    int x = zoomWidth * (i % imageWidth);
                    int y = zoomHeight * (imageHeight * phaseIdx + i / imageWidth);

                    ImagePixel pixel = buffer[i];
                    
                    GL.Color3(pixel.Red, pixel.Green, pixel.Blue);

                    GL.Begin(PrimitiveType.Quads);
                    GL.Vertex2(x, y);
                    GL.Vertex2(x + zoomWidth, y);
                    GL.Vertex2(x + zoomWidth, y + zoomHeight);
                    GL.Vertex2(x, y + zoomHeight);
                    GL.End();
                }
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no subscribers the event is null and nothing is raised.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion Set gl for Image

        #region Binding Properties

        /// <summary>
        /// Bindings inside ImageHeaderPanel resolve against this control, so ImageList and
        /// PixelInfo changes reach them through PropertyChanged.
        /// </summary>
        private void InitializeDataBindings()
        {
            ImageHeaderPanel.DataContext = this;
        }

        public ObservableCollection<ImageData> ImageList
        {
            get
            {
                return _imageList;
            }
            set
            {
                _imageList = value;
                RaisePropertyChanged("ImageList");
            }
        }

        public string PixelInfo
        {
            get { return _pixelInfo; }
            set
            {
                _pixelInfo = value;
                RaisePropertyChanged("PixelInfo");
            }
        }
        #endregion Binding Properties

        /// <summary>
        /// Reports only when the band index names an existing image and the cursor lies within x
        /// 0..749 and y 0..5; otherwise PixelInfo keeps its old text. The index assumes rows 750
        /// wide: x = 200, y = 3 reads element 2450, shown through ImagePixel.ToString.
        /// </summary>
        public void UpdateMouseCoordValue()
        {
            if (ImageData == null)
            {
                return;
            }
            if (this.MouseCursorIndex >= this.ImageData.Count)
            {
                return;
            }
            int x = (int) this.MouseCursorX;
            int y = (int) this.MouseCursorY;
            if (x < 0 || x >= 750 || y < 0 || y >= 6)
            {
                return;
            }
            this.PixelInfo = string.Format("Idx = {0,2}, ({1,3}, {2,3}) = {3,3}",
                                           this.MouseCursorIndex, x, y, this.ImageData[this.MouseCursorIndex].PixelData[y * 750 + x]);
        }
    }

    /// <summary>
    /// One image of Width by Height pixels with row-major PixelData; the display reads Width*Height
    /// entries from it. Info is free text that defaults to empty.
    /// </summary>
    public class ImageData
    {
        public string Info
        {
            get { return _info; }
            set { _info = value; }
        }

        private int _width;
        private int _height;
        private ImagePixel[] _pixelData;

        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }

        public ImagePixel[] PixelData
        {
            get { return _pixelData; }
            set { _pixelData = value; }
        }

        private string _info = String.Empty;

        public ImageData()
        {
        }
    }

    /// <summary>
    /// One RGB pixel with byte channels, which the image display passes directly to GL.Color3.
    /// </summary>
    public class ImagePixel
    {
        public ImagePixel(byte red, byte green, byte blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        private byte _red;
        private byte _green;
        private byte _blue;
        public byte Red
        {
            get { return _red; }
            set { _red = value; }
        }
        public byte Green
        {
            get { return _green; }
            set { _green = value; }
        }
        public byte Blue
        {
            get { return _blue; }
            set { _blue = value; }
        }

        /// <summary>
        /// The colour values as PixelInfo shows them, for example "(255,   0,  10)".
        /// </summary>
        public override string ToString()
        {
            return string.Format("({0,3}, {1,3}, {2,3})", Red, Green, Blue);
        }
    }
}
