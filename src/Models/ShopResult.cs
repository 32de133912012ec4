/*
 * Holds a shop response: the consumed item, the player item list and the effect list, filled by
 * WebModelBase.LoadData from response keys of the same names.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Models
{
  public class ShopResult : WebModelBase
  {
    public ShopConsumeItem consume_item
    {
      get;
      set;
    }

    public List<PlayerItemModel> item
    {
        get;
        set;
    }

    public List<ShopResultEffect> result
    {
        get;
        set;
    }


    // 結果反映
    public void DoResult()
    {
        // Without an effect list there is nothing to walk, so the method returns before the loop
        // would throw on null.
        if( result == null )   return;

        foreach( var effect in result )
        {
            switch( effect.effect_type )
            {
            case 101:     // ライフ
                break;
            case 102:     // 判定時間
                break;
            default:
                break;
            }
        }
    }

  }
}
