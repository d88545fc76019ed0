/// <summary>
/// The side of the coin panel; the prize coins pass the layout, Horizontal for the left-handed one.
/// </summary>
public enum ModeView
{
    Left,
    Right,
    Horizontal = Left,
    Vertical = Right
}
