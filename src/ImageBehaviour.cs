using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.Controls.Shapes;
using System;
using System.Linq;

namespace SpickzettelClient;

/// <summary>
/// Wraps one child and lets the user pan, pinch-zoom and double-tap to reset it; all transforms are
/// applied to Content, so Content must be set before any gesture fires.
/// </summary>
public class ImageBehaviour : ContentView
{
    enum GestureMode
    {
        None,
        Pan,
        Pinch,
        DoubleTap
    }

    double _xOffset, _yOffset;
    double _currentScale = 1;
    double _startScale = 1;
    /// <summary>
    /// Only one gesture owns the view at a time; each handler checks this before touching Content.
    /// </summary>
    GestureMode _activeGesture;

    // This flag is set for the duration of a pinch gesture. This allows us to ignore any changes to touch state that
    // "TouchBehavior" may fire, which can occur when the user's finger position on one of the two touch points
    // changes, and it is still touching slightly off from where it started.
    bool _allowPan = true;

    TouchBehavior _touchBehavior;

    public ImageBehaviour()
    {
        _yOffset = 0;

        PanGestureRecognizer panGesture = new PanGestureRecognizer();
        panGesture.PanUpdated += OnPanUpdated;
        GestureRecognizers.Add(panGesture);

        PinchGestureRecognizer pinchGesture = new PinchGestureRecognizer();
        pinchGesture.PinchUpdated += OnPinchUpdated;
        GestureRecognizers.Add(pinchGesture);

        TapGestureRecognizer doubleTapRecognizer = new TapGestureRecognizer
        {
            NumberOfTapsRequired = 2
        };
        doubleTapRecognizer.Tapped += DoubleTapped;
        GestureRecognizers.Add(doubleTapRecognizer);

        _touchBehavior = new TouchBehavior();

        // Pressing starts no state change here; only returning to Idle re-enables panning after a
        // pinch.
        _touchBehavior.CurrentTouchStateChanged += (object? sender, TouchStateChangedEventArgs args) =>
        {
            if (args.State == TouchState.Idle)
            {
                // Once we're no longer touching the image, allow the user to perform panning gestures.
                // For most devices, they will get this update before OnPinchUpdated gets a GestureStatus.Completed event.
                _allowPan = true;
            }
        };

        Behaviors.Add(_touchBehavior);
    }
    void OnPanUpdated(object? sender, PanUpdatedEventArgs e)
    {
        if (!_allowPan)
            return;

        switch (e.StatusType)
        {
            case GestureStatus.Started:
                if (_activeGesture == GestureMode.None)
                    _activeGesture = GestureMode.Pan;
                break;
            case GestureStatus.Running:
                if (_activeGesture == GestureMode.Pan)
                {
                    // TouchBehavior reports the finger lifted, so the pan is closed here to keep
                    // offsets consistent with the view.
                    if (_touchBehavior.CurrentTouchState != TouchState.Pressed)
                    {
                        // User stopped dragging their finger. OnPanUpdated was supposed to get GestureStatus.Completed,
                        // but for whatever reason didn't.
                        // Save the last known pan and switch the state to None.
                        _activeGesture = GestureMode.None;
                        _xOffset = Content.TranslationX;
                        _yOffset = Content.TranslationY;
                        break;
                    }

                    Content.TranslationX = _xOffset + e.TotalX;
                    Content.TranslationY = _yOffset + e.TotalY;
                }
                break;
            case GestureStatus.Completed:
            case GestureStatus.Canceled:
                if (_activeGesture == GestureMode.Pan)
                {
                    _activeGesture = GestureMode.None;
                    _xOffset = Content.TranslationX;
                    _yOffset = Content.TranslationY;
                }
                break;
        }
    }
    void OnPinchUpdated(object? sender, PinchGestureUpdatedEventArgs e)
    {
        switch (e.Status)
        {
            case GestureStatus.Started:
                // A pinch may take over a running pan, because the second finger arrives after the
                // first has already started dragging.
                if (_activeGesture is GestureMode.None or GestureMode.Pan)
                {
                    _activeGesture = GestureMode.Pinch;
                    _allowPan = false;
                    _startScale = Content.Scale;
                    // Anchoring at the top-left corner makes the translation maths below work from
                    // a fixed origin instead of the centre.
                    Content.AnchorX = 0;
                    Content.AnchorY = 0;
                    _xOffset = Content.TranslationX;
                    _yOffset = Content.TranslationY;
                }
                break;

            case GestureStatus.Running:
                if (_activeGesture == GestureMode.Pinch)
                {
                    if (_touchBehavior.CurrentTouchState != TouchState.Pressed)
                    {
                        // The user seems to have stopped pinching. OnPinchUpdated was supposed to get GestureStatus.Completed,
                        // but for whatever reason didn't.
                        // Save the last known scale and touch offset, and switch the state to none;
                        // processing the next pinch will regenerate the state.
                        _activeGesture = GestureMode.None;
                        _startScale = Content.Scale;
                        Content.AnchorX = 0;
                        Content.AnchorY = 0;
                        _xOffset = Content.TranslationX;
                        _yOffset = Content.TranslationY;
                        break;
                    }

                    // Modify the current scale using the pinch gesture's scale, clamping it to a minimum of 0.1.
                    _currentScale += (e.Scale - 1) * _startScale;
                    _currentScale = Math.Max(0.1, _currentScale);

                    // Offset the image based on the start and scale bounds. This shifts the image's scale by how much the pinch gesture has moved from the focal point of the pinch gesture.
                    double renderedX = Content.X + _xOffset;
                    // ScaleOrigin is relative to this view, so the rendered position is converted
                    // to the same 0–1 fraction before subtracting.
                    double deltaX = renderedX / Width;
                    double deltaWidth = Width / (Content.Width * _startScale);
                    double originX = (e.ScaleOrigin.X - deltaX) * deltaWidth;

                    double renderedY = Content.Y + _yOffset;
                    double deltaY = renderedY / Height;
                    double deltaHeight = Height / (Content.Height * _startScale);
                    double originY = (e.ScaleOrigin.Y - deltaY) * deltaHeight;

                    // Shifts the image so the pinch point stays under the fingers as the scale
                    // grows or shrinks.
                    double targetX = _xOffset - (originX * Content.Width) * (_currentScale - _startScale);
                    double targetY = _yOffset - (originY * Content.Height) * (_currentScale - _startScale);

                    Content.TranslationX = targetX;
                    Content.TranslationY = targetY;
                    Content.Scale = _currentScale;
                }
                break;

            case GestureStatus.Completed:
            case GestureStatus.Canceled:
                if (_activeGesture == GestureMode.Pinch)
                {
                    _activeGesture = GestureMode.None;
                    _xOffset = Content.TranslationX;
                    _yOffset = Content.TranslationY;
                }
                break;
        }
    }
    void DoubleTapped(object? sender, TappedEventArgs e)
    {
        // Ignored while a pan or pinch is in progress so the animation and the gesture never write
        // Content together.
        if (_activeGesture != GestureMode.None)
        {
            return;
        }

        _activeGesture = GestureMode.DoubleTap;

        // Captured before the animation because the callback below changes the fields it would
        // otherwise read.
        var startX = _xOffset;
        var startY = _yOffset;
        var startScale = _currentScale;

        // Runs for 500 ms at 16 ms per frame, easing back to no offset and scale 1.
        Content.Animate(
            "DoubleTapReset",
            (t) =>
            {
                double easedPct = Easing.CubicOut.Ease(t);

                Content.TranslationX = Lerp(startX, 0, easedPct);
                Content.TranslationY = Lerp(startY, 0, easedPct);
                Content.Scale = Lerp(startScale, 1, easedPct);
            }, 16, 500, null, (v, cancelled) =>
            {
                // The completion callback resets state even when the animation is cancelled,
                // keeping the stored offsets equal to what is shown.
                _xOffset = Content.TranslationX;
                _yOffset = Content.TranslationY;
                _currentScale = 1;
                _activeGesture = GestureMode.None;
            });
    }
    static double Lerp(double startValue, double endValue, double pct) => startValue + (endValue - startValue) * pct;
}
