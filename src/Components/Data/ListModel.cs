/*
 * A named set of string triples, kept sorted and without duplicates.
 */
namespace SpickzettelClient.Components.Data;

public class ListModel
{
    public string Name { get; init; } = string.Empty;

    public SortedSet<(string, string, string)> Set { get; } = new();
}
