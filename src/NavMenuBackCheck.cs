/// <summary>
/// Nav menu whose AllHide just calls HideAll on the shared NavMenuManager singleton.
/// </summary>
public class NavMenuBackCheck : ANavMenu
{
	public void AllHide()
	{
		SimpleSingleton<NavMenuManager>.GetInstance.HideAll();
	}
}
