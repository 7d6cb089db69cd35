/*
 * Describes a tab with its file, publish flag and barcodes, and orders tabs by name.
 */
namespace SpickzettelClient.Components.Data;

public class TabModel : IComparable<TabModel>
{
    public long Id { get; set; }
    public string Name { get; set; } = "Tab";
    public string FileName { get; set; } = string.Empty;
    public string FileType { get; set; } = string.Empty;
    public bool Published { get; set; } = false;
    public List<BarcodeModel> Barcodes { get; set; } = [];
    /// <summary>
    /// Names are compared in the current culture ignoring case, so "milk" and "Milk" compare as 0;
    /// a null other sorts this tab after it.
    /// </summary>
    public int CompareTo(TabModel? other)
    {
        if (ReferenceEquals(this, other))
        {
            return 0;
        }
        if (ReferenceEquals(null, other))
        {
            return 1;
        }
        return string.Compare(Name, other.Name, StringComparison.CurrentCultureIgnoreCase);
    }
}
