/*
 * A serializable pool entry that pairs a pool type with a prefab and an instance count, with
 * read-write properties over the three fields.
 */
using UnityEngine;

[System.Serializable]
public class PoolData 
{
    [SerializeField] private E_PoolEnum _typeObject;
    [SerializeField] private GameObject _prefab;
    [SerializeField] private int _number;

    public PoolData(E_PoolEnum typeEnum, GameObject prefab, int numberElement)
    {
        _typeObject = typeEnum;
        _prefab = prefab;
        _number = numberElement;
    }

    public E_PoolEnum TypeObject { get { return _typeObject; } set { _typeObject = value; } }
    public GameObject Prefab { get { return _prefab; } set { _prefab = value; } }
    public int Number { get { return _number; } set { _number = value; } }
    
}
