/*
 * Pool of NameScore labels reused every frame, each parented to the given canvas. A caller runs
 * Start at the beginning of a frame, calls GetObject once for each label to show, then runs End,
 * which moves labels used last frame but not this one to an off-screen position. Instances are
 * kept, and the array doubles when it is full.
 */
using UnityEngine;

public class NameScoreContainer
{

    private NameScore[] pool;
    private NameScore prefab;
    private Transform canvas;

    int poolSize;
    int currentCount;
    int initalizedCount;
    int lastUsed;

    static private Vector3 HidePosition = new Vector3(-100, -100, 0f);

    public NameScoreContainer(NameScore _prefab, int _poolSize, int _initalizationCount , Transform canvas)
    {

        // The prefab itself is moved off screen, so every clone starts hidden.
        _prefab.transform.position = HidePosition;

        _poolSize = Mathf.Max(_poolSize, 1);

        prefab = _prefab;
        this.canvas = canvas;

        initalizedCount = _initalizationCount;
        currentCount = 0;
        poolSize = _poolSize;

        pool = new NameScore[poolSize];

        for (int i = 0; i < initalizedCount; ++i)
        {
            pool[i] = GameObject.Instantiate(prefab);
            // Each clone is parented to the canvas so it is drawn as UI.
            pool[i].transform.SetParent(canvas);
        }
    }



    public void Start()
    {
        lastUsed = currentCount;
        // Remembers last frame's count for End, then rewinds the cursor.
        currentCount = 0;
    }
    public void End()
    {
        // Only the slots between this frame's count and last frame's count are moved; labels used
        // this frame stay where the caller placed them.
        for (int i = currentCount; i < lastUsed; ++i)
        {
            pool[i].transform.position = HidePosition; //should svae this because cheanc that hidden objects moves on screen
        }
    }
    public NameScore GetObject()
    {
        // A new label is created and parented only when the cursor reaches past the instances
        // created so far.
        if (currentCount >= initalizedCount)
        {
            initalizedCount++;
            if (initalizedCount >= poolSize) //expansion
            {
                var backup = new NameScore[poolSize * 2];

                for (int i = 0; i < poolSize; i++)
                {
                    backup[i] = pool[i];
                }

                pool = backup;
                poolSize *= 2;
            }
            pool[currentCount] = GameObject.Instantiate(prefab);
            pool[currentCount].transform.SetParent(canvas);
        }

        return pool[currentCount++];
    }
}
