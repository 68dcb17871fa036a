namespace GeneralAlgorithmPlatform.Template
{
    /// <summary>
    /// The GDI font constants that FontBitmap passes to Gdi32.CreateFont.
    /// </summary>
    public enum FontWeight : uint
    {
        DontCare = 0
    }

    public enum CharSet : uint
    {
        Default = 1
    }

    public enum FontPrecision : uint
    {
        OutlineOnly = 8
    }

    public enum FontQuality : uint
    {
        ClearType = 5
    }

    public enum FontPitch : uint
    {
        Variable = 2
    }

    public enum FontFamily : uint
    {
        DontCare = 0
    }
}
