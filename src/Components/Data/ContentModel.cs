/*
 * Groups the identity data and the ordered buttons for one store.
 */
namespace SpickzettelClient.Components.Data;

public class ContentModel
{
    public IdentityModel Identity { get; set; } = new();
    public List<ButtonModel> Buttons { get; set; } = new();
}
