/*
 * Draws shapes, touch points and text on a GL surface inherited from TouchGLUserControl and hosted
 * in TouchCanvasHost. Touch input arrives through three bindable properties, each forwarding the
 * touch device id and position to touchPointHandler and then repainting. Replacing ShapeCollection
 * repaints. Texts also repaints whenever its observable collection changes. Pressing Space sets a
 * flag, and the next Draw clears the handler's touch state and skips drawing for that frame.
 */
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GeneralAlgorithmPlatform.Data;
using GeneralAlgorithmPlatform.Data.Shapes;
using OpenTK.Input;
using Key = OpenTK.Input.Key;
using KeyEventArgs = System.Windows.Forms.KeyEventArgs;

namespace GeneralAlgorithmPlatform.Template.TouchCanvasTemplate
{
    public partial class TouchCanvas : TouchGLUserControl
    {
        public TouchCanvas()
            :
            base(32768, 32768, true)
        {
            InitializeComponent();
        }

        public TouchPoint TouchDownPoint
        {
            get { return (TouchPoint)this.GetValue(TouchDownPointProperty); }
            set { this.SetValue(TouchDownPointProperty, value); }
        }

        /// <summary>
        /// Runs only when a different TouchPoint instance is assigned, since WPF does not raise the
        /// callback for an equal value. The new value is dereferenced directly, so it must not be
        /// null.
        /// </summary>
        private static void OnTouchDownPointChanged(object dobj, DependencyPropertyChangedEventArgs args)
        {
            var temp = (TouchPoint) args.NewValue;
            ((TouchCanvas)dobj).touchPointHandler.TouchDown(temp.TouchDevice.Id, temp.Position);

            ((TouchCanvas) dobj).glControl.Invalidate();
        }

        public static readonly DependencyProperty TouchDownPointProperty
           = DependencyProperty.Register("TouchDownPoint", typeof(TouchPoint), typeof(TouchCanvas),
            new PropertyMetadata(null, OnTouchDownPointChanged));

        public TouchPoint TouchMovePoint
        {
            get { return (TouchPoint)this.GetValue(TouchMovePointProperty); }
            set { this.SetValue(TouchMovePointProperty, value); }
        }

        /// <summary>
        /// Same pattern as touch down: each newly assigned point is forwarded as a move, then the
        /// surface repaints.
        /// </summary>
        private static void OnTouchMovePointChanged(object dobj, DependencyPropertyChangedEventArgs args)
        {
            var temp = (TouchPoint) args.NewValue;
            ((TouchCanvas)dobj).touchPointHandler.TouchMove(temp.TouchDevice.Id, temp.Position);

            ((TouchCanvas)dobj).glControl.Invalidate();
        }

        public static readonly DependencyProperty TouchMovePointProperty
           = DependencyProperty.Register("TouchMovePoint", typeof(TouchPoint), typeof(TouchCanvas),
            new PropertyMetadata(null, OnTouchMovePointChanged));

        public TouchPoint TouchUpPoint
        {
            get { return (TouchPoint)this.GetValue(TouchUpPointProperty); }
            set { this.SetValue(TouchUpPointProperty, value); }
        }

        /// <summary>
        /// Forwards the lifted contact to the handler and repaints, which lets the next Draw
        /// reflect its removal.
        /// </summary>
        private static void OnTouchUpPointChanged(object dobj, DependencyPropertyChangedEventArgs args)
        {
            var temp = (TouchPoint) args.NewValue;
            ((TouchCanvas)dobj).touchPointHandler.TouchUp(temp.TouchDevice.Id, temp.Position);
            ((TouchCanvas)dobj).glControl.Invalidate();
        }

        public static readonly DependencyProperty TouchUpPointProperty
           = DependencyProperty.Register("TouchUpPoint", typeof(TouchPoint), typeof(TouchCanvas),
            new PropertyMetadata(null, OnTouchUpPointChanged));

        public ShapeCollection ShapeCollection
        {
            get { return (ShapeCollection)this.GetValue(ShapeCollectionProperty); }
            set { this.SetValue(ShapeCollectionProperty, value); }
        }

        /// <summary>
        /// Only assigning a different collection repaints; this class does not subscribe to changes
        /// inside ShapeCollection.
        /// </summary>
        private static void OnShapeCollectionChanged(object dobj, DependencyPropertyChangedEventArgs args)
        {
            ((TouchCanvas)dobj).glControl.Invalidate();
        }

        public static readonly DependencyProperty ShapeCollectionProperty
            = DependencyProperty.Register("ShapeCollection", typeof(ShapeCollection), typeof(TouchCanvas),
            new PropertyMetadata(null, OnShapeCollectionChanged));

        public System.Collections.Generic.IEnumerable<Text> Texts
        {
            get { return (System.Collections.Generic.IEnumerable<Text>)this.GetValue(TextsProperty); }
            set { this.SetValue(TextsProperty, value); }
        }

