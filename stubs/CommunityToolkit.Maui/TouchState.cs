// Stand-in for the toolkit's touch state types.
namespace CommunityToolkit.Maui.Core;

/// <summary>
/// Whether a finger is down on the view.
/// </summary>
public enum TouchState
{
    Idle,
    Pressed
}

/// <summary>
/// Carries the new touch state.
/// </summary>
public class TouchStateChangedEventArgs(TouchState state) : EventArgs
{
    public TouchState State { get; } = state;
}
