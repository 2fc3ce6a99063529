using UnityEngine;

public class Running : MonoBehaviour
{
    public int Speed;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Speed maps to units per second: 0 gives 1.5, 1 gives 2.5, and -1 gives 0.5; any other
        // value stops the runner.
        if (Speed == 0)
        {
            transform.Translate(0, 0, 1 * Time.deltaTime * 1.5f);
        }
        else if (Speed == 1)
        {
            transform.Translate(0, 0, 1 * Time.deltaTime * 2.5f);
        }
        else if (Speed == -1)
        {
            transform.Translate(0, 0, 1 * Time.deltaTime * .5f);
        }
    }
}
