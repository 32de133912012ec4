/*
 * Keeps a stack of ANavMenu screens over a shared Background object and runs their show and hide
 * animations. Push, replace and modal calls refuse to start while another transition is running,
 * unless waitIfBusy is set. Each then either changes the stack at once or starts a coroutine. The
 * coroutine waits for the current menu's animation, hides or deactivates that menu, pushes the new
 * MenuInfo and shows it at a deeper panel depth. Hide calls pop entries and bring back the menu
 * underneath. IsPlayingAnim is the shared busy flag: coroutines set it on entry and clear it on
 * exit, and the immediate paths stop all coroutines and normally clear it.
 */
using UnityEngine;

public class NavMenuManager : SimpleSingleton<NavMenuManager>
{
    /// <summary>
    /// Entrance animations. The static Get helpers map these to the matching exit animations and
    /// back.
    /// </summary>
    public enum AnimationInType
    {
        AnimationTypeNone = 0,
        AnimationTypeFadeIn = 1,
        AnimationTypeScaleIn = 2,
        AnimationTypeSlideUpIn = 3,
        AnimationTypeSlideDownIn = 4,
        AnimationTypeSlideLeftIn = 5,
        AnimationTypeSlideRightIn = 6,
    }

    public enum AnimationOutType
    {
        AnimationTypeNone = 0,
        AnimationTypeFadeOut = 1,
        AnimationTypeScaleOut = 2,
        AnimationTypeSlideUpOut = 3,
        AnimationTypeSlideDownOut = 4,
        AnimationTypeSlideLeftOut = 5,
        AnimationTypeSlideRightOut = 6,
    }

    /// <summary>
    /// One stack entry: the menu, whether it was opened as a modal over the previous menu, and the
    /// entrance it used. The entrance later chooses its exit animation when the entry is popped.
    /// </summary>
    public class MenuInfo
    {
        public ANavMenu menu {get;set;}
        public bool IsModal {get;set;}
        public AnimationInType InAnim{get;set;}
    }

    public bool IsShowing
    {
        get { return this.MenuStack.Count > 0; }
    }

    /// <summary>
    /// Busy flag shared by all transitions. While it is set, public calls made with waitIfBusy
    /// false return false.
    /// </summary>
    public bool IsPlayingAnim { get; private set; }
    /// <summary>
    /// Backdrop behind the stack. Any show call turns it on, and it is turned off once the stack
    /// empties.
    /// </summary>
    public GameObject Background;
    public AnimationCurve AnimCurve = new AnimationCurve();
    /// <summary>
    /// Panel depth of the first menu. Each menu pushed above another gets the lower menu's
    /// PanelDepth plus 10.
    /// </summary>
    public int BaseDepth = 5;
    public float AnimDuration = 0.5f;

    /// <summary>
    /// Mirrors the top of MenuStack, and is null when the stack is empty.
    /// </summary>
    public MenuInfo CurrentMenu { get; private set; }
    private System.Collections.Generic.Stack<MenuInfo> MenuStack = new System.Collections.Generic.Stack<MenuInfo>();

    /// <summary>
    /// Background stays hidden until the first menu is shown.
    /// </summary>
    void Start()
    {
        Background.SetActive(false);
    }

    /// <summary>
    /// Shows menu above the current one and hides the current one with the matching exit animation.
    /// Returns false when busy or when menu is already somewhere in the stack. True only means the
    /// push was started, since an animated push finishes later in a coroutine.
    /// </summary>
    public bool PushNavMenu(ANavMenu menu, AnimationInType type = AnimationInType.AnimationTypeSlideRightIn, bool waitIfBusy = false)
    {
        if(!waitIfBusy && this.IsPlayingAnim) return false;
        // Rejecting a menu already in the stack keeps each menu in at most one entry.
        if(this.IsMenuShowing(menu)) return false;

        if (!this.Background.activeSelf)
        {
            this.Background.SetActive(true);
        }
        // AnimationTypeNone skips the coroutine and finishes the push within this call.
        if (type == AnimationInType.AnimationTypeNone)
        {
            this.PushMenuImmediately(menu);
        }
        else
        {
            this.StartCoroutine(this.PushMenu_IE(menu, type));
        }

        return true;
    }

