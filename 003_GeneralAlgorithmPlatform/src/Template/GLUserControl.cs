using System;
using System.Windows;
using System.Windows.Media;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using OpenTK;
using Color = System.Windows.Media.Color;
using GeneralAlgorithmPlatform.Win32;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Controls;

namespace GeneralAlgorithmPlatform.Template
{
    //This class uses the Graphics.GLControl and a Microsoft.Win32 framework
    public abstract class GLUserControl : System.Windows.Controls.UserControl
    {
        //Initialize values for other functions
        protected GLControl glControl;
        /// <summary>
        /// Virtual resolution that shape coordinates are given in; each drawing method maps them
        /// linearly onto the current client size, e.g. x 16384 of 32768 on an 800 px wide view
        /// lands at 400.
        /// </summary>
        protected int horizontalResolution, verticalResolution;
        /// <summary>
        /// Read only by GLControl_Initialize, so changing it afterwards has no effect on the
        /// registered key handlers.
        /// </summary>
        protected bool listenKeyEvents;

        /// <summary>
        /// Called between the background fill and SwapBuffers, with the GL context already current.
        /// </summary>
        protected abstract void Draw();

        /// <summary>
        /// Does not create the GL control; GLControl_Initialize must run before any drawing or
        /// event handling, since every member touching glControl assumes it exists.
        /// </summary>
        public GLUserControl(int horizontalResolution, int verticalResolution, bool listenKeyEvents)
        {
            this.horizontalResolution = horizontalResolution;
            this.verticalResolution = verticalResolution;
            this.listenKeyEvents = listenKeyEvents;
        }

        //Called in the modules if the canvas is initialized
        //Somehow many functions do not work if the 2D-Canvas loads the functions and methods itself in the constructor
        //So they are called externally
        protected void GLControl_Initialize()
        {
            //Initialize glControl with 32bit graphics mode and OpenGL 2.0 context with no flags
            glControl = new GLControl(new GraphicsMode(32, 24), 2, 0, GraphicsContextFlags.Default);
            //Fill glControl into parent window
            glControl.Dock = DockStyle.Fill;

            //glControl event initialization
            glControl.Load += GLControl_Load; //Function called if the glControl is loaded
            // Paint and Resize both call MakeCurrent, so they only work after the control has a
            // window handle.
            glControl.Paint += GLControl_Paint; //Function called if the glControl is rendered
            glControl.Resize += GLControl_Resize; //Function called if the glControl is resized

            //Register KeyEvents
            if (listenKeyEvents)
            {
                // Handlers are only attached here; overriding the key methods does nothing unless
                // listenKeyEvents was true at initialisation.
                glControl.KeyDown += GLControl_KeyDown;
                glControl.KeyPress += GLControl_KeyPress;
                glControl.KeyUp += GLControl_KeyUp;
            }
        }

        #region glControl events

        /// <summary>
        /// Empty hook for subclasses; the base class does no setup on load.
        /// </summary>
        protected virtual void GLControl_Load(object sendor, EventArgs e)
        {

        }

        /// <summary>
        /// Base paint uses this class's own private Render; a subclass that hides Render must
        /// override this handler as well to reach its version.
        /// </summary>
        protected virtual void GLControl_Paint(object sendor, System.Windows.Forms.PaintEventArgs e)
        {
            Render();
        }

        /// <summary>
        /// The projection is rebuilt on every resize so that one unit stays one pixel of the
        /// current client area.
        /// </summary>
        protected virtual void GLControl_Resize(object sensor, EventArgs e)
        {
            SetupViewport();
        }

        #endregion

        #region glControl methods

        /// <summary>
        /// Order matters: the background quad is drawn first so that Draw paints on top of it, and
        /// the swap comes last so that a half-drawn frame is never shown.
        /// </summary>
        private void Render()
        {
            //Set the target glControl as rendering target
            glControl.MakeCurrent();

            //Draw the background by clearing the back buffer
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
            //Load an identity 4x4 matrix as start for transformation stacking
            GL.LoadIdentity(); //Reset rotation/scaling

            //If the canvas has a background, fill it with this color
            var brushBackground = (Background as SolidColorBrush) ?? Brushes.White;
            // A missing or non-solid Background brush is drawn as white.
            DrawBackground(brushBackground);

            //Draw the shapes
            Draw();

            //Swap the back buffer to display it
            glControl.SwapBuffers();
        }

