using System.Collections;
using UnityEngine;

public class RagdollManager : MonoBehaviour
{
    Rigidbody rbdy;
    float timestamp;
    // Use this for initialization
    void Start()
    {
        rbdy = GetComponent<Rigidbody>();
        timestamp = Time.time + 1;
    }

    // Update is called once per frame
    void Update()
    {
        // When this body has nearly stopped (sqrMagnitude < 0.1, about 0.32 units/s), at least a
        // second into the ragdoll, the RagdollHelper is told to stand up and IsRagdolled is reset.
        if (GetComponentInParent<Player>().IsRagdolled)
        {
            if (rbdy.velocity.sqrMagnitude < 0.1f && Time.time > timestamp)
            {
                GetComponentInParent<RagdollHelper>().ragdolled = false;
                GetComponentInParent<Player>().IsRagdolled = false;

            }
        }
        else
        {
            timestamp = Time.time + 1;
        }
    }

    IEnumerator checkifStamble()
    {
       
        yield return new WaitForSeconds(1);
    }

}
