/*
 * At startup, spawns a Top ball parented to the dummy at a fixed offset. Two seconds after each
 * left-mouse release, it spawns another one.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{

    [SerializeField] private Top Ball;
    [SerializeField] private GameObject dummy;
    private bool SpawnReady = true;

    // Start is called before the first frame update
    void Start()
    {
        Instantiate(Ball, dummy.transform.position + new Vector3(0, 1.849307f, 0.4112177f), dummy.transform.rotation, dummy.transform);

    }

    // Update is called once per frame
    void Update()
    {
        // SpawnReady stays false until spw runs, so releases within those two seconds are ignored.
        if (Input.GetMouseButtonUp(0) && SpawnReady)
        {
            SpawnReady = false;
            Invoke("spw", 2);
        }

    }

    private void spw()
    {
        Instantiate(Ball, dummy.transform.position + new Vector3(0, 1.849307f, 0.4112177f), dummy.transform.rotation, dummy.transform);
        SpawnReady = true;
    }


}
