using SpickzettelClient.Components.Services;

namespace SpickzettelClient;

/// <summary>
/// The app's one screen.
/// </summary>
public partial class MainPage : ContentPage
{
    public static MainPage Singleton { get; private set; } = null!;

    private readonly StoreService _storeService;
    private readonly ListIndexingService _listIndexingService;

    public MainPage(StoreService storeService, ListIndexingService listIndexingService)
    {
        InitializeComponent();
        Singleton = this;
        _storeService = storeService;
        _listIndexingService = listIndexingService;
    }
}