    /// <summary>
    /// Like PushNavMenu, but the current menu's entry is popped first. The stack depth stays the
    /// same, and going back skips the replaced menu.
    /// </summary>
    public bool ReplaceNavMenu(ANavMenu menu, AnimationInType type = AnimationInType.AnimationTypeSlideRightIn, bool waitIfBusy = false)
    {
        if(!waitIfBusy && this.IsPlayingAnim) return false;
        if(this.IsMenuShowing(menu)) return false;
        if (!this.Background.activeSelf)
        {
            this.Background.SetActive(true);
        }
        if (type == AnimationInType.AnimationTypeNone)
        {
            this.ReplaceMenuImmediately(menu);
        }
        else
        {
            this.StartCoroutine(this.ReplaceMenu_IE(menu, type));
        }

        return true;
    }

    /// <summary>
    /// Pushes menu as a modal. The menu below is only told it is inactive (OnMenuDisactive) rather
    /// than hidden. Scale-in is the default entrance.
    /// </summary>
    public bool ShowModalMenu(ANavMenu menu, AnimationInType type = AnimationInType.AnimationTypeScaleIn, bool waitIfBusy = false)
    {
        if(!waitIfBusy && this.IsPlayingAnim) return false;
        if(this.IsMenuShowing(menu)) return false;

        if (!this.Background.activeSelf)
        {
            this.Background.SetActive(true);
        }
        if (type == AnimationInType.AnimationTypeNone)
        {
            PushMenuImmediately(menu, true);
        }
        else
        {
            this.StartCoroutine(this.PushMenu_IE(menu, type, true));
        }

        return true;
    }

    /// <summary>
    /// Wrapper that discards HideCurrentMenu's result and never waits when busy.
    /// </summary>
    public void HideMenu()
    {
        this.HideCurrentMenu();
    }

    /// <summary>
    /// Wrapper that discards HideAllMenu's result and never waits when busy.
    /// </summary>
    public void HideAll()
    {
        this.HideAllMenu();
    }

    /// <summary>
    /// Pops the top menu. Its exit animation is GetPopOutAnim applied to the entrance it was pushed
    /// with, so SlideRightIn becomes SlideRightOut. Returns false if busy or if no menu is shown.
    /// </summary>
    public bool HideCurrentMenu(bool waitIfBusy = false)
    {
        if(!waitIfBusy && this.IsPlayingAnim) return false;
        if(this.CurrentMenu == null) return false;

        if (this.CurrentMenu.menu.AnimInType == AnimationInType.AnimationTypeNone)
        {
            this.PopMenuImmediately();
        }
        else
        {
            this.StartCoroutine(this.PopMenu_IE(NavMenuManager.GetPopOutAnim(CurrentMenu.InAnim)));    
        }
        
        return true;
    }

    /// <summary>
    /// Starts PopAll_IE without checking for an empty stack; the coroutine itself ends at once when
    /// no menu is shown.
    /// </summary>
    public bool HideAllMenu(bool waitIfBusy = false)
    {
        if(!waitIfBusy && this.IsPlayingAnim) return false;

        this.StartCoroutine(this.PopAll_IE());
        return true;
    }

    /// <summary>
    /// Stops any running transition and empties the stack, hiding every menu without animation.
    /// </summary>
    public bool HideAllMenuImmediately()
    {
        this.StopAllCoroutines();
        while(this.MenuStack.Count > 0)
        {
            MenuInfo mi = this.MenuStack.Pop();
            mi.menu.HideMenu(NavMenuManager.AnimationOutType.AnimationTypeNone);
        }
        this.CurrentMenu = null;
        if (this.Background.activeSelf)
        {
            this.Background.SetActive(false);
        }
        // Coroutines stopped part-way never reach their own reset, so the busy flag is cleared
        // here.
        this.IsPlayingAnim = false;

        return true;
    }

