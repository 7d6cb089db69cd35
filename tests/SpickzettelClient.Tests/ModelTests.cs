/*
 * Checks the models and helpers on their own, without server or screen: list indexing, foreground
 * colour, tab order and sign-in validation.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.Configuration;
using SpickzettelClient.Components.Data;
using SpickzettelClient.Components.Services;

namespace SpickzettelClient.Tests;

public class ModelTests
{
    [Fact]
    public void PopulateListPairsLabelsWithValuesSortedAndDistinct()
    {
        // An empty configuration suffices for indexing.
        var service = new ListIndexingService(new ConfigurationBuilder().Build());
        // The first column is the label and the second the value, later columns are dropped, and
        // the repeated Zebra row collapses into one entry.
        var rows = new[] { "Zebra\tZ-9\tab\tskipped", "apfel\tA-1", "Zebra\tZ-9", "Birne\tb-2\tKiwi" };

        service.PopulateList("Obst", string.Join(Environment.NewLine, rows));
        // Empty text adds no list, so only "Obst" and "Mehr" remain.
        service.PopulateList("Leer", string.Empty);
        service.PopulateList("Mehr", "Pflaume\tP-3");

        Assert.Equal(["Obst", "Mehr"], service.StoreLists.Select(l => l.Name));
        // Entries sort by the lower-cased value that leads each tuple, while label and value keep
        // their case.
        Assert.Equal([("a-1", "apfel", "A-1"), ("b-2", "Birne", "b-2"), ("z-9", "Zebra", "Z-9")], service.StoreLists[0].Set);
    }

    [Fact]
    public void ForegroundIsBlackOnLightAndWhiteOnDark()
    {
        Assert.Equal(Colors.Black, Color.FromArgb("#ffff00").GetForegroundColor());
        Assert.Equal(Colors.White, Color.FromArgb("#1a237e").GetForegroundColor());
    }

    [Fact]
    public void TabsSortByNameIgnoringCaseWithNullFirst()
    {
        var tabs = new List<TabModel?> { new() { Name = "beta" }, null, new() { Name = "Gamma" }, new() { Name = "alpha" } };

        tabs.Sort();

        Assert.Equal([null, "alpha", "beta", "Gamma"], tabs.Select(t => t?.Name));
        // Any tab sorts after null.
        Assert.True(tabs[1]!.CompareTo(null) > 0);
        // Names that differ only in case compare equal.
        Assert.Equal(0, tabs[1]!.CompareTo(new TabModel { Name = "ALPHA" }));
    }

    [Fact]
    public void WelcomeModelRequiresKeyAndUser()
    {
        var model = new WelcomeModel();
        var results = new List<ValidationResult>();

        Assert.False(Validator.TryValidateObject(model, new ValidationContext(model), results, true));

        Assert.Equal(["Bitte geben Sie Ihren Geschäftsschlüssel ein.", "Bitte geben Sie Ihren eindeutigen Benutzernamen oder Email ein."], results.Select(r => r.ErrorMessage));
    }
}
