/*
 * Lists every news item as a cell under a grid and reuses the cells made on earlier showings.
 * Clicking a cell asks the scene's MainSceneUIController to open that item's detail menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class NavMenuNewsList : ANavMenu
{
    public UIGrid CellParent;

    private GameObject CellPrefab;

    private List<NewsCellUI> CellList = new List<NewsCellUI>();


    protected override void OnMenuBeginShow()
    {
        base.OnMenuBeginShow();

        if (CellPrefab == null)
        {
            // The cell prefab is loaded on the first showing only.
            CellPrefab = AssetLoader.LoadAsset<GameObject>("Prefabs/UI/NewsCell");
        }


        int i = 0;

        foreach (Models.NewsModel news in MonoSingleton<UserDataModel>.GetInstance.newslist.NewsList)
        {
            // Existing cells are reactivated and rebound; only items beyond the pool create new
            // cells, and each new cell gets the click handler once.
            if(i < CellList.Count)
            {
                CellList[i].gameObject.SetActive(true);
                CellList[i].Init(news);      
            }
            else
            {
                GameObject subObj = NGUITools.AddChild(CellParent.gameObject, CellPrefab);
                NewsCellUI ui = subObj.GetComponent<NewsCellUI>();
                ui.Init(news);
                ui.OnClickEvent = OnClickNews;

                CellList.Add(ui);
            }

            i++;
        }

        // Hides cells left over from a longer earlier list; for example, 5 cells and 3 items hides
        // cells 3 and 4.
        for (int j = i; j < CellList.Count; j++)
        {
            CellList[j].gameObject.SetActive(false);
        }


        CellParent.Reposition();
    }

    private void OnClickNews(Models.NewsModel data)
    {
        MainSceneUIController controller = GameObject.FindObjectOfType<MainSceneUIController>();
        controller.ShowNewsDetailMenu(data);
    }
}
