/*
 * Drives one edge between two node objects. SetupEdge stores the endpoints, links
 * quantum-entangled nodes and prepares the two visible child segments. Toggle then shows the
 * segments, on a pulsing layer, whenever either endpoint is selected, and MissedEdge can turn them
 * red. Hacked and StopHack play or stop the child sparks on covered edges.
 */
using UnityEngine;

public class Edge : MonoBehaviour {

	public Material greenMaterial;
	public Material redAlphaMaterial;
	public Material blueMaterial;

	/// <summary>
	/// When set, the two endpoints become each other's quantum partner and the edge's meshes start
	/// hidden.
	/// </summary>
	public bool quantumEntangle;

	[HideInInspector]
	public GameObject nodeA;
	[HideInInspector]
	public GameObject nodeB;

	[HideInInspector]
	public bool covered = false;
	[HideInInspector]
	public int position;
	[HideInInspector]
	public bool missed = false;

	private GameObject edgeObject1;
	private GameObject edgeObject2;

	private Animator[] edgeAnim;
	private MeshRenderer[] edgeMesh;

	private LayerMask inactiveLayer;
	private LayerMask activeLayer;
	private LayerMask pulseLayer;

	private ParticleSystem[] sparks;

	private float lowAnimSpeed = 0.5f;
	private float highAnimSpeed = 0.8f;

	public void UpdateMaterial () {
		LayerMask tempLayer = pulseLayer;

		// Covered edges pulse during play and drop to Default once the game is over; uncovered
		// ones use Edge_WHITE.
		if (GameManager.control.isGameOver) {
			tempLayer = inactiveLayer;
		}

		if (covered) {
			edgeObject1.layer = tempLayer;
			edgeObject2.layer = tempLayer;
		} else {
			edgeObject1.layer = activeLayer;
			edgeObject2.layer = activeLayer;
		}
	}

	public void ShowEdge (bool showEdge) {
		edgeObject1.GetComponent<MeshRenderer>().enabled = showEdge;
		edgeObject2.GetComponent<MeshRenderer>().enabled = showEdge;
	}

	/// <summary>
	/// Endpoints must already have their graph position, since it is copied into quantumLinkNode.
	/// The return value says whether this edge is a quantum link.
	/// </summary>
	public bool SetupEdge (GameObject a, GameObject b, int edgePosition) {
		nodeA = a;
		nodeB = b;
		position = edgePosition;
		edgeAnim = gameObject.GetComponentsInChildren<Animator>();
		edgeMesh = gameObject.GetComponentsInChildren<MeshRenderer>();

		sparks = gameObject.GetComponentsInChildren<ParticleSystem>();

		if (quantumEntangle) {
			Node firstNode = nodeA.GetComponent<Node>();
			Node secondNode = nodeB.GetComponent<Node>();

			firstNode.quantumLinkNode = secondNode.position;
			secondNode.quantumLinkNode = firstNode.position;

			for (int i = 0; i < edgeMesh.Length; i++ ) {
				edgeMesh[i].enabled = false;
			}
		}

		GraphicsSetup();
		return quantumEntangle;
	}

	private void GraphicsSetup () {
		EdgeLayers(LayerMask.NameToLayer("Default"), LayerMask.NameToLayer("Edge_WHITE"), LayerMask.NameToLayer("Pulse_WHITE"));
		MaterialSetup(false);
		EdgePulseSetup();

		// The first two children are the visible segments and must be fetched before ShowEdge and
		// UpdateMaterial use them.
		edgeObject1 = gameObject.transform.GetChild(0).gameObject;
		edgeObject2 = gameObject.transform.GetChild(1).gameObject;

		gameObject.GetComponent<MeshRenderer>().enabled = false;

		ShowEdge(covered);
		UpdateMaterial();
	}

	private void MaterialSetup (bool missedEdge) {
		if (missedEdge) {
			gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().material = redAlphaMaterial;
			gameObject.transform.GetChild(1).gameObject.GetComponent<MeshRenderer>().material = redAlphaMaterial;
		} else if (SuperNodeEdge()) {
			gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().material = greenMaterial;
			gameObject.transform.GetChild(1).gameObject.GetComponent<MeshRenderer>().material = greenMaterial;
			gameObject.transform.GetChild(5).gameObject.SetActive(true);
		} else {
			gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().material = blueMaterial;
			gameObject.transform.GetChild(1).gameObject.GetComponent<MeshRenderer>().material = blueMaterial;
		}
	}

	private void EdgePulseSetup () {
		bool smallEdgeScale = gameObject.transform.localScale.y <= 0.7f;
		for (int i = 0; i < edgeAnim.Length; i++) {
			edgeAnim[i].speed = Random.Range(lowAnimSpeed, highAnimSpeed);
			// Each animator runs at a random speed in 0.5..0.8; edges at or below 0.7 localScale.y
			// keep only the first one active.
			if (smallEdgeScale && i > 0) {
				edgeAnim[i].gameObject.SetActive(false);
			}
		}
	}

	private void EdgeLayers (LayerMask iLayer, LayerMask aLayer, LayerMask pLayer) {
		inactiveLayer = iLayer;
		activeLayer = aLayer;
		pulseLayer = pLayer;
	}
	
	public void Toggle () {
		bool nodeAActive = nodeA.GetComponent<Node>().selected;
		bool nodeBActive = nodeB.GetComponent<Node>().selected;

		// if one of the two nodes is true, then the edge should be true
		covered = nodeAActive || nodeBActive;
		UpdateMaterial();
		ShowEdge(covered);
	}

	public bool SpecialEdge () {
		return nodeA.GetComponent<Node>().SpecialNode() || nodeB.GetComponent<Node>().SpecialNode();
	}

	public bool SuperNodeEdge () {
		return nodeA.GetComponent<Node>().superNode || nodeB.GetComponent<Node>().superNode;
	}

	public void MissedEdge (bool m) {
		missed = m;
		MaterialSetup(missed);
		// A missed edge stays visible even when neither endpoint is selected.
		ShowEdge(missed || covered);
	}

	public void Hacked () {
		float R = Random.Range(0.2f, 0.3f);
		float G = Random.Range(0.6f, 1f);
		float B = Random.Range(0.6f, 1f);
		Color sparkColor = new Color(R, G, B, 1);
		// Sparks play only on covered edges, all in one random colour, but each with its own start
		// delay of up to 0.25 seconds.
		if (covered) {
			for (int i = 0; i < sparks.Length; i++) {
				float delayAmount = Random.Range(0f, 0.25f);
				sparks[i].startDelay = delayAmount;
				sparks[i].startColor = sparkColor;
				sparks[i].Play();
			}
		}
	}

	public void StopHack () {
		if (covered) {
			for (int i = 0; i < sparks.Length; i++) {
				sparks[i].Stop();
			}
		}
	}
}
