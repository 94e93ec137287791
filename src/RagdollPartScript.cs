/*
 * Set on each ragdoll rigidbody by StairDismount. It moves that part to layer 8 while the parent
 * Animator is in "Idle". In a vehicle it moves the part to layer 1 otherwise.
 */
using UnityEngine;

public class RagdollPartScript : MonoBehaviour
{
    public StairDismount mainScript;


    void Start()
    {
        if (GetComponent<Colliders>() != null)
        {
            GetComponent<RagdollPartScript>().enabled = false;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
    }
    /// <summary>
    /// On foot and not in "Idle", the part keeps whatever layer it already has.
    /// </summary>
    private void Update()
    {
        if (GetComponentInParent<Player>().TheVehicle != null)
        {
            if (GetComponentInParent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle") == true)
            {
                gameObject.layer = 8;
            }
            else
            {
                gameObject.layer = 1;
            }

        }
        else if (GetComponentInParent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle") == true)
        {
            gameObject.layer = 8;
        }

    }


}