        /// <summary>
        /// Ortho uses bottom = Height and top = 0, so y grows downward as in window coordinates;
        /// the shape drawing methods rely on this mapping.
        /// </summary>
        private void SetupViewport()
        {
            //Set the target glControl as rendering target
            glControl.MakeCurrent();

            //Switch to projection
            GL.MatrixMode(MatrixMode.Projection);
            //Load an identity 4x4 matrix as start for transformation stacking
            GL.LoadIdentity(); //Reset rotation/scaling
            //Brings 0, 0 to top left (glControl.Width on the right is no a mistake)
            GL.Ortho(0, glControl.Width, glControl.Height, 0, 0, 1); //Set Pixelspace

            //Reset the view size
            GL.Viewport(0, 0, glControl.Width, glControl.Height);

            //Switch to modelview and reset transformations to a base state
            GL.MatrixMode(MatrixMode.Modelview);
            //Disable the depth test (Z buffer), only 2D
            GL.Disable(EnableCap.DepthTest);
            //Enable the blend function for transparency
            GL.Enable(EnableCap.Blend);
            //Set the blend function for the transparency
            GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);
        }

        #endregion

        #region KeyEvents

        //Occures if the user pressed a key
        protected virtual void GLControl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            
        }

        //Occures if a pressed key has an output, which can be used as char
        protected virtual void GLControl_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            
        }

        //Occures if the user releases a key
        protected virtual void GLControl_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            
        }

        #endregion

        #region OpenGL-drawing methods

        /// <summary>
        /// Draws the background of the canvas
        /// </summary>
        /// <param name="brush">The brush to fill the background</param>
        protected void DrawBackground(SolidColorBrush brush)
        {
            #region Get the size of the glControl as local variable to avoid race conditions and crossthreading issues
            //Get the size of the glControl as local variable to avoid race conditions and crossthreading issues
            var glControlWidth = glControl.ClientSize.Width;
            // Byte color components are passed to Color3, which OpenTK maps to the unsigned byte
            // overload, so 255 is full intensity.
            var glControlHeight = glControl.ClientSize.Height; 
            #endregion

            //Use rectangle instead of per-pixel drawing to speed up the drawing
            GL.Color3(brush.Color.R, brush.Color.G, brush.Color.B);
            // Covers the whole client area in pixel space; this depends on the projection that
            // SetupViewport set up.
            GL.Begin(PrimitiveType.Quads);
            GL.Vertex2(0, 0);
            GL.Vertex2(glControlWidth, 0);
            GL.Vertex2(glControlWidth, glControlHeight);
            GL.Vertex2(0, glControlHeight);
            GL.End();
        }

        /// <summary>
        /// Draws the point
        /// </summary>
        /// <param name="pointX">X-coordinate of the point</param>
        /// <param name="pointY">Y-coordinate of the point</param>
        /// <param name="brush">The brush to draw the point</param>
        /// <param name="thickness">The thickness of the point</param>
        protected void DrawPoint(int pointX, int pointY, SolidColorBrush brush, int thickness)
        {
            #region Get the size of the glControl as local variable to avoid race conditions and crossthreading issues
            //Get the size of the glControl as local variable to avoid race conditions and crossthreading issues
            var glControlWidth = glControl.ClientSize.Width;
            // A zero size collapses every point to the origin rather than failing.
            var glControlHeight = glControl.ClientSize.Height;
            #endregion

            //Save the state of the points before changing it
            GL.PushAttrib(AttribMask.EnableBit);

            // Point size and color are not part of EnableBit, so PopAttrib does not restore them;
            // later draws inherit this color and size.
            GL.Color3(brush.Color.R, brush.Color.G, brush.Color.B);
            // thickness is in pixels and is not scaled with the view.
            GL.PointSize(thickness);
            GL.Begin(PrimitiveType.Points);

            //Due to the known resolution and the current size of the canvas, values can be resized as displayed on the canvas
            var x = pointX / (double)horizontalResolution * glControlWidth;
            // With a verticalResolution of 0 the division gives infinity or NaN instead of
            // throwing, because the operand is a double.
            var y = pointY / (double)verticalResolution * glControlHeight;
            GL.Vertex2(x, y);

            GL.End();

            //Get the state of the point back
            GL.PopAttrib();
        }

        /// <summary>
        /// Draws th line
        /// </summary>
        /// <param name="startX">X-coordinate of the start point</param>
        /// <param name="startY">Y-coordinate of the start point</param>
        /// <param name="endX">X-coordinate of the end point</param>
        /// <param name="endY">Y-coordinate of the end point</param>
        /// <param name="brush">The brush to draw the line</param>
        /// <param name="thickness">The thickness of the line</param>
        protected void DrawLine(int startX, int startY, int endX, int endY, SolidColorBrush brush, int thickness)
        {
            #region Get the size of the glControl as local variable to avoid race conditions and crossthreading issues
            //Get the size of the glControl as local variable to avoid race conditions and crossthreading issues
            var glControlWidth = glControl.ClientSize.Width;
            // Width and height are read once so that both endpoints use the same scale.
            var glControlHeight = glControl.ClientSize.Height;
            #endregion

            //Save the state of the lines before changing it
            GL.PushAttrib(AttribMask.EnableBit);

            GL.Color3(brush.Color.R, brush.Color.G, brush.Color.B);
            // LineWidth is likewise not saved by the EnableBit push, so it stays set for later
            // drawing.
            GL.LineWidth(thickness);
            // Two vertices in a LineStrip draw a single segment.
            GL.Begin(PrimitiveType.LineStrip);

            //Due to the known resolution and the current size of the canvas, values can be resized as displayed on the canvas
            var x = startX / (double)horizontalResolution * glControlWidth;
            var y = startY / (double)verticalResolution * glControlHeight;
            GL.Vertex2(x, y);

            x = endX / (double)horizontalResolution * glControlWidth;
            y = endY / (double)verticalResolution * glControlHeight;
            GL.Vertex2(x, y);

            GL.End();

            //Get the state of the lines back
            GL.PopAttrib();
        }

        /// <summary>
        /// Draws the circle
        /// </summary>
        /// <param name="centerX">X-coordinate of the circlecenter</param>
        /// <param name="centerY">Y-coordinate of the circlecenter</param>
        /// <param name="radius">Circlradius</param>
        /// <param name="fill">The brush to fill the circle</param>
        /// <param name="border">The brush to draw and fill the border</param>
        /// <param name="borderThickness">The thickness of the border</param>
        protected void DrawCircle(int centerX, int centerY, int radius, SolidColorBrush fill, SolidColorBrush border, int borderThickness)
        {
            #region Get the size of the glControl as local variable to avoid race conditions and crossthreading issues
            var glControlWidth = glControl.ClientSize.Width;
            // Only the center is scaled per axis; the radius uses the horizontal scale, so the
            // circle stays round in pixels but covers a different vertical share of the view when
            // the aspect ratio differs from the virtual one.
            var glControlHeight = glControl.ClientSize.Height;
            #endregion

            #region Due to the known resolution and the current size of the canvas, values can be resized as displayed on the canvas
            var x0 = centerX / (double)horizontalResolution * glControlWidth;
            var y0 = centerY / (double)verticalResolution * glControlHeight;
            // Example: radius 1024 at width 800 gives 1024 / 32768 * 800 = 25 px.
            var resizedRadius = radius / (double)horizontalResolution * glControlWidth;
            #endregion

            //Save the state of the circles before changing it
            GL.PushAttrib(AttribMask.EnableBit);
            // The width only affects the border strip drawn below, not the filled fan.
            GL.LineWidth(borderThickness);
            // The fan's first vertex is the rim point at angle 0, not the center; this still
            // covers the disc because the outline is convex.
            GL.Begin(PrimitiveType.TriangleFan);

            #region Draw circle
            //Fill the circle
            GL.Color3(fill.Color.R, fill.Color.G, fill.Color.B);
            // 360 one-degree steps; the extra vertex after the loop closes the outline back at
            // angle 0.
            for (var i = 0; i < 360; i++)
            {
                var angle = Math.PI * i / 180.0;
                GL.Vertex2(x0 + Math.Cos(angle) * resizedRadius, y0 + Math.Sin(angle) * resizedRadius);
            }
            // Repeats the first rim vertex so that the last wedge and the border close without a
            // gap.
            GL.Vertex2(x0 + resizedRadius, y0);
            GL.End();

            //Draw the border of the circle, while TriangleFan is somehow cream 
            GL.Begin(PrimitiveType.LineStrip);
            //Draw the border
            GL.Color3(border.Color.R, border.Color.G, border.Color.B);
            // The same vertices are drawn again as a LineStrip so the border color outlines the
            // fill.
            for (var i = 0; i < 360; i++)
            {
                var angle = Math.PI * i / 180.0;
                GL.Vertex2(x0 + Math.Cos(angle) * resizedRadius, y0 + Math.Sin(angle) * resizedRadius);
            }
            GL.Vertex2(x0 + resizedRadius, y0);
            GL.End();
            #endregion

            //Get the state of the circle back
            GL.PopAttrib();
        }

        /// <summary>
        /// Draws the polygon
        /// </summary>
        /// <param name="pointX">Array of the X-coordinates</param>
        /// <param name="pointY">Array of the Y-coordinates</param>
        /// <param name="numberOfSides">Number of sides of the polygon (<c>pointX.Length == pointY.Length == numberOfSides</c>) must be true!</param> 
        /// <param name="fill">The brush to fill the polygon</param>
        /// <param name="border">The brush to draw and fill the border</param>
        /// <param name="borderThickness">The thickness of the border</param>
        protected void DrawPolygon(int[] pointX, int[] pointY, int numberOfSides, SolidColorBrush fill, SolidColorBrush border, int borderThickness)
        {
            #region Get the size of the glControl as local variable to avoid race conditions and crossthreading issues
            // numberOfSides must not exceed either array length, or the indexing throws; concave
            // polygons fill wrongly because a fan is used.
            var glControlWidth = glControl.ClientSize.Width;
            var glControlHeight = glControl.ClientSize.Height;
            #endregion

            //Save the state of the polygons before changing it
            GL.PushAttrib(AttribMask.EnableBit);
            GL.LineWidth(borderThickness);
            // The fan starts at the first vertex, so the fill is only correct for polygons that
            // are convex or star-shaped around that vertex.
            GL.Begin(PrimitiveType.TriangleFan);

            #region Draw Polygon
            //Fill the polygon
            GL.Color3(fill.Color.R, fill.Color.G, fill.Color.B);
            //Due to the known resolution and the current size of the canvas, values can be resized as displayed on the canvas
            for (var i = 0; i < numberOfSides; i++)
            {
                var x = pointX[i] / (double)horizontalResolution * glControlWidth;
                var y = pointY[i] / (double)verticalResolution * glControlHeight;
                GL.Vertex2(x, y);
            }

            // Guards the closing vertex so that an empty polygon does not index pointX[0].
            if (numberOfSides > 0)
            {
                var x = pointX[0] / (double)horizontalResolution * glControlWidth;
                var y = pointY[0] / (double)verticalResolution * glControlHeight;
                GL.Vertex2(x, y);
            }
            GL.End();

            //Draw the border of the polygon, while Polygon is somehow cream 
            GL.Begin(PrimitiveType.LineStrip);
            //Draw Polygon
            GL.Color3(border.Color.R, border.Color.G, border.Color.B);
            //Due to the known resolution and the current size of the canvas, values can be resized as displayed on the canvas
            for (var i = 0; i < numberOfSides; i++)
            {
                var x = pointX[i] / (double)horizontalResolution * glControlWidth;
                var y = pointY[i] / (double)verticalResolution * glControlHeight;
                GL.Vertex2(x, y);
            }

            // Closes the outline back to the first vertex; with zero sides nothing is emitted.
            if (numberOfSides > 0)
            {
                var x = pointX[0] / (double)horizontalResolution * glControlWidth;
                var y = pointY[0] / (double)verticalResolution * glControlHeight;
                GL.Vertex2(x, y);
            }
            GL.End();
            #endregion

            //Get the state of the polygon back
            GL.PopAttrib();
        }

        /// <summary>
        /// Writes the Text
        /// </summary>
        /// <param name="text">Content to write</param>
        /// <param name="locationX">X-coordinate of the text</param>
        /// <param name="locationY">Y-coordinate of the text</param>
        /// <param name="font">Fontname</param>
        /// <param name="fontSize">Size of the font in pt</param>
        /// <param name="fontColor">Color of the text in brush</param>
        protected void DrawText(string text, int locationX, int locationY, string font, float fontSize, SolidColorBrush fontColor)
        {
            #region Due to lacks of the OpenGL implementation, the location of the text needs to fixed manually
            #region Get the size of the glControl as local variable to avoid race conditions and crossthreading issues
            //Get the size of the glControl as local variable to avoid race conditions and crossthreading issues
            var glControlWidth = glControl.ClientSize.Width;
            var glControlHeight = glControl.ClientSize.Height;
            #endregion
            // Text uses the raw locationX and Y values without scaling from the virtual
            // resolution, and Y is flipped because the text projection below puts 0 at the bottom.
            int locationXPos = locationX, locationYPos = glControlHeight - locationY; 
            #endregion

            //Create or get Fontbitmap
            var fontSizePX = (int)(fontSize * 16f / 12f); //Converts the fontsize in pt into fontsize in px with (fontSize * 96 / 72 = fontSize * 16/12)
            // Builds or reuses glyph display lists for this font and pixel size; the returned
            // entry's ListBase is set below.
            var fontBitmapEntry = FontBitmap.CreateFontBitmapEntry(glControl, font, fontSizePX);

            //Update projection
            #region OpenGL drawing
            GL.MatrixMode(MatrixMode.Projection);

            //Push matrix and set it to identity
            GL.PushMatrix();
            // Projection and modelview are pushed so the bottom-up text projection does not
            // disturb the top-down one used for shapes.
            GL.LoadIdentity();

            // Bottom-left origin, as required by the flipped y computed above.
            GL.Ortho(0.0, glControlWidth, 0.0, glControlHeight, -1.0, 1.0);

            //Update modelview
            GL.MatrixMode(MatrixMode.Modelview);

            //Push matrix and set to identity 
            GL.PushMatrix();
            // RasterPos is transformed by these matrices, so both must be identity for the raster
            // position to be in pixels.
            GL.LoadIdentity();

            //Due to the known resolution and the current size of the canvas, values can be displayed
            GL.Color3(fontColor.Color.R, fontColor.Color.G, fontColor.Color.B);
            // Color is taken as the current raster color when RasterPos is called, so color must
            // be set before this call.
            GL.RasterPos2(locationXPos, locationYPos);

            //Save the state of the modelview attribute
            GL.PushAttrib(AttribMask.ListBit | AttribMask.EnableBit | AttribMask.TransformBit | AttribMask.CurrentBit);

            #region Draw font
            // Sets the color and raster position again inside the attribute push, so that the
            // raster color applies to the glyphs.
            GL.Color3(fontColor.Color.R, fontColor.Color.G, fontColor.Color.B);
            GL.Disable(EnableCap.Lighting); //Disable lightning effects to display only color setting
            GL.Disable(EnableCap.Texture2D); //Disable texture2Ds
            GL.Disable(EnableCap.DepthTest); //Disable depth display, because this is only 2D
            GL.RasterPos2(locationXPos, locationYPos); //Set the RasterPos

            // CallLists adds this base to each byte, so each byte calls its glyph's list.
            GL.ListBase(fontBitmapEntry.ListBase); //Set the base of the list

            //Convert char to byte
            var bytes = text.Select(c => (Byte)c).ToArray();
            //Write the bitmap with the parameters as above
            GL.CallLists(bytes.Length, ListNameType.Byte, bytes);
            // Characters above 255 are truncated by the byte cast and show the wrong glyph.
            GL.Flush(); //Clean the GL command buffer
            #endregion

            //Restore the states
            GL.PopAttrib();

            //Get the modelview to the old state back
            GL.PopMatrix();

            //Get the projection to the old state back
            GL.MatrixMode(MatrixMode.Projection);
            // Pops must mirror the pushes in reverse order; the mode is left as Modelview, as the
            // shape code expects.
            GL.PopMatrix();

            GL.MatrixMode(MatrixMode.Modelview);
            #endregion
        }

        #endregion
    }
}
