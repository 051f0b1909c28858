/// <summary>
/// A pop-up that adds nothing to the base Popup's closing.
/// </summary>
public class PopupDailyBonus : Popup {
}
