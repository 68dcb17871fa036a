/*
 * Holds one piece of text to draw as a shape: its string, position, font name, size and brush. The
 * constructor stores each argument as given, with no checks, and every property can be changed
 * afterwards.
 */
using System.Windows.Media;
using System.Windows;

namespace GeneralAlgorithmPlatform.Data
{
    public class Text : Shapes.IShape
    {
        /// <summary>
        /// Font defaults to "Arial", and fontSize defaults to 12.
        /// </summary>
        public Text(string content, Point location, Brush fontColor, int fontSize = 12, string font = "Arial")
        {
            Content = content;
            Location = location;
            Font = font;
            FontSize = fontSize;
            FontColor = fontColor;
        }

        public string Content { get; set; }
        public Point Location { get; set; }
        public string Font { get; set; }
        public int FontSize { get; set; }
        public Brush FontColor { get; set; }
    }
}
