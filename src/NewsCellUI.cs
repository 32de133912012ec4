/*
 * One row in the news list: it binds a news item's kind icon, date, title and unread mark, and
 * passes the bound item on when clicked.
 */
using UnityEngine;


using System;

public class NewsCellUI : MonoBehaviour
{
    public UISprite NewsTypeIcon;
    public UILabel DateText;
    public UILabel TitleText;
    public UISprite NewMark;

    public Action<Models.NewsModel> OnClickEvent;
    private Models.NewsModel Data;

    public void Init(Models.NewsModel data)
    {
        Data = data;

        // Kinds 5, 6 and 7 map to distinct icons; any other kind reuses the kind 6 icon.
        switch (Data.kind)
        {
            case 5:
                NewsTypeIcon.spriteName = "btn_s_03";
                break;

            case 6:
                NewsTypeIcon.spriteName = "btn_s_02";
                break;

            case 7:
                NewsTypeIcon.spriteName = "btn_s_01";
                break;

            default:
                NewsTypeIcon.spriteName = "btn_s_02";
                break;

        }


        DateText.text = Data.date;
        TitleText.text = Data.title;

        // The new mark shows only for items not yet marked read, so rebinding after AddReadNews
        // hides it.
        if(MonoSingleton<UserDataModel>.GetInstance.newslist.IsRead(data.id))
        {
            NewMark.gameObject.SetActive(false);
        }
        else
        {
            NewMark.gameObject.SetActive(true);
        }

    }


    public void OnClick()
    {
        // Clicks are ignored until a handler is set.
        if(OnClickEvent != null)
        {
            OnClickEvent(Data);
        }
    }
    



}
