/*
 * Holds a short name, two motto lines and an enum whose single member is also its default value.
 */
namespace SpickzettelClient.Components.Data;

public class IdentityModel
{
    public string ShortName { get; set; } = string.Empty;
    public string Motto1 { get; set; } = string.Empty;
    public string Motto2 { get; set; } = string.Empty;

    public Identity Identity { get; set; }
}

public enum Identity
{
    Torrarex
}
