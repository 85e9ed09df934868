using UnityEngine;

/// <summary>
/// Grows an array of reused objects; each frame Start resets the cursor, GetObject hands out in
/// order, End hides those unused this frame.
/// </summary>
public class PoolContainer
{
	private static Vector3 HidePosition = new Vector3(-100, -100, 0);
	
	// for pooling
	private GameObject[] pool;
	private GameObject prefab;

	private int poolSize;
	private int currentCount;
	private int initalizedCount;
	private int lastUsed;
	
	// initialize a pool
	public PoolContainer(GameObject _prefab, int _poolSize, int _initalizationCount = 0)
	{
		// Moves the prefab off screen so clones start hidden.
		_prefab.transform.position = HidePosition;
		_poolSize = Mathf.Max(_poolSize, 1);
		
		prefab = _prefab;
		initalizedCount = _initalizationCount;
		currentCount = 0;
		poolSize = _poolSize;
		pool = new GameObject[poolSize];
		
		// initialize from 0 to initializedCount
		for (int i = 0; i < initalizedCount; i++)
			pool[i] = MonoBehaviour.Instantiate(prefab);	
	}
	
	// get current count to 0 and get last used count to lastUsed
	public void Start()
	{
		// Remembers how many were handed out last frame so End hides only the leftover ones.
		lastUsed = currentCount;
		currentCount = 0;
	}
	
	// get objects from pool
	public GameObject GetObject()
	{
		// if pool count is max creat pool size double
		if (currentCount >= initalizedCount)
		{
			// Creates one more object on demand, doubling the array when full; pooled objects are
			// never destroyed.
			initalizedCount++;
			if (initalizedCount >= poolSize)
			{
				// inflate the pool twice of before
				GameObject[] newPool = new GameObject[poolSize * 2];
				for (int i = 0; i < poolSize; i++)
					newPool[i] = pool[i];
				pool = newPool;
				poolSize *= 2;
			}
			pool[currentCount] = MonoBehaviour.Instantiate(prefab);
		}
		return pool[currentCount++];
	}
	
	// hide objects not used since last start
    public void End(){
        for(int i = currentCount; i < lastUsed; i++)
            pool[i].transform.position = HidePosition;
    }
}
