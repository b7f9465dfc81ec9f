/// <summary>
/// The clan war's phase: no war, the preview before it, or the war itself.
/// </summary>
public enum ClanWarState
{
    None,
    InPreview,
    InWar
}
