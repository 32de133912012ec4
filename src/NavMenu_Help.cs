/// <summary>
/// Help menu with no behaviour beyond what ANavMenu provides.
/// </summary>
public class NavMenu_Help : ANavMenu
{
}
