/*
 * Declares the gdi32 calls for making a font, selecting it into a device context and freeing it.
 */
using System;
using System.Runtime.InteropServices;

namespace GeneralAlgorithmPlatform.Win32
{
    public static class Gdi32
    {
        [DllImport("gdi32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr CreateFont(int height, int width, int escapement, int orientation, uint weight,
            uint italic, uint underline, uint strikeOut, uint charSet, uint outputPrecision, uint clipPrecision,
            uint quality, uint pitchAndFamily, string faceName);

        /// <summary>
        /// Returns the object that was selected before, which can be selected back so the new font
        /// is no longer in use when it is deleted.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr gdiObject);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr gdiObject);
    }
}
