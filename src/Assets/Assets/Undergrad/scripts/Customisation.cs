/// <summary>
/// Four customisation categories, numbered 0 to 3: head, skin, top, bottom.
/// </summary>
public enum CustomisationState
{
    Head = 0,
    Skin = 1,
    Top = 2,
    Bottom = 3,
}
