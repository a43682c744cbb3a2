/*
 * Recycles GameObjects through one static list: Destroy deactivates and stores active objects, and
 * getObject reactivates a stored one or instantiates the prefab.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectPoolManager {
	private static List<GameObject> _PoolObjectList = new List<GameObject>();
	
	public static GameObject getObject(GameObject pPrefab) {
		foreach(GameObject go in _PoolObjectList) {
			if(go != null) {
				SetActive(go, true);
				_PoolObjectList.Remove(go);
				return go;
			}
		}
		return (GameObject)GameObject.Instantiate(pPrefab);
	}
	public static void Destroy(GameObject pGameObject) {
		// Skipping inactive objects stops a repeat Destroy from pooling one object twice.
		if (pGameObject.activeSelf)
		{
			SetActive(pGameObject, false);
			_PoolObjectList.Add(pGameObject);
		}
	}
	protected static void SetActive(GameObject target, bool active)
	{
		target.SetActive(active);
	}
}