    /// <summary>
    /// Animated push shared by normal and modal pushes. It waits for the current menu to finish
    /// animating, then hides it for a normal push or deactivates it for a modal one. It then pushes
    /// the new entry and shows it, keeping IsPlayingAnim set until the new menu's animation ends.
    /// </summary>
    private System.Collections.IEnumerator PushMenu_IE(ANavMenu menu, AnimationInType type, bool isModal = false)
    {
        this.IsPlayingAnim = true;
        if(this.CurrentMenu != null)
        {
            while(this.CurrentMenu.menu.IsPlayingAnim)
            {   
                // yield return 0 waits one frame and then checks again.
                yield return 0;
            }   
        }
        if(!isModal)
        {
            if(this.CurrentMenu != null)
            {
                this.CurrentMenu.menu.HideMenu(GetPushOutAnim(type));
            }   
        }
        else
        {
            if(this.CurrentMenu != null)
            {
                this.CurrentMenu.menu.OnMenuDisactive();
            }   
        }
        menu.gameObject.SetActive(true);
        MenuInfo mi = new MenuInfo();
        mi.menu = menu;
        mi.IsModal = isModal;
        mi.InAnim = type;
        this.MenuStack.Push(mi);
        // The depth is read from the previous top before CurrentMenu is overwritten. Example: the
        // first menu gets BaseDepth 5; if it reports PanelDepth 5, the next gets 15.
        int depth = this.BaseDepth;
        if(CurrentMenu != null)
        {
            depth = CurrentMenu.menu.PanelDepth + 10;
        }
        this.CurrentMenu = mi;
        menu.ShowMenu(type, depth);
        while(menu.IsPlayingAnim)
        {
            yield return 0;
        }   
        
        this.IsPlayingAnim = false;
        
        yield break;
    }

    /// <summary>
    /// Same sequence as PushMenu_IE, except that a non-modal replace pops the old top so the new
    /// entry takes its slot. The new depth is still derived from the replaced menu's PanelDepth.
    /// </summary>
    private System.Collections.IEnumerator ReplaceMenu_IE(ANavMenu menu, AnimationInType type, bool isModal = false)
    {
        this.IsPlayingAnim = true;
        if(this.CurrentMenu != null)
        {
            while(this.CurrentMenu.menu.IsPlayingAnim)
            {   
                yield return 0;
            }   
        }
        if(!isModal)
        {
            if(this.CurrentMenu != null)
            {
                this.CurrentMenu.menu.HideMenu(GetPushOutAnim(type));
                this.MenuStack.Pop();   
            }   
        }
        else
        {
            if(this.CurrentMenu != null)
            {
                this.CurrentMenu.menu.OnMenuDisactive();
            }   
        }
        menu.gameObject.SetActive(true);
        MenuInfo mi = new MenuInfo();
        mi.menu = menu;
        mi.IsModal = isModal;
        mi.InAnim = type;
        this.MenuStack.Push(mi);
        int depth = this.BaseDepth;
        if(CurrentMenu != null)
        {
            depth = CurrentMenu.menu.PanelDepth + 10;
        }
        this.CurrentMenu = mi;
        menu.ShowMenu(type, depth);
        while(menu.IsPlayingAnim)
        {
            yield return 0;
        }   

        this.IsPlayingAnim = false;
        
        yield break;
    }

    /// <summary>
    /// Animated pop using the given exit animation. The busy flag is set first, so other calls are
    /// refused while the pop waits for the current menu's animation to finish.
    /// </summary>
    private System.Collections.IEnumerator PopMenu_IE(AnimationOutType type)
    {
        this.IsPlayingAnim = true;
        if(this.CurrentMenu == null)
        {
            this.IsPlayingAnim = false;
            yield break;
        }
        while(this.CurrentMenu.menu.IsPlayingAnim)
        {   
            yield return 0;
        }   

        // The entry is popped before it is hidden, so Peek below returns the menu that is
        // revealed.
        MenuInfo mi = this.MenuStack.Pop();
        mi.menu.HideMenu(type);
        
        if(this.MenuStack.Count < 1)
        {
            this.CurrentMenu = null;
            
        }
        else
        {
            CurrentMenu = MenuStack.Peek();
            // After a modal, the menu below was left shown but deactivated, so it is reactivated
            // and shown again without animation. After a normal push it was hidden, so it returns
            // with the reverse of the exit; for example, SlideRightOut gives SlideLeftIn through
            // GetPopInAnim.
            if (mi.IsModal)
            {
                this.CurrentMenu.menu.OnMenuActive();
            }
            if(mi.IsModal)
            {
                this.CurrentMenu.menu.ShowMenu(AnimationInType.AnimationTypeNone, -1);    
            }
            else
            {
                this.CurrentMenu.menu.ShowMenu(GetPopInAnim(type), -1);
            }
            
        }
        // The busy flag and the background stay on until the leaving menu's own animation ends.
        while(mi.menu.IsPlayingAnim)
        {
            yield return 0;
        }
        if(this.MenuStack.Count < 1 && this.Background.activeSelf)
        {
            this.Background.SetActive(false);
        }
        this.IsPlayingAnim = false;
        
        yield break;
    }

