using System.Windows;

// The library has no theme-specific resources; its generic theme (Themes/Generic.xaml) holds the
// default style of ImageDataList.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
