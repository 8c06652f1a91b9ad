/// <summary>
/// Adds no members to BaseUI, so it shows and hides as BaseUI does.
/// </summary>
public class BasePopupUI : BaseUI
{
}