    /// <summary>
    /// Closes every menu. Only the top menu animates (scale out); lower entries are hidden at once,
    /// and the background is turned off after the top menu finishes.
    /// </summary>
    private System.Collections.IEnumerator PopAll_IE()
    {
        this.IsPlayingAnim = true;
        if(this.CurrentMenu == null)
        {
            this.IsPlayingAnim = false;
            yield break;
        }
        while(this.CurrentMenu.menu.IsPlayingAnim)
        {   
            yield return 0;
        }   
        MenuInfo mi = this.MenuStack.Pop();
        mi.menu.HideMenu(NavMenuManager.AnimationOutType.AnimationTypeScaleOut);
        
        while(this.MenuStack.Count > 0)
        {
            MenuInfo mit = this.MenuStack.Pop();
            mit.menu.HideMenu(NavMenuManager.AnimationOutType.AnimationTypeNone);
        }
        this.CurrentMenu = null;
        
        while(mi.menu.IsPlayingAnim)
        {
            yield return 0;
        }
        if (this.Background.activeSelf)
        {
            this.Background.SetActive(false);
        }
        this.IsPlayingAnim = false;
        yield break;
    }

    /// <summary>
    /// Synchronous push used when the entrance is AnimationTypeNone. InAnim is left at its default
    /// AnimationTypeNone, so GetPopOutAnim later gives no exit animation for this entry.
    /// </summary>
    void PushMenuImmediately(ANavMenu menu, bool isModal = false)
    {
        // Stopping coroutines abandons any animated transition in progress, so it cannot push or
        // pop after this change.
        this.StopAllCoroutines();
        if(!isModal && this.CurrentMenu != null)
        {
            this.CurrentMenu.menu.HideMenu(NavMenuManager.AnimationOutType.AnimationTypeNone);
        }

        MenuInfo mi = new MenuInfo();
        mi.menu = menu;
        mi.IsModal = isModal;
        this.MenuStack.Push(mi);
        int depth = this.BaseDepth;
        if(CurrentMenu != null)
        {
            depth = CurrentMenu.menu.PanelDepth + 10;
        }
        this.CurrentMenu = mi;
        menu.ShowMenu(AnimationInType.AnimationTypeNone, depth);

        this.IsPlayingAnim = false;
    }

    /// <summary>
    /// Synchronous replace. Unless isModal is set, it pops and hides the current entry, then pushes
    /// the new menu without animation.
    /// </summary>
    void ReplaceMenuImmediately(ANavMenu menu, bool isModal = false)
    {
        this.StopAllCoroutines();
        if(!isModal && this.CurrentMenu != null)
        {
            this.CurrentMenu.menu.HideMenu(NavMenuManager.AnimationOutType.AnimationTypeNone);
            this.MenuStack.Pop();
        }

        MenuInfo mi = new MenuInfo();
        mi.menu = menu;
        mi.IsModal = false;
        this.MenuStack.Push(mi);
        int depth = this.BaseDepth;
        if(CurrentMenu != null)
        {
            depth = CurrentMenu.menu.PanelDepth + 10;
        }
        this.CurrentMenu = mi;
        menu.ShowMenu(AnimationInType.AnimationTypeNone, depth);

        this.IsPlayingAnim = false;
    }

    /// <summary>
    /// Synchronous pop. The revealed menu is shown again without animation, and the background is
    /// turned off when the stack empties.
    /// </summary>
    void PopMenuImmediately()
    {
        this.StopAllCoroutines();

        if(this.CurrentMenu == null)
        {
            return;
        }
        MenuInfo mi = this.MenuStack.Pop();
        mi.menu.HideMenu(NavMenuManager.AnimationOutType.AnimationTypeNone);
        
        if(this.MenuStack.Count > 0)
        {
            CurrentMenu = MenuStack.Peek();
            this.CurrentMenu.menu.ShowMenu(AnimationInType.AnimationTypeNone, -1);
        }
        else
        {
            this.CurrentMenu = null;
            if (this.Background.activeSelf)
            {
                this.Background.SetActive(false);
            }
        }
        this.IsPlayingAnim = false;
    }

