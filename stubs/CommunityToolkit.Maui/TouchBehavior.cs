// Stand-in for the toolkit's TouchBehavior: on a phone the platform reports touches; here whatever
// delivers touches (the phone stand-in or a test) sets CurrentTouchState.
using CommunityToolkit.Maui.Core;

namespace CommunityToolkit.Maui.Behaviors;

/// <summary>
/// Holds the current touch state of the view it is attached to and tells when it changes.
/// </summary>
public class TouchBehavior : Behavior<VisualElement>
{
    TouchState _currentTouchState;

    public event EventHandler<TouchStateChangedEventArgs>? CurrentTouchStateChanged;

    public TouchState CurrentTouchState
    {
        get => _currentTouchState;
        set
        {
            if (_currentTouchState == value)
                return;
            _currentTouchState = value;
            CurrentTouchStateChanged?.Invoke(this, new TouchStateChangedEventArgs(value));
        }
    }
}
