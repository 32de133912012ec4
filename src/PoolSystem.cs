using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of inactive copies of a prefab. Get hands out an inactive copy (making one more when all
/// are in use); the caller activates it and gives it back by deactivating it.
/// </summary>
public class PoolSystem
{
    private GameObject Prefab;
    private Transform Parent;
    private List<GameObject> Pool = new List<GameObject>();

    public void GeneratePoolFromPrefab(GameObject prefab, int count)
    {
        GeneratePoolFromPrefab(prefab, count, null);
    }

    public void GeneratePoolFromPrefab(GameObject prefab, int count, Transform parent)
    {
        Prefab = prefab;
        Parent = parent;
        for (int i = 0; i < count; i++)
        {
            AddCopy();
        }
    }

    public GameObject Get()
    {
        GameObject obj = Pool.Find(x => !x.activeSelf);
        return obj != null ? obj : AddCopy();
    }

    private GameObject AddCopy()
    {
        GameObject obj = Object.Instantiate(Prefab);
        obj.SetActive(false);
        if (Parent != null)
        {
            obj.transform.parent = Parent;
        }
        Pool.Add(obj);
        return obj;
    }
}
