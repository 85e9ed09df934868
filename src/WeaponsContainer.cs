/*
 * Reuses one gun type's Transforms from frame to frame. Each frame Start opens the count, each
 * GetObject hands out the next slot, and End hides the slots that were used last frame but not
 * this one. GetObject makes clones only on demand and doubles the array when it fills.
 */
using UnityEngine;

/// <summary>
/// The pool of one gun type's Transforms, in the pattern of HealthContainer.
/// </summary>
public class WeaponsContainer
{
    private Transform[] pool;
    private Transform prefab;

    int poolSize;
    int currentCount;
    int initalizedCount;
    int lastUsed;

    static private Vector3 HidePosition = new Vector3(-100, -100, 0f);


    public WeaponsContainer(Transform _prefab, int _poolSize, int _initalizationCount = 0)
    {

        // Clones copy the prefab's off-screen position, so a new one starts hidden.
        _prefab.position = HidePosition;

        // A size of at least 1 keeps doubling from staying at zero.
        _poolSize = Mathf.Max(_poolSize, 1);

        prefab = _prefab;

        initalizedCount = _initalizationCount;
        currentCount = 0;
        poolSize = _poolSize;

        pool = new Transform[poolSize];

        for (int i = 0; i < initalizedCount; ++i)
        {
            pool[i] = MonoBehaviour.Instantiate(prefab);
        }
    }



    public void Start()
    {
        lastUsed = currentCount;
        currentCount = 0;
    }
    public void End()
    {
        // With 5 slots used last frame and 3 now, slots 3 and 4 are hidden.
        for (int i = currentCount; i < lastUsed; ++i)
        {
            pool[i].position = HidePosition;
        }
    }
    public Transform GetObject()
    {
        if (currentCount >= initalizedCount)
        {
            initalizedCount++;
            // The array grows before the slot is written. For example, size 4 becomes 8 when the
            // fourth clone is needed.
            if (initalizedCount >= poolSize) //expansion
            {
                var backup = new Transform[poolSize * 2];

                for (int i = 0; i < poolSize; i++)
                {
                    backup[i] = pool[i];
                }

                pool = backup;
                poolSize *= 2;
            }
            pool[currentCount] = MonoBehaviour.Instantiate(prefab);
        }

        return pool[currentCount++];
    }
}