    /// <summary>
    /// Exit animation for the menu that a push covers, named opposite to the newcomer's entrance.
    /// SlideRightIn gives SlideLeftOut and SlideUpIn gives SlideDownOut. Fade and scale map to
    /// their own out versions, and anything else maps to none.
    /// </summary>
    static public AnimationOutType GetPushOutAnim(AnimationInType type)
    {
        switch(type)
        {
            case AnimationInType.AnimationTypeFadeIn:
                return AnimationOutType.AnimationTypeFadeOut;
            case AnimationInType.AnimationTypeScaleIn:
                return AnimationOutType.AnimationTypeScaleOut;
            case AnimationInType.AnimationTypeSlideDownIn:
                return AnimationOutType.AnimationTypeSlideUpOut;
            case AnimationInType.AnimationTypeSlideLeftIn:
                return AnimationOutType.AnimationTypeSlideRightOut;
            case AnimationInType.AnimationTypeSlideRightIn:
                return AnimationOutType.AnimationTypeSlideLeftOut;
            case AnimationInType.AnimationTypeSlideUpIn:
                return AnimationOutType.AnimationTypeSlideDownOut;
            default:
                return AnimationOutType.AnimationTypeNone;
        }
    }

    /// <summary>
    /// Exit animation for a popped menu, chosen from the entrance it was pushed with. SlideRightIn
    /// gives SlideRightOut and SlideLeftIn gives SlideLeftOut, while SlideDownIn gives SlideUpOut.
    /// </summary>
    static public AnimationOutType GetPopOutAnim(AnimationInType type)
    {
        switch(type)
        {
            case AnimationInType.AnimationTypeFadeIn:
                return AnimationOutType.AnimationTypeFadeOut;
            case AnimationInType.AnimationTypeScaleIn:
                return AnimationOutType.AnimationTypeScaleOut;
            case AnimationInType.AnimationTypeSlideDownIn:
                return AnimationOutType.AnimationTypeSlideUpOut;
            case AnimationInType.AnimationTypeSlideLeftIn:
                return AnimationOutType.AnimationTypeSlideLeftOut;
            case AnimationInType.AnimationTypeSlideRightIn:
                return AnimationOutType.AnimationTypeSlideRightOut;
            case AnimationInType.AnimationTypeSlideUpIn:
                return AnimationOutType.AnimationTypeSlideUpOut;
            default:
                return AnimationOutType.AnimationTypeNone;
        }
    }

    /// <summary>
    /// Entrance for the menu that a pop reveals, named opposite to the exit used. SlideRightOut
    /// gives SlideLeftIn and SlideDownOut gives SlideUpIn; AnimationTypeNone gives none.
    /// </summary>
    static public AnimationInType GetPopInAnim(AnimationOutType type)
    {
        switch(type)
        {
            case AnimationOutType.AnimationTypeFadeOut:
                return AnimationInType.AnimationTypeFadeIn;
            case AnimationOutType.AnimationTypeScaleOut:
                return AnimationInType.AnimationTypeScaleIn;
            case AnimationOutType.AnimationTypeSlideDownOut:
                return AnimationInType.AnimationTypeSlideUpIn;
            case AnimationOutType.AnimationTypeSlideLeftOut:
                return AnimationInType.AnimationTypeSlideRightIn;
            case AnimationOutType.AnimationTypeSlideRightOut:
                return AnimationInType.AnimationTypeSlideLeftIn;
            case AnimationOutType.AnimationTypeSlideUpOut:
                return AnimationInType.AnimationTypeSlideDownIn;
            default:
                return AnimationInType.AnimationTypeNone;
        }
    }

    /// <summary>
    /// Searches the whole stack by reference, not just the top entry.
    /// </summary>
    public bool IsMenuShowing(ANavMenu menu)
    {
        foreach(MenuInfo mi in this.MenuStack)
        {
            if(mi.menu == menu)
            {
                return true;
            }
        }
        return false;
    }
}
