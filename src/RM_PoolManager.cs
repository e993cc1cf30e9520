/*
 * A singleton maps each RM_ObjectPool on its GameObject by prefab name and routes static get,
 * free, find and iteration calls to the matching pool. Awake must run before any static call,
 * since each one reads the instance.
 */
using UnityEngine;
using System.Collections;

public class RM_PoolManager : MonoBehaviour
{
	public static RM_PoolManager instance;
	
	Hashtable _poolObjects;
	
	public bool DisableParticleEffect;
	
	void Awake()
	{
		instance = this;
		_poolObjects = new Hashtable();
		
		RM_ObjectPool[] pools = gameObject.GetComponents<RM_ObjectPool>();
		for(int i = 0; i < pools.Length; i++)
		{
			// Hashtable.Add throws if two pools share a prefab name.
			_poolObjects.Add(pools[i].objectName, pools[i]);
		}
		
		DisableParticleEffect = RM_GlobalData.isWorkMode;
	}
	
	public delegate void ForEachDelegate(GameObject poolObject);
	
	public static void FreeAllObjects()
	{
		Hashtable poolObjects = instance._poolObjects;
		foreach(System.Collections.DictionaryEntry entry in poolObjects)
		{
			var pool = entry.Value as RM_ObjectPool;
			pool.FreeAllObjects();
		}
	}
	
	public static GameObject GetObject(string objectName)
	{
		Hashtable poolObjects = instance._poolObjects;
		if(poolObjects.Contains(objectName))
		{
			return ((RM_ObjectPool)poolObjects[objectName]).GetObject();
		}
		return null;
	}
	
	public static void FreeObject(GameObject poolObject)
	{
		// Finds the pool by the object's name, which create sets to the prefab name. An unknown
		// name gives null, so nothing happens.
		RM_ObjectPool pool = (RM_ObjectPool)instance._poolObjects[poolObject.name];
		if(pool)
			pool.FreeObject(poolObject);
	}
	
	public static void FreeObjects(string objectName)
	{
		RM_ObjectPool pool = (RM_ObjectPool)instance._poolObjects[objectName];
		if(pool)
			pool.FreeAllObjects();
	}
	
	public static void ForEach(string objectName, ForEachDelegate delegateFunc)
	{
		RM_ObjectPool pool = (RM_ObjectPool)instance._poolObjects[objectName];
		if(pool)
			pool.ForEach(delegateFunc);
	}
	
	public static GameObject FindObject(string objectName)
	{
		RM_ObjectPool pool = (RM_ObjectPool)instance._poolObjects[objectName];
		if(pool)
			return pool.FindObject();
		return null;
	}
}
