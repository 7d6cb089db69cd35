/*
 * Shows a given image under a given page title.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Layouts;

namespace SpickzettelClient;

public partial class ImagePage : ContentPage
{
    public ImagePage(string title, ImageSource source)
	{
        InitializeComponent();

        this.Title = title;
        // FullImage is created by InitializeComponent, so this must come after it.
        FullImage.Source = source;
    }
}
