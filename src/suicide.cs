using UnityEngine;

public class suicide : MonoBehaviour
{
    public float DeathTime = 1;
    // Use this for initialization
    void Start()
    {

        // Removes this object DeathTime seconds after Start, 1 s by default.
        Destroy(gameObject, DeathTime);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
