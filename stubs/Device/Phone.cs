// Stand-in for the phone's platform part: Essentials' Preferences and Connectivity, and the main
// thread's dispatcher, which on a phone the platform fills.
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace DeviceStandIn;

/// <summary>
/// Installs the stand-ins into MAUI Essentials and the dispatcher provider.
/// </summary>
public static class Phone
{
    public static SwitchConnectivity Network { get; } = new();
    public static PhoneThread MainThread { get; } = new();

    public static void Install(string preferencesPath)
    {
        // Both setters are internal in Microsoft.Maui.Essentials 10.0.100.
        typeof(Preferences).GetMethod("SetDefault", BindingFlags.NonPublic | BindingFlags.Static)!.Invoke(null, [new FilePreferences(preferencesPath)]);
        typeof(Connectivity).GetMethod("SetCurrent", BindingFlags.NonPublic | BindingFlags.Static)!.Invoke(null, [Network]);
        DispatcherProvider.SetCurrent(MainThread);
    }
}

/// <summary>
/// The phone's storage: preferences kept in a JSON file.
/// </summary>
public class FilePreferences(string path) : IPreferences
{
    readonly Dictionary<string, string> _values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))! : [];

    public bool ContainsKey(string key, string? sharedName) => _values.ContainsKey(key);
    public void Remove(string key, string? sharedName) { _values.Remove(key); Save(); }
    public void Clear(string? sharedName) { _values.Clear(); Save(); }
    public void Set<T>(string key, T value, string? sharedName) { _values[key] = Convert.ToString(value, CultureInfo.InvariantCulture)!; Save(); }
    public T Get<T>(string key, T defaultValue, string? sharedName) =>
        _values.TryGetValue(key, out var value) ? (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture) : defaultValue;

    void Save() => File.WriteAllText(path, JsonSerializer.Serialize(_values));
}

/// <summary>
/// The phone's network, switched between Internet and None.
/// </summary>
public class SwitchConnectivity : IConnectivity
{
    public NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    public IEnumerable<ConnectionProfile> ConnectionProfiles => [];
    public event EventHandler<ConnectivityChangedEventArgs>? ConnectivityChanged { add { } remove { } }
}

/// <summary>
/// The phone's main thread: runs what is posted to it in order on the thread that pumps it, and
/// counts the async work (an async void handler) under way, so a caller can wait until it is done.
/// </summary>
public class PhoneThread : SynchronizationContext, IDispatcher, IDispatcherProvider
{
    readonly BlockingCollection<Action> _queue = new();
    Thread? _thread;
    int _operations;

    public bool IsDispatchRequired => Thread.CurrentThread != _thread;
    public IDispatcher GetForCurrentThread() => this;
    public bool Dispatch(Action action) { _queue.Add(action); return true; }
    public bool DispatchDelayed(TimeSpan delay, Action action) { Task.Delay(delay).ContinueWith(_ => Dispatch(action)); return true; }
    public IDispatcherTimer CreateTimer() => throw new NotSupportedException();

    public override void Post(SendOrPostCallback callback, object? state) => Dispatch(() => callback(state));
    public override void OperationStarted() => Interlocked.Increment(ref _operations);
    public override void OperationCompleted() { Interlocked.Decrement(ref _operations); Dispatch(() => { }); }

    /// <summary>
    /// Runs the action on this thread as the main thread, then what it posts, until its work is
    /// done or nothing came for five seconds (an alert waits for a platform that is not there).
    /// </summary>
    public void Run(Action action)
    {
        var previous = Current;
        _thread = Thread.CurrentThread;
        SetSynchronizationContext(this);
        Dispatch(action);
        while ((_queue.Count > 0 || _operations > 0) && _queue.TryTake(out var next, TimeSpan.FromSeconds(5)))
            next();
        SetSynchronizationContext(previous);
    }
}
