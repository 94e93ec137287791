using UnityEngine;

public class ColliderHolder : MonoBehaviour {

	void Start () {
		// Setting the parent keeps world placement, and the object stops following the former
		// parent.
		transform.parent = null;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
