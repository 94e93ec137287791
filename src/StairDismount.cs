/*
 * Adds RagdollPartScript to every child rigidbody at start. A left click whose ray hits a
 * rigidbody ragdolls the character through RagdollHelper and Player. That body is then pushed
 * along the ray for a quarter second. Space clears RagdollHelper's ragdolled flag.
 */
using UnityEngine;

public class StairDismount : MonoBehaviour
{
    void Start()
    {
        Rigidbody[] bodies = GetComponentsInChildren<Rigidbody>();

        foreach (Rigidbody body in bodies)
        {
            RagdollPartScript ps = body.gameObject.AddComponent<RagdollPartScript>();
            ps.mainScript = this;
        }
    }

    float impactEndTime;
    Rigidbody impactTarget;
    Vector3 impact;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.rigidbody != null)
                {
                    RagdollHelper ragdoll = GetComponent<RagdollHelper>();
                    ragdoll.ragdolled = true;
                    GetComponent<Player>().IsRagdolled = true;
                    impactTarget = hit.rigidbody;
                    // Added as an impulse every frame during the window, so the total push depends
                    // on frame rate. For example, at 60 fps about 15 frames of size 2 give roughly
                    // 30.
                    impact = ray.direction * 2;
                    impactEndTime = Time.time + 0.25f;
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            RagdollHelper ragdoll = GetComponent<RagdollHelper>();
            ragdoll.ragdolled = false;
        }

        if (Time.time < impactEndTime)
        {
            impactTarget.AddForce(impact , ForceMode.Impulse);
        }
    }
}
