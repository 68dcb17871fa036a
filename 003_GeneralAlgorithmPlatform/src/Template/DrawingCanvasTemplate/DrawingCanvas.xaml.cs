using GeneralAlgorithmPlatform.Data;
using GeneralAlgorithmPlatform.Data.Shapes;
using OpenTK.Graphics.OpenGL;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace GeneralAlgorithmPlatform.Template.DrawingCanvasTemplate
{
    /// <summary>
    /// The DrawingCanvas control, which contains the OpenGL drawing context
    /// </summary>
    public partial class DrawingCanvas : GLUserControl
    {
        /// <summary>
        /// Holds the shapes queued for the next paint; Draw empties it after each frame, so shapes
        /// are drawn once and then kept only in the front buffer.
        /// </summary>
        protected List<Data.Shapes.IShape> ShapeList = new List<Data.Shapes.IShape>();

        /// <summary>
        /// 32768 by 32768 virtual units, with key events enabled.
        /// </summary>
        public DrawingCanvas() : base(32768, 32768, true)
        {
            InitializeComponent();
        }

        #region Shapes
        /// <summary>
        /// Using a DependencyProperty as the backing store for Shapes.  This enables animation, styling, binding, etc...
        /// </summary>
        public static readonly DependencyProperty ShapesProperty =
            DependencyProperty.Register("Shapes", typeof(ObservableCollection<Data.Shapes.IShape>),
            typeof(DrawingCanvas), new PropertyMetadata(null, OnShapesChanged));

        /// <summary>
        /// Only assigning a new collection queues shapes; items added to the same collection later
        /// are not picked up.
        /// </summary>
        public ObservableCollection<Data.Shapes.IShape> Shapes
        {
            get { return (ObservableCollection<Data.Shapes.IShape>)GetValue(ShapesProperty); }
            set { SetValue(ShapesProperty, value); }
        }

        /// <summary>
        /// Assigning the same collection instance again does not raise this callback, because the
        /// value has not changed.
        /// </summary>
        private static void OnShapesChanged(DependencyObject dobj, DependencyPropertyChangedEventArgs args)
        {
            var canvas = (dobj as DrawingCanvas);
            var shapes = args.NewValue as ObservableCollection<Data.Shapes.IShape>;

            // Does not invalidate; shapes appear at the next paint.
            canvas.UpdateDrawingShapes(shapes);
        }

        private void UpdateDrawingShapes(ObservableCollection<Data.Shapes.IShape> col)
        {
            // Setting Shapes to null queues nothing, and Draw then skips drawing entirely.
            if (col == null) { return; }
            foreach (var s in col)
            {
                ShapeList.Add(s);
            }
        }
        #endregion

        #region Refresh
        /// <summary>
        /// Using a DependencyProperty as the backing store for Clear.  This enables animation, styling, binding, etc...
        /// </summary>
        public static readonly DependencyProperty ClearProperty =
            DependencyProperty.Register("Clear", typeof(bool), typeof(DrawingCanvas),
            new PropertyMetadata(false, OnClearChanged));

        /// <summary>
        /// Setting this to true clears the canvas at the next paint; Render sets it back to false,
        /// which triggers another invalidate and therefore one more paint.
        /// </summary>
        public bool Clear
        {
            get { return (bool)GetValue(ClearProperty); }
            set { SetValue(ClearProperty, value); }
        }

        /// <summary>
        /// Called if someone changes the contents and is refreshing the glControl
        /// </summary>
        /// <param name="dobj">The referenced DependencyObject</param>
        /// <param name="e">Changed properties (as EventArgs)</param>
        private static void OnClearChanged(System.Windows.DependencyObject dobj, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            (dobj as DrawingCanvas).glControl.Invalidate();
        }

        #endregion

        #region Global-glControl
        /// <summary>
        /// Runs when the host is initialised, because the GL control has to exist before it can be
        /// set as the host's child.
        /// </summary>
        private void InitializeDrawingCanvasHost(object sendor, EventArgs e)
        {
            // Creates the GL control and wires its events before the control is handed to the
            // host.
            GLControl_Initialize();
            DrawingCanvasHost.Child = glControl;
        } 
        #endregion

        #region glControl-Method
        /// <summary>
        /// Shapes are only drawn when a paint happens, so this call or a Clear change is needed to
        /// show queued shapes.
        /// </summary>
        public void ExternalRresh()
        {
            glControl.Invalidate();
        } 
        #endregion

        #region glControl-Events
        /// <summary>
        /// Override so that paint reaches this class's accumulating Render instead of the base
        /// Render, which always clears.
        /// </summary>
        protected override void GLControl_Paint(object sendor, System.Windows.Forms.PaintEventArgs e)
        {
            Render();
        }
        #endregion

        #region glControl-Rendering
        /// <summary>
        /// The main render method of the glControl (only to hide from the user)
        /// </summary>
        private void Render()
        {
            //Set the target glControl as rendering target
            glControl.MakeCurrent();

            //Draw the background by clearing the back buffer
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
            //Load an identity 4x4 matrix as start for transformation stacking
            GL.LoadIdentity();

            // Clearing and drawing are exclusive: shapes queued for a clearing frame stay in
            // ShapeList until the next paint.
            if (Clear)
            {
                //If the canvas has a background, fill it with this color
                var brushBackground = (Background as SolidColorBrush) ?? Brushes.White;
                DrawBackground(brushBackground);
                Clear = false;
            }
            else
            {
                //Set the source-buffer and draw-buffer
                GL.ReadBuffer(ReadBufferMode.Front);
                // The last shown frame is copied into the back buffer so that new shapes add to
                // earlier ones; this relies on the raster position and the front buffer content
                // staying valid.
                GL.DrawBuffer(DrawBufferMode.Back);
                //Copy the color pixels from 0,0 to glControlWidth, glControlHeight
                GL.CopyPixels(0, 0, glControl.ClientSize.Width, glControl.ClientSize.Height, PixelCopyType.Color);

                //Draw the shapes
                Draw();
            }
            //Swap the back buffer to display it
            glControl.SwapBuffers();
        }

        /// <summary>
        /// Do the actual drawing in the glControl
        /// </summary>
        protected override void Draw()
        {
            // Checks Shapes, not ShapeList, so queued shapes are kept while Shapes is null.
            if (Shapes == null) { return; }

            //Draw all shapes of the collection
            foreach (var s in ShapeList)
            {
                // Shapes of any other type are silently skipped.
                if (s is Data.Shapes.Line)//Draw line
                {
                    var line = s as Data.Shapes.Line;
                    DrawLine(line.StartPoint.X, line.StartPoint.Y, line.EndPoint.X, line.EndPoint.Y, 
                        line.Color.ToBrush() as SolidColorBrush, line.Thickness);
                }
                else if (s is Data.Shapes.Point)//Draw point
                {
                    var point = s as Data.Shapes.Point;
                    DrawPoint(point.X, point.Y, point.Color.ToBrush() as SolidColorBrush, point.Thickness);
                }
                else if (s is Data.Shapes.Circle)//Draw circle
                {
                    var circle = s as Data.Shapes.Circle;
                    DrawCircle(circle.Center.X, circle.Center.Y, circle.Radius, circle.Fill.ToBrush() as SolidColorBrush, 
                        circle.Border.ToBrush() as SolidColorBrush, circle.BorderThickness);
                }
                else if (s is Data.Shapes.Polygon)//Draw Polygon
                {
                    var polygon = s as Data.Shapes.Polygon;
                    DrawPolygon(polygon.Points.Select(pts => pts.X).ToArray(),polygon.Points.Select(pts => pts.Y).ToArray(),
                        polygon.NumberOfSides, (SolidColorBrush)polygon.Fill.ToBrush(), 
                        (SolidColorBrush)polygon.Border.ToBrush(), polygon.BorderThickness);
                }
                else if (s is Data.Text)//Draw Text
                {
                    var text = s as Data.Text;
                    // FontColor must be a SolidColorBrush; otherwise DrawText receives null and
                    // throws.
                    DrawText(text.Content, (int)text.Location.X, (int)text.Location.Y, text.Font, text.FontSize, text.FontColor as SolidColorBrush);
                }
            }

            //Clean the list of the shapes to redraw for the next canvas loop
            ShapeList.Clear();
        }

        #endregion

    }
}
