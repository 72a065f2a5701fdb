/*
 * Reuses inactive instances of Resources prefabs, stacked per resource name. Spawn pops a live
 * instance or instantiates a new one and records its name; Despawn deactivates it and pushes it
 * back.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses despawned copies of the prefabs that Resources serves by name.
/// </summary>
public static class SimplePool
{
    static Dictionary<string, Stack<GameObject>> free = new Dictionary<string, Stack<GameObject>>();
    static Dictionary<GameObject, string> prefabOf = new Dictionary<GameObject, string>();

    public static GameObject Spawn(string name, Vector3 position, Quaternion rotation)
    {
        GameObject obj = null;
        if (free.TryGetValue(name, out var stack))
        {
            // Destroyed instances test false, so they are discarded until a live one turns up or
            // the stack empties.
            while (stack.Count > 0 && !obj)
                obj = stack.Pop();
        }
        if (!obj)
        {
            obj = Object.Instantiate(Resources.Load<GameObject>(name));
            prefabOf[obj] = name;
        }
        obj.transform.position = position;
        obj.transform.localRotation = rotation;
        obj.SetActive(true);
        return obj;
    }

    public static void Despawn(GameObject obj)
    {
        obj.SetActive(false);
        if (prefabOf.TryGetValue(obj, out var name))
        {
            if (!free.ContainsKey(name))
                free[name] = new Stack<GameObject>();
            // Despawning twice pushes no duplicate, so two Spawns cannot get one object.
            if (!free[name].Contains(obj))
                free[name].Push(obj);
        }
    }
}
