/// <summary>
/// Kinds of top message of PlayPanelManager (HideTopMessage).
/// </summary>
public enum playPanelMessage
{
	Meter = 0,
	Gem = 1
}
