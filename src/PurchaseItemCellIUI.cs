/*
 * One store row: it shows a product's shortened name, a yen-prefixed price and an icon, and passes
 * the product to OnClickItem when clicked.
 */
using UnityEngine;
using System;

public class PurchaseItemCellIUI : MonoBehaviour
{
    public UILabel TitleLabel;
    public UILabel PriceLabel;
    public UISprite IconSprite;

    public Action<ProductInfos> OnClickItem;

    private ProductInfos Info;

    public void Init(ProductInfos info)
    {
        Info = info;

        // The title keeps only the text before the first space; for example, "100 Medals" shows as
        // "100", while a name with no space, or one starting with a space, is shown whole.
        int index = info.ProductName.IndexOf(' ');
        if(index > 0)
        {
            TitleLabel.text = info.ProductName.Substring(0, index);
        }
        else
        {
            TitleLabel.text = info.ProductName;
        }

        PriceLabel.text = info.ProductPrice;
        // Adds a yen sign unless a half-width or full-width yen sign already leads the price.
        if(!info.ProductPrice.StartsWith("¥") && !info.ProductPrice.StartsWith("￥"))
        {
            PriceLabel.text = "¥" + info.ProductPrice;
        }

        // Unknown product IDs fall back to icon_c_04.
        switch (info.ProductID)
        {
            case "jp.co.replay.maruko.itemmedal0010":
                IconSprite.spriteName = "icon_c_01";
                break;

            case "jp.co.replay.maruko.itemmedal0030":
                IconSprite.spriteName = "icon_c_02";
                break;

            case "jp.co.replay.maruko.itemmedal0066":
                IconSprite.spriteName = "icon_c_03";
                break;

            default:
                IconSprite.spriteName = "icon_c_04";
                break;
        }

    }

    public void OnClick()
    {
        if(OnClickItem != null)
        {
            OnClickItem(Info);
        }
    }
}
