/// <summary>
/// Animates menus opening, closing or replacing one another, and reports when the animation is
/// over.
/// </summary>
public interface ITransition
{
    bool IsAnimationOver { get; }

    AMenu OpeningMenu { get; }
    AMenu ClosingMenu { get; }

    void LaunchTransitionReplace(AMenu leavingMenu, AMenu enteringMenu);

    void LaunchOpenMenu(AMenu openingMenu);
    void LaunchCloseMenu(AMenu closingMenu);
}
