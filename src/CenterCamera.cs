using UnityEngine;

/// <summary>
/// Centres the camera on the bounding box of every "Node" tagged object and sizes it so all fit; at
/// least one node must exist or index 0 throws.
/// </summary>
public class CenterCamera : MonoBehaviour {

	// Use this for initialization
	void Start () {
		//Get all nodes
		GameObject[] allNodes = GameObject.FindGameObjectsWithTag("Node");

		float x_max = allNodes[0].transform.position.x;
		float y_max = allNodes[0].transform.position.y;

		//Find max x+y, min x+y
		float x_min = x_max;
		float y_min = y_max;
		for (int i = 1; i < allNodes.Length; i++){
			float x_current = allNodes[i].transform.position.x;
			float y_current = allNodes[i].transform.position.y;

			x_max = Mathf.Max(x_current, x_max);
			x_min = Mathf.Min(x_current, x_min);

			y_max = Mathf.Max(y_current, y_max);
			y_min = Mathf.Min(y_current, y_min);
		}

		//x_max & y_max are both the maximum min/max as the origin (0,0) is the center
		float new_x = (x_max + x_min)/2;
		float new_y = (y_max + y_min)/2;
		float new_z = gameObject.transform.position.z;

		Vector3 new_position = new Vector3(new_x, new_y, new_z);

		gameObject.transform.position = new_position;

		//TUNING OPTIONS
		//Offset
		float camMoveOffsetY = 1.0f;
		float camMoveOffsetX = 2.0f;

		// Half height needed vertically plus a margin; for the width the height-to-width ratio
		// turns half width into orthographic size, scaled by the second child's x scale.
		float camSizePerY = y_max - new_y + camMoveOffsetY;
		float camSizePerX = (float)Screen.height/Screen.width * (x_max - new_x + camMoveOffsetX) * 
				gameObject.transform.GetChild(1).localScale.x;

		// The larger of the two so both axes fit.
		float camSize = Mathf.Max(camSizePerY, camSizePerX);

		GetComponent<Camera>().orthographicSize = camSize;

		Debug.Log("camSizePerWidth: " + camSizePerX);
		Debug.Log("camSizePerHeight: " + camSizePerY);
	}
}
