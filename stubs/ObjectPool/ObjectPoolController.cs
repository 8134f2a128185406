// Replacement for the object-pool plug-in's ObjectPoolController. It keeps no pool (a reused object
// would not run Start again): Instantiate clones through the engine stand-in, and Destroy takes the
// object out of the scene at once, as the plug-in does with what it pools, then destroys it.
using UnityEngine;

public static class ObjectPoolController
{
	public static GameObject Instantiate( GameObject prefab )
	{
		return (GameObject)Object.Instantiate( prefab );
	}

	public static GameObject Instantiate( GameObject prefab, Vector3 position, Quaternion rotation )
	{
		return (GameObject)Object.Instantiate( prefab, position, rotation );
	}

	public static void Destroy( GameObject obj )
	{
		obj.SetActive( false );
		Object.Destroy( obj );
	}

	// With no pool there is nothing to warm.
	public static void Preload( GameObject prefab )
	{
	}
}
