/// <summary>
/// Age re-confirmation menu with no behavior beyond what ANavMenu supplies.
/// </summary>
public class NavMenuConfirmAgeAgain : ANavMenu
{

}
