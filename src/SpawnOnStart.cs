/*
 * On Awake, instantiates prefab under this transform, keeping its local transform values.
 */
using UnityEngine;

public class SpawnOnStart : MonoBehaviour
{
    public GameObject prefab;
    void Awake()
    {
        (Instantiate(prefab) as GameObject).transform.SetParent(transform, false);
    }
}