        private static void OnTextsPropertyChanged(DependencyObject dobj, DependencyPropertyChangedEventArgs args)
        {
            // 기존에 바인딩 되어 있던 ObservableCollection에 있는 Change Notification을 더함.
            // The handler is the canvas's own method, so the one added for the old collection is
            // the one removed from it.
            NotifyCollectionChangedEventHandler handler = ((TouchCanvas)dobj).OnTextsCollectionChanged;

            // Detaching from the old collection stops a replaced collection from still repainting.
            // Both values must implement INotifyCollectionChanged, or the cast throws.
            if (args.OldValue != null)
            {
                ((INotifyCollectionChanged)args.OldValue).CollectionChanged -= handler;
            }
            if (args.NewValue != null)
            {
                ((INotifyCollectionChanged)args.NewValue).CollectionChanged += handler;
            }
        }

        /// <summary>
        /// A change in the texts repaints the control, which draws them in Draw.
        /// </summary>
        private void OnTextsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            glControl.Invalidate();
        }

        public static readonly DependencyProperty TextsProperty
            = DependencyProperty.Register("Texts", typeof(System.Collections.Generic.IEnumerable<Text>), typeof(TouchCanvas),
            new PropertyMetadata(null, OnTextsPropertyChanged));

        /// <summary>
        /// Set by Space and consumed by the next Draw, which resets it.
        /// </summary>
        bool clearFlag;
        /// <summary>
        /// Keys other than Space are ignored.
        /// </summary>
        protected override void GLControl_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.Space:
                    clearFlag = true;
                    glControl.Invalidate();
                    break;
            }
        }

        /// <summary>
        /// glControl is placed in TouchCanvasHost only after GLControl_Initialize has run.
        /// </summary>
        private void InitializeTouchCanvasHost(object sendor, System.EventArgs e)
        {
            GLControl_Initialize();
            TouchCanvasHost.Child = glControl;
        }

        /// <summary>
        /// A clearing frame draws no shapes, touch points or text. They reappear on the following
        /// repaint, except touch state removed by Clear.
        /// </summary>
        protected override void Draw()
        {
            if (clearFlag)
            {
                touchPointHandler.Clear();
                clearFlag = false;
            }
            else
            {
                DrawShape();
                DrawTouchPoint();
                DrawText();
            }
        }

        /// <summary>
        /// Each shape kind is walked up to its NumberOf count, and null entries are skipped. Fill,
        /// border and colour brushes are cast to SolidColorBrush, so ToBrush must return one.
        /// Polygon points are split into parallel X and Y arrays for DrawPolygon.
        /// </summary>
        private void DrawShape()
        {
            if (ShapeCollection == null)
                return;

            for (int i = 0; i < ShapeCollection.NumberOfPolygons; i++)
            {
                var shape = ShapeCollection.Polygons[i];

                if (shape != null)
                    DrawPolygon(shape.Points.Select(pts => pts.X).ToArray(),
                                shape.Points.Select(pts => pts.Y).ToArray(),
                                shape.NumberOfSides,
                                (System.Windows.Media.SolidColorBrush)shape.Fill.ToBrush(),
                                (System.Windows.Media.SolidColorBrush)shape.Border.ToBrush(),
                                shape.BorderThickness);
            }

            for (int i = 0; i < ShapeCollection.NumberOfCircles; i++)
            {
                var shape = ShapeCollection.Circles[i];

                if (shape != null)
                    DrawCircle(shape.Center.X, shape.Center.Y,
                               shape.Radius,
                               (System.Windows.Media.SolidColorBrush)shape.Fill.ToBrush(),
                               (System.Windows.Media.SolidColorBrush)shape.Border.ToBrush(),
                               shape.BorderThickness);
            }

            for (int i = 0; i < ShapeCollection.NumberOfLines; i++)
            {
                var shape = ShapeCollection.Lines[i];
                if (shape != null)
                    DrawLine(shape.StartPoint.X, shape.StartPoint.Y,
                             shape.EndPoint.X, shape.EndPoint.Y,
                             (System.Windows.Media.SolidColorBrush)shape.Color.ToBrush(),
                             shape.Thickness);
            }

            for (int i = 0; i < ShapeCollection.NumberOfPoints; i++)
            {
                var shape = ShapeCollection.Points[i];
                if (shape != null)
                    DrawPoint(shape.X, shape.Y,
                              (System.Windows.Media.SolidColorBrush)shape.Color.ToBrush(),
                              shape.Thickness);
            }
        }

        /// <summary>
        /// Count() enumerates the sequence once before the loop enumerates it again. Locations are
        /// truncated to whole pixels, and FontColor must be a SolidColorBrush.
        /// </summary>
        private void DrawText()
        {
            if (Texts == null || Texts.Count() == 0)
                return;

            foreach(var text in Texts)
            {
                DrawText(text.Content, (int)text.Location.X, (int)text.Location.Y, text.Font, text.FontSize, (System.Windows.Media.SolidColorBrush)text.FontColor);
            }
        }
    }
}
