using System;
using System.Runtime.InteropServices;

namespace GeneralAlgorithmPlatform.Win32
{
    public static class OpenGL32
    {
        /// <summary>
        /// Builds display lists listBase to listBase + count - 1 from the glyphs of the font
        /// selected into hdc.
        /// </summary>
        [DllImport("opengl32.dll")]
        public static extern bool wglUseFontBitmaps(IntPtr hdc, uint first, uint count, uint listBase);
    }
}
