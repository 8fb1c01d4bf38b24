/*
 * Owns the object pool for bubblePrefab, sized to objectLimit in Awake, and keeps the live painted
 * objects in creation order.
 */
using UnityEngine;
using System.Collections.Generic;

public class PaintingObjectManager : MonoBehaviour
{
    public List<PaintingObject> createdObjects = new List<PaintingObject>();
    public int objectLimit;
    [SerializeField]
    private GameObject bubblePrefab;

    void Awake()
    {
        ObjectPoolManager.Init();
        ObjectPoolManager.New(bubblePrefab, objectLimit);
    }

    public GameObject Spawn()
    {
        return ObjectPoolManager.Spawn(bubblePrefab);
    }

    public void AddToList(PaintingObject obj)
    {
        // Evicts the oldest object first. With objectLimit 10, once 9 objects are listed, each new
        // one unspawns createdObjects[0], so the count stays at 9.
        if (createdObjects.Count >= objectLimit-1)
        {
            ObjectPoolManager.Unspawn(createdObjects[0].gameObject);
            createdObjects.RemoveAt(0);
        }
        createdObjects.Add(obj);
    }

    public void RemoveFromList(PaintingObject obj)
    {
        createdObjects.Remove(obj);
    }

    public void CleanList()
    {
        createdObjects.Clear();
    }

    public int ObjectCount()
    {
        return createdObjects.Count;
    }
}
