using System.Windows;

// PreviewControl sets DefaultStyleKey: its default style lives in this assembly's Themes/Generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
