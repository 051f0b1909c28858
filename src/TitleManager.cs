/// <summary>
/// A pop-up with only the base Popup's close behaviour.
/// </summary>
public class TitleManager : Popup {
}
