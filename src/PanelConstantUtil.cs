using Entity.TitleBar;

/// <summary>
/// SpinPart is the main panel: the idle spin panel answers the title bar's back button itself, so
/// the left button quits the Unity activity only from the main panel.
/// </summary>
public static class PanelConstantUtil
{
    public const CurrentPanel SpinPart = CurrentPanel.Donald;
}
