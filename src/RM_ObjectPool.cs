/*
 * Keeps instances of one prefab under a child root named after it. Being inactive marks an
 * instance as free, so callers must activate whatever GetObject returns. RM_PoolManager finds each
 * pool by objectName.
 */
using UnityEngine;
using System.Collections.Generic;

public class RM_ObjectPool : MonoBehaviour
{
	public GameObject prefab;
	public int poolAmount;
	public bool willGrow;
	
	[SerializeField] List<GameObject> pooledObjects;
	
	public string objectName
	{
		get { return prefab.name; }
	}
	
	Transform root;
	
	/// <summary>
	/// All poolAmount instances are created up front, inactive and parented under the new root.
	/// </summary>
	void Awake()
	{
		// create parent
		GameObject parentObj = new GameObject();
		parentObj.name = objectName;
		parentObj.transform.parent = transform;
		root = parentObj.transform;
		
		pooledObjects = new List<GameObject>();
		for(int i = 0; i < poolAmount; i++)
		{
			GameObject obj = create();
			pooledObjects.Add(obj);
		}
	}
	
	/// <summary>
	/// Returns the first inactive instance without activating it. If every instance is in use, a
	/// new one is added when willGrow is set, and otherwise the result is null.
	/// </summary>
	public GameObject GetObject()
	{
		for(int i = 0; i < pooledObjects.Count; i++)
		{
			if(pooledObjects[i] != null && !pooledObjects[i].activeInHierarchy)
			{
				return pooledObjects[i];
			}
		}
		
		if(willGrow)
		{
			GameObject obj = create();
			pooledObjects.Add(obj);
			return obj;
		}
		
		return null;
	}
	
	GameObject create()
	{
		GameObject obj = (GameObject)Instantiate(prefab);
		obj.name = objectName;
		obj.SetActive(false);
		obj.transform.parent = root;
		return obj;
	}
	
	public void FreeAllObjects()
	{
		for(int i = 0; i < pooledObjects.Count; i++)
		{
			if(pooledObjects[i] != null && pooledObjects[i].activeInHierarchy)
			{
				FreeObject(pooledObjects[i]);
			}
		}
	}
	
	/// <summary>
	/// Reparents to root before deactivating, so instances moved elsewhere, such as under the
	/// camera, return to the pool's hierarchy.
	/// </summary>
	public void FreeObject(GameObject obj)
	{
		obj.transform.parent = root;
		obj.SetActive(false);
	}
	
	/// <summary>
	/// Only active, non-null instances reach the delegate, and FindObject likewise returns the
	/// first active one.
	/// </summary>
	public void ForEach(RM_PoolManager.ForEachDelegate delegateFunc)
	{
		for(int i = 0; i < pooledObjects.Count; i++)
		{
			if(pooledObjects[i] != null && pooledObjects[i].activeInHierarchy)
			{
				delegateFunc.Invoke(pooledObjects[i]);
			}
		}
	}
	
	public GameObject FindObject()
	{
		for(int i = 0; i < pooledObjects.Count; i++)
		{
			if(pooledObjects[i] != null && pooledObjects[i].activeInHierarchy)
			{
				return pooledObjects[i];
			}
		}
		return null;
	}
}
