/*
 * Builds and caches OpenGL display lists that hold bitmap glyphs of a GDI font for a GL control's
 * device context. CreateFontBitmapEntry first looks for a cached entry with the same device
 * context, face name (ignoring case) and pixel height. On a miss it creates the font, has
 * wglUseFontBitmaps fill 255 consecutive lists, and records their base in a new FontBitmapEntry
 * kept in a static list shared by all controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GeneralAlgorithmPlatform.Win32;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;

namespace GeneralAlgorithmPlatform.Template
{
    class FontBitmapEntry
    {
        public IntPtr HDC { get; set; }
        public IntPtr HRC { get; set; }
        public string FaceName { get; set; }
        public int Height { get; set; }
        /// <summary>
        /// First of the consecutive display list names; the list at ListBase + n holds the glyph
        /// for character code n.
        /// </summary>
        public int ListBase { get; set; }
        public uint ListCount { get; set; }
    }

    class FontBitmap
    {
        #region Fields
        private static readonly List<FontBitmapEntry> entries;
        #endregion

        #region Constructors
        static FontBitmap()
        {
            entries = new List<FontBitmapEntry>();
        }
        #endregion

        #region Methods
        public static FontBitmapEntry CreateFontBitmapEntry(GLControl control, string faceName, int height)
        {
            var hdc = User32.GetDeviceContextHandle(control.Handle);

            // Both HDC and HRC are compared with the device context, because a new entry stores
            // that same handle in both fields.
            var existingEntries = from e in entries
                                  where e.HDC == hdc && e.HRC == hdc &&
                                        string.Equals(e.FaceName, faceName, StringComparison.OrdinalIgnoreCase) &&
                                        e.Height == height
                                  select e;

            if (existingEntries.Any())
            {
                return existingEntries.First();
            }

            var fontHandle = Gdi32.CreateFont(
                height, 0, 0, 0, (uint)FontWeight.DontCare, 0, 0, 0, (uint)CharSet.Default, (uint)FontPrecision.OutlineOnly, 0,
                (uint)FontQuality.ClearType, (uint)FontPitch.Variable | (uint)FontFamily.DontCare, faceName);

            // The font must stay selected in the device context while the glyph bitmaps are
            // generated; afterwards the previous object is restored and the font deleted.
            var fontOldHandle = Gdi32.SelectObject(hdc, fontHandle);
            // The lists are generated in whichever GL context is current, so the caller must have
            // made the control's context current. One list is reserved for each glyph below.
            var listBase = GL.GenLists(255);

            // Characters 0 through 254 map to lists ListBase through ListBase + 254, so 'A' (65)
            // is drawn by list ListBase + 65.
            OpenGL32.wglUseFontBitmaps(hdc, 0u, 255u, (uint)listBase);
            Gdi32.SelectObject(hdc, fontOldHandle);
            Gdi32.DeleteObject(fontHandle);

            var entry = new FontBitmapEntry
                            {
                                HDC = hdc,
                                HRC = hdc,
                                FaceName = faceName,
                                Height = height,
                                ListBase = listBase,
                                ListCount = 255u
                            };
            entries.Add(entry);
            return entry;
        } 
        #endregion
    }
}
