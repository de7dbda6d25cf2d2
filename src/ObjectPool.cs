/*
 * Keeps a reusable list of inactive copies of one prefab. Start pre-creates poolAmt copies, and
 * PooledObject hands out the first inactive one, adding a new copy when every pooled object is in
 * use.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    public GameObject pObjects;
    public int poolAmt;

    private List<GameObject> _objects;
    // Start is called before the first frame update
    void Start()
    {
        _objects = new List<GameObject>();
        for (int i = 0; i < poolAmt; i++)
        {
            GameObject objs = Instantiate(pObjects);
            objs.SetActive(false);
            _objects.Add(objs);
        }
    }

    public GameObject PooledObject()
    {
        for (int i = 0; i < _objects.Count; i++)
        {
            // The returned object is left inactive, so the caller must activate it; otherwise the
            // next call returns the same object again.
            if (!_objects[i].activeInHierarchy)
            {
                return _objects[i];
            }
        }

        GameObject objs = Instantiate(pObjects);
        objs.SetActive(false);
        _objects.Add(objs);

        return objs;
    }

}
