/// <summary>
/// Popup bookkeeping of the main menu (see PopUpType).
/// </summary>
public class PopUpManager
{
}
