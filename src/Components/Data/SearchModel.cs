/*
 * Carries one optional search text, which may be null.
 */
namespace SpickzettelClient.Components.Data;

public class SearchModel
{
    public string? Text { get; set; }
}
