/*
 * Holds the key and user typed into a form; DataAnnotations validation rejects either one when
 * null or empty and shows its German message.
 */
using System.ComponentModel.DataAnnotations;

namespace SpickzettelClient.Components.Data;

public class WelcomeModel
{
    [Required(ErrorMessage = "Bitte geben Sie Ihren Geschäftsschlüssel ein.")]
    public string Key { get; set; } = null!;
    
    [Required(ErrorMessage = "Bitte geben Sie Ihren eindeutigen Benutzernamen oder Email ein.")]
    public string User { get; set; } = null!;
}
