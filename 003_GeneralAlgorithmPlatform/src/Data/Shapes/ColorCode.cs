/*
 * Named drawing colors as an int-backed enum; Transparent is listed first, so it is zero and the
 * default value of any ColorCode field.
 */
namespace GeneralAlgorithmPlatform.Data.Shapes
{
    public enum ColorCode
    {
        Transparent,

        Black,
        Gray,
        White,

        Red,
        Maroon,
        Pink,

        Yellow,
        Orange,
        Gold,

        Green,
        Olive,
        Lime,

        Blue,
        NavyBlue,
        RoyalBlue,

        Cyan,
        Aquamarine,
        Teal,

        Purple,
        Plum,
        Indigo
    }
}
