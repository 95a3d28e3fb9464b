using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stress test. Every 0.5 s it deactivates and destroys 10 random spawned objects. When none remain, it spawns
/// 100 new ones at random x and z in [-25, 25] at this object's height.
/// </summary>
public class TestDestroy : MonoBehaviour
{
    public List<GameObject> Objects;

    public List<GameObject> InstantiatedObjs;

    private GameObject TMP_OBJ;
    private Vector3 randomPos;

    private int RandomObj;

    void Start()
    {
        randomPos = transform.position;
        InvokeRepeating("RemoveBulkOfObjects", 0.0f, 0.5f);
    }

    private void RemoveBulkOfObjects()
    {
        if (InstantiatedObjs == null || InstantiatedObjs.Count == 0)
        {
            CreateBulkOfObjects();
            return;
        }
        // 100 is a multiple of 10, so the list never empties partway through this loop.
        for (int i = 0; i < 10; i++)
        {
            RandomObj = Random.Range(0, InstantiatedObjs.Count);
            // Objects go off at once and leave the scene at the end of the frame.
            InstantiatedObjs[RandomObj].SetActive(false);
            Destroy(InstantiatedObjs[RandomObj]);
            InstantiatedObjs.RemoveAt(RandomObj);
        }
    }

    private void CreateBulkOfObjects()
    {
        InstantiatedObjs = new List<GameObject>();
        for (int i = 0; i < 100; i++)
        {
            randomPos.x = Random.Range(-25.0f, 25.0f);
            randomPos.z = Random.Range(-25.0f, 25.0f);


            TMP_OBJ = Instantiate(Objects[Random.Range(0, Objects.Count)], randomPos, transform.rotation);
            InstantiatedObjs.Add(TMP_OBJ);
        }
    }
}
