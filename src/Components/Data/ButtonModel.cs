/*
 * Describes a button with its label, hex colour, tabs and a published flag.
 */
namespace SpickzettelClient.Components.Data;

public class ButtonModel
{
    public string Text { get; set; } = string.Empty;
    public string Color { get; set; } = "#ffff00";
    public List<TabModel> Tabs { get; set; } = new();
    public bool Published { get; set; } = false;
}
