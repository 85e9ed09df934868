/*
 * Pool of HealthBar instances that is reused every frame and grows on demand. A caller runs Start
 * at the beginning of a frame, calls GetObject once for each bar to show, then runs End, which
 * moves bars used last frame but not this one to an off-screen position. Instances are kept rather
 * than destroyed, and the array doubles when it is full.
 */
using UnityEngine;

public class HealthContainer
{
    private HealthBar[] pool;
    private HealthBar prefab;

    int poolSize;
    int currentCount;
    int initalizedCount;
    int lastUsed;

    static private Vector3 HidePosition = new Vector3(-100, -100, 0f);


    public HealthContainer(HealthBar _prefab, int _poolSize, int _initalizationCount = 0)
    {

        // The prefab itself is moved off screen, so every clone starts hidden.
        _prefab.transform.position = HidePosition;

        _poolSize = Mathf.Max(_poolSize, 1);

        prefab = _prefab;

        initalizedCount = _initalizationCount;
        currentCount = 0;
        poolSize = _poolSize;

        pool = new HealthBar[poolSize];

        for (int i = 0; i < initalizedCount; ++i)
        {
            pool[i] = MonoBehaviour.Instantiate(prefab);
        }
    }



    public void Start()
    {
        // Remembers how many bars were handed out last frame, so End can hide the unused ones,
        // then rewinds the cursor.
        lastUsed = currentCount;
        currentCount = 0;
    }
    public void End()
    {
        for (int i = currentCount; i < lastUsed; ++i)
        {
            pool[i].transform.position = HidePosition; //should svae this because cheanc that hidden objects moves on screen
        }
    }
    public HealthBar GetObject()
    {
        // The cursor has passed the instances created so far, so a new one is instantiated at the
        // cursor slot.
        if (currentCount >= initalizedCount)
        {
            initalizedCount++;
            if (initalizedCount >= poolSize) //expansion
            {
                var backup = new HealthBar[poolSize * 2];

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
