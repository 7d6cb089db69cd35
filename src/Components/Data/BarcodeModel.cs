/*
 * Holds a barcode value with its text and an optional file name.
 */
namespace SpickzettelClient.Components.Data;

public class BarcodeModel
{
    public string Text { get; set; } = null!;
    public string Barcode { get; set; } = null!;

    public string? FileName { get; set; }
}
