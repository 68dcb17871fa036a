// Stand-in for OpenTK's GLControl (the OpenTK.GLControl package, which no registry here serves).
// A plain Windows Forms control that lets the library's canvases build: it creates no OpenGL
// context, so MakeCurrent and SwapBuffers do nothing. On Windows the real OpenTK.GLControl
// assembly takes its place.
using System.Windows.Forms;
using OpenTK.Graphics;

namespace OpenTK
{
    public class GLControl : UserControl
    {
        public GLControl(GraphicsMode mode, int major, int minor, GraphicsContextFlags flags)
        {
        }

        public void MakeCurrent()
        {
        }

        public void SwapBuffers()
        {
        }
    }
}
