/*
 * One shop result effect: a type code with its before and after values.
 */
using UnityEngine;

namespace Models
{
  public class ShopResultEffect : WebModelBase
  {
    public int effect_type
    {
      get;
      set;
    }

    public int before
    {
        get;
        set;
    }

    public int after
    {
        get;
        set;
    }

  }
}
