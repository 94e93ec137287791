using System.Collections;
using UnityEngine;

public class RagdollManager : MonoBehaviour
{
    Rigidbody rbdy;
    // Use this for initialization
    void Start()
    {
        rbdy = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        // When this body has nearly stopped (sqrMagnitude < 0.1, about 0.32 units/s), the
        // RagdollHelper is told to stand up. IsRagdolled is not reset here.
        if (GetComponentInParent<Player>().IsRagdolled)
        {
            if (rbdy.velocity.sqrMagnitude < 0.1f)
            {
                GetComponentInParent<RagdollHelper>().ragdolled = false;

            }
        }
    }

    IEnumerator checkifStamble()
    {
       
        yield return new WaitForSeconds(1);
    }

}
