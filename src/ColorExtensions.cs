/*
 * Chooses black or white text for a background colour from its weighted brightness.
 */
using Microsoft.Maui.Graphics;

namespace SpickzettelClient;

public static class ColorExtensions
{
    public static Color GetForegroundColor(this Color background)
    {
        var luminance = Math.Sqrt(Math.Pow(background.Red * 255,2) * 0.299
            + Math.Pow(background.Green * 255,2) * 0.587
            + Math.Pow(background.Blue * 255,2) * 0.114);

        // White scores 255 and gets black text; pure red scores about 139 and gets white text.
        if (luminance > 186)
            return Colors.Black;
        else
            return Colors.White;
    }
}
