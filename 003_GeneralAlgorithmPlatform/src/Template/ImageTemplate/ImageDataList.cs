/*
 * Adds a HeaderedItemsControl whose default style key is its own type, so its look comes from a
 * style keyed by ImageDataList. It also adds an ItemsSource coercion that returns the value
 * unchanged.
 */
using System.Windows;
using System.Windows.Controls;

namespace GeneralAlgorithmPlatform.Template.ImageTemplate
{
    public class ImageDataList : HeaderedItemsControl
    {
        static ImageDataList()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageDataList),
                            new FrameworkPropertyMetadata(typeof(ImageDataList)));

            ItemsControl.ItemsSourceProperty.OverrideMetadata(typeof(ImageDataList),
                new FrameworkPropertyMetadata(null, CoerceItemsSource));
        }

        private static object CoerceItemsSource(DependencyObject d, object baseValue)
        {
            return baseValue;
        }
    }
}
