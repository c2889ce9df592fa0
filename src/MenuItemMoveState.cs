/// <summary>
/// Where a sliding menu item is: in place, off screen, or moving.
/// </summary>
public enum MenuItemMoveState
{
    Inside,
    Outside,
    Moving
}
