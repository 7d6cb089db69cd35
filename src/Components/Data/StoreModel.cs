/*
 * Describes a store by id, name and address; Content stays null until it is assigned.
 */
namespace SpickzettelClient.Components.Data;

public class StoreModel
{
    public uint Id { get; set; } = 0;
    public string Name { get; set; } = string.Empty;
    public string Address { get; set; } = string.Empty;
    public ContentModel? Content { get; set; }
}
