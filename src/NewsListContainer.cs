using System;
using System.Collections;
using System.Collections.Generic;
using Models;
using UnityEngine;

/// <summary>
/// The news list with the ids already read (kept in PlayerPrefs under USER_NEWS_HISTORY), and the
/// pop-up queue: the unread news with force_view set, shown one by one on the main scene.
/// </summary>
public class NewsListContainer
{
    public List<NewsModel> NewsList = new List<NewsModel>();

    private List<string> ReadList = new List<string>();
    private int PopIndex;

    public void LoadAPIData(ArrayList data)
    {
        NewsList.Clear();
        foreach (Hashtable hashTable in data)
        {
            NewsModel model = new NewsModel();
            model.LoadData(hashTable);
            NewsList.Add(model);
        }

        ReadList = new List<string>(PlayerPrefs.GetString(Constants.USER_NEWS_HISTORY, string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
        PopIndex = 0;
    }

    public void AddReadNews(int id)
    {
        if (IsRead(id))
        {
            return;
        }
        ReadList.Add(id.ToString());
        PlayerPrefs.SetString(Constants.USER_NEWS_HISTORY, string.Join(",", ReadList.ToArray()));
    }

    public bool IsRead(int id)
    {
        return ReadList.Contains(id.ToString());
    }

    public int GetNotReadCount()
    {
        return NewsList.FindAll(x => !IsRead(x.id)).Count;
    }

    public bool HasPopData()
    {
        return NextPopIndex() < NewsList.Count;
    }

    /// <summary>
    /// The next pop-up news, or null at the end of the queue.
    /// </summary>
    public NewsModel PopNewsID()
    {
        PopIndex = NextPopIndex();
        if (PopIndex >= NewsList.Count)
        {
            return null;
        }
        return NewsList[PopIndex++];
    }

    /// <summary>
    /// Skips the rest of the queue.
    /// </summary>
    public void GotoPopEnd()
    {
        PopIndex = NewsList.Count;
    }

    private int NextPopIndex()
    {
        int i = PopIndex;
        while (i < NewsList.Count && (NewsList[i].force_view == 0 || IsRead(NewsList[i].id)))
        {
            i++;
        }
        return i;
    }
}
