/// <summary>
/// The car shop shows the car as the car info does.
/// </summary>
public class PopupCarShop : PopupCarInfo {
}
