/*
 * At start, probes a sphere of radius checkRange at each end of this edge. When each probe finds
 * exactly one collider, it registers those two objects as connected by this edge.
 */
using UnityEngine;

public class DetectConnected : MonoBehaviour {

	public float checkRange = 1f;

	void Start () {
		float edgeScale = gameObject.transform.localScale.y;
		// At the origin with up (0,1,0) and scale y 2, the probes sit at (0,2,0) and (0,-2,0).
		Vector3 directionalOffset = gameObject.transform.up * edgeScale;
		Vector3 gameObjPos = gameObject.transform.position;
		Vector3 frontPoint = gameObjPos + directionalOffset;
		Vector3 backPoint = gameObjPos - directionalOffset;

		Collider[] frontNodes = Physics.OverlapSphere(frontPoint, checkRange);
		Collider[] backNodes = Physics.OverlapSphere(backPoint, checkRange);

		// Exactly one collider at each end is expected.
		if (frontNodes.Length != 1 || backNodes.Length != 1) {
			Debug.Log("WARNING!! - Edge: " + gameObject.name + " is not overlapping correctly, check it!");
			return;
		}

		PuzzleManager.control.graph.ConnectNodes(frontNodes[0].gameObject, backNodes[0].gameObject, gameObject);
	}
}
