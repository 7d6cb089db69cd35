/*
 * Signs in with the key and user, lets StoreService fetch or load the shop, and re-indexes the
 * shop's text tabs into ListIndexingService whenever that content is new. It then builds one
 * coloured button per published shop button. Tapping a button lists its published tabs, and
 * tapping a tab lists its barcodes and opens image tabs on a pushed ImagePage. Each level clears
 * the views below it, so stale tabs or barcodes never stay. Search reads only the lists indexed at
 * the last new sign-in.
 */
using System.ComponentModel.DataAnnotations;
using SpickzettelClient.Components.Data;
using SpickzettelClient.Components.Services;

namespace SpickzettelClient;

/// <summary>
/// The app's one screen: signs in, shows the shop's buttons, tabs and barcodes, opens images and
/// searches the shop's lists.
/// </summary>
public partial class MainPage : ContentPage
{
    /// <summary>
    /// Set by each constructor call, so it names the most recently built page; before any is built
    /// it is null despite its type.
    /// </summary>
    public static MainPage Singleton { get; private set; } = null!;

    private readonly StoreService _storeService;
    private readonly ListIndexingService _listIndexingService;
    private readonly WelcomeModel _welcomeModel = new();
    private readonly SearchModel _searchModel = new();

    public MainPage(StoreService storeService, ListIndexingService listIndexingService)
    {
        InitializeComponent();
        Singleton = this;
        _storeService = storeService;
        _listIndexingService = listIndexingService;
        SignInView.BindingContext = _welcomeModel;
        SearchEntry.BindingContext = _searchModel;
    }

    private async void OnSignInClicked(object? sender, EventArgs e)
    {
        var results = new List<ValidationResult>();
        // Passing true checks every validated property, so an empty form collects both messages;
        // valid input leaves the label empty.
        Validator.TryValidateObject(_welcomeModel, new ValidationContext(_welcomeModel), results, true);
        MessagesLabel.Text = string.Join(Environment.NewLine, results.Select(r => r.ErrorMessage));
        if (results.Count > 0)
        {
            return;
        }

        // True means new or first content, whose lists are indexed again.
        if (await _storeService.GetOnlineVersionAsync(_welcomeModel.Key, _welcomeModel.User))
        {
            // Emptied first so lists of earlier content do not stay beside the new ones; a failed
            // download keeps the lists indexed before it.
            _listIndexingService.StoreLists.Clear();
            try
            {
                // Any file type beginning with "text" counts as a list; each list takes its tab's
                // name.
                foreach (var tab in PublishedButtons().SelectMany(b => b.Tabs).Where(t => t.Published && t.FileType.StartsWith("text")))
                {
                    _listIndexingService.PopulateList(tab.Name, await _storeService.Client.GetStringAsync($"file/{tab.FileName}"));
                }
            }
            catch (HttpRequestException)
            {
                // Offline, or with the server down, the cached shop shows without its lists.
            }
        }

        // With no model or content, the binding context becomes null.
        IdentityView.BindingContext = _storeService.StoreModel?.Content?.Identity;
        ButtonsView.Clear();
        TabsView.Clear();
        BarcodesView.Clear();
        foreach (var button in PublishedButtons())
        {
            // Each foreach pass has its own button variable, so every click opens the tabs of its
            // own button.
            ButtonsView.Add(NewButton(button.Text, Color.FromArgb(button.Color), () => ShowTabs(button)));
        }
    }

    /// <summary>
    /// Gives an empty sequence when no shop or content is loaded yet.
    /// </summary>
    private IEnumerable<ButtonModel> PublishedButtons() => _storeService.StoreModel?.Content?.Buttons.Where(b => b.Published) ?? [];

    private void ShowTabs(ButtonModel button)
    {
        TabsView.Clear();
        BarcodesView.Clear();
        // Order() uses TabModel's comparison, which compares names ignoring case, so "gutscheine"
        // comes before "Lageplan".
        foreach (var tab in button.Tabs.Where(t => t.Published).Order())
        {
            TabsView.Add(NewButton(tab.Name, null, () => ShowTab(tab)));
        }
    }

    private async void ShowTab(TabModel tab)
    {
        BarcodesView.Clear();
        foreach (var barcode in tab.Barcodes)
        {
            var text = $"{barcode.Text}: {barcode.Barcode}";
            // Barcodes without a file are plain labels; those with a file become buttons that open
            // their picture.
            BarcodesView.Add(barcode.FileName is null ? new Label { Text = text } : NewButton(text, null, async () => await OpenImageAsync(barcode.Text, barcode.FileName)));
        }
        if (tab.FileType.StartsWith("image"))
        {
            await OpenImageAsync(tab.Name, tab.FileName);
        }
    }

    private async Task OpenImageAsync(string title, string fileName)
    {
        var image = await _storeService.Client.GetByteArrayAsync($"file/{fileName}");
        // The factory makes a new MemoryStream on each call, so the image can be read more than
        // once from the same bytes.
        await Navigation.PushAsync(new ImagePage(title, ImageSource.FromStream(() => new MemoryStream(image))));
    }

    private void OnSearchClicked(object? sender, EventArgs e)
    {
        // " 4021 " becomes "4021", which Item1 (the lower-cased value) contains, giving "Obst:
        // Banane 4021"; empty text matches every entry.
        var text = _searchModel.Text?.Trim().ToLower() ?? string.Empty;
        ResultsView.Clear();
        foreach (var list in _listIndexingService.StoreLists)
        {
            foreach (var (_, label, value) in list.Set.Where(entry => entry.Item1.Contains(text)))
            {
                ResultsView.Add(new Label { Text = $"{list.Name}: {label} {value}" });
            }
        }
    }

    private static Button NewButton(string text, Color? color, Action clicked)
    {
        var button = new Button { Text = text };
        if (color is not null)
        {
            button.BackgroundColor = color;
            // The foreground is black on light colours and white on dark ones, as in "#FFEB3B"
            // with "#000000".
            button.TextColor = color.GetForegroundColor();
        }
        button.Clicked += (_, _) => clicked();
        return button;
    }
}
