/*
 * Controls the news button and its unread badge from the user's news list, refreshing once at
 * start and whenever another script calls Refresh.
 */
using UnityEngine;

public class NewsUI : MonoBehaviour
{
    public UIButton NewsIcon;

    public UISprite BadgeBackground;
    public UILabel BadgeNum;
    

	// Use this for initialization
	void Start ()
    {
        Refresh();
    }

    public void Refresh()
    {
        // With no news at all, the button is disabled and the badge hidden whatever the read
        // state.
        if(MonoSingleton<UserDataModel>.GetInstance.newslist.NewsList.Count > 0)
        {
            NewsIcon.isEnabled = true;

            int unreadCount = MonoSingleton<UserDataModel>.GetInstance.newslist.GetNotReadCount();
            // Badge width grows with the digit count: 1 to 9 uses 44, 10 to 99 uses 66, and above
            // 99 uses 88 with the text capped; for example, 150 unread shows 99+.
            if(unreadCount > 99)
            {
                BadgeBackground.gameObject.SetActive(true);
                BadgeBackground.SetDimensions(88, BadgeBackground.height);
                BadgeNum.text = "99+";
            }
            else if(unreadCount > 9)
            {
                BadgeBackground.gameObject.SetActive(true);
                BadgeBackground.SetDimensions(66, BadgeBackground.height);
                BadgeNum.text = unreadCount.ToString();
            }
            else if(unreadCount > 0)
            {
                BadgeBackground.gameObject.SetActive(true);
                BadgeBackground.SetDimensions(44, BadgeBackground.height);
                BadgeNum.text = unreadCount.ToString();
            }
            else
            {
                // Zero unread hides the badge but leaves the button enabled.
                BadgeBackground.gameObject.SetActive(false);
            }

        }
        else
        {
            NewsIcon.isEnabled = false;

            BadgeBackground.gameObject.SetActive(false);
        }
    }
}
