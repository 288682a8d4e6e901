/*
 * Three components each slide their object's local position back and forth every frame. Each one
 * lerps between two fixed points by Mathf.PingPong of time and keeps the other axes unchanged.
 */
using UnityEngine;

public class Horizzontal : MonoBehaviour
{
    Controller contr;

    void Update()
    {
        // At speed 0.75, each sweep of x from -1.1 to 1.1 takes about 1.33 s.
        transform.localPosition = Vector3.Lerp(new Vector3(-1.1f, transform.localPosition.y, transform.localPosition.z),
            new Vector3(1.1f, transform.localPosition.y, transform.localPosition.z), Mathf.PingPong(Time.time * 0.75f, 1));
    }
}

public class HorizzontalSlow : MonoBehaviour
{
    Controller contr;

    void Update()
    {
        // At speed 0.2, each sweep takes 5 s.
        transform.localPosition = Vector3.Lerp(new Vector3(-1.1f, transform.localPosition.y, transform.localPosition.z),
            new Vector3(1.1f, transform.localPosition.y, transform.localPosition.z), Mathf.PingPong(Time.time * 0.2f, 1));
    }
}

public class Vertical : MonoBehaviour
{
    Controller contr;

    void Update()
    {
        transform.localPosition = Vector3.Lerp(new Vector3(transform.localPosition.x, 1.8f, transform.localPosition.z),
            new Vector3(transform.localPosition.x, 0, transform.localPosition.z), Mathf.PingPong(Time.time * .75f, 1));
    }
}
