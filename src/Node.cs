/*
 * Holds one puzzle node's graph links, state and visuals. Neighbours are stored as positions that
 * index PuzzleManager's graph.nodes, alongside the attached Edge components. A player tap enters
 * ToggleActive, which flips selected and spreads the change to a quantum partner, to yin or yang
 * counterparts, to super-node neighbours after a delay and to blocked neighbours. It then
 * refreshes edges, visuals and score. The degree helpers feed the label that follows the node on
 * screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Node : MonoBehaviour {

	public bool superNode;
	public bool blockingNode;
	public bool yinNode;
	public bool yangNode;

	public Material redMaterial;
	public Material greenMaterial;
	public Material purpleMaterial;
	public Material blackMaterial;
	private LayerMask defaultMask;
	private LayerMask whiteMask;
	private LayerMask pulseMask;
	public Material whiteMaterial;
	public Material yellowMaterial;

	public Mesh superNodeMesh;
	public Mesh disablerNodeMesh;
	public Mesh quantumNodeMesh;

	// Variables for the graph
	[HideInInspector]
	public int currentDegree;
	[HideInInspector]
	public float childAvgDegree;
	[HideInInspector]
	public bool dangleNode;
	[HideInInspector]
	public GameObject nodeLabel;

	[HideInInspector]
	public int nConnections;
	[HideInInspector]
	public bool disabled;
	[HideInInspector]
	public bool selected;
	[HideInInspector]
	public List<int> adjNodes;  // adjacency list of current node
	[HideInInspector]
	public List<Edge> edges;    // adjacency list of current node
	[HideInInspector]
	public int position = -1;

	[HideInInspector]
	public int quantumLinkNode = -1;

	private GameObject outerRing;
	private GameObject innerRing;
	private GameObject eyeYY;
	private GameObject bodyYY;

	private ParticleSystem[] explosions;

	/// <summary>
	/// Seconds before a toggle cascaded from a super, yin or yang node takes effect.
	/// </summary>
	private float specialNodeDelay = 0.5f;

	/// <summary>
	/// Parity of this node's player toggles, used to decide when an undo record is made.
	/// </summary>
	private bool directSelected = false;
	private bool labelReady = false;

	public bool isLocked = false;

	/// <summary>
	/// True when the next scored player toggle adds a point, false when it removes one.
	/// </summary>
	private bool scoreToggle = true;

	// Animation speed display on the Node Objects
	private float lowAnimSpeed = 0.9f;
	private float highAnimSpeed = 1.1f;

	/// <summary>
	/// Expects child 0 to be the inner ring with body and eye children, child 1's first child the
	/// outer ring, and child 3 the label. The label is moved under NodeLabels with z set to 0.
	/// </summary>
	public void SetupNode (int pos, int numNodes) {
		innerRing = gameObject.transform.GetChild(0).gameObject;
		outerRing = gameObject.transform.GetChild(1).GetChild(0).gameObject;
		explosions = gameObject.GetComponentsInChildren<ParticleSystem>();
		bodyYY = innerRing.transform.GetChild(0).gameObject;
		eyeYY = innerRing.transform.GetChild(1).gameObject;
		nodeLabel = gameObject.transform.GetChild(3).gameObject;

		nodeLabel.transform.SetParent(GameObject.Find("NodeLabels").transform, false);
		nodeLabel.transform.position = new Vector3(nodeLabel.transform.position.x, nodeLabel.transform.position.y, 0);
		NodeLabelLocation();
		labelReady = true;

		position = pos;
		adjNodes = new List<int>();
		edges = new List<Edge>();
		defaultMask = LayerMask.NameToLayer("Default");
		whiteMask = LayerMask.NameToLayer("WHITE");
		pulseMask = LayerMask.NameToLayer("Pulse_WHITE");

		innerRing.GetComponent<Animator>().speed = Random.Range(lowAnimSpeed, highAnimSpeed);
		UpdateObjectAnimation();
	}

	void OnDestroy () {
		// The label no longer sits under this node, so it is destroyed explicitly.
		Destroy(nodeLabel);
	}

	void Update () {

		if (!GameManager.control.puzzleTransitionComplete) {
			NodeLabelLocation();
		}
	}

	public void NodeLabelLocation () {
		if (!labelReady) {
			return;
		}
		nodeLabel.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 0);
		// The label copies the scale of PuzzleManager's object whenever the two differ.
		if (nodeLabel.GetComponent<RectTransform>().localScale != PuzzleManager.control.gameObject.transform.localScale) {
			nodeLabel.GetComponent<RectTransform>().localScale = PuzzleManager.control.gameObject.transform.localScale;
		}
	}

	/// <summary>
	/// There is no duplicate check, so nConnections counts calls.
	/// </summary>
	public void setAdjacent (Node otherNode) {
		// Update my current adjacency list
		adjNodes.Add(otherNode.position);
		nConnections++;
	}

	public void addEdge (Edge e) {
		edges.Add(e);
	}

	// Turns on or off this node, and changes color appropriately
	public void ToggleActive () {
		ToggleActive(-1);
	}

	/// <summary>
	/// selected is preset to the linked node's state and then flipped by the private overload, so
	/// this node ends opposite to it: a selected partner leaves it unselected.
	/// </summary>
	public void ToggleActive (int linkedPosition, bool linkedNodeActive) {
		selected = linkedNodeActive;
		ToggleActive(linkedPosition);
	}
	/// <summary>
	/// Locks the interface and counts a pending move; Delay waits specialNodeDelay, unlocks,
	/// uncounts and then toggles.
	/// </summary>
	private void DelayedToggleActive (int nodeToggler) {
		GraphicsSystemControl.control.uiManager.uiButtonFunctions.LockInterface((int)GameManager.Locking.ALL);
		PuzzleManager.control.graph.pendingMoves++;
		StartCoroutine(Delay(nodeToggler));
	}

	IEnumerator Delay (int nodeToggler) {
		yield return new WaitForSeconds(specialNodeDelay);
		GraphicsSystemControl.control.uiManager.uiButtonFunctions.LockInterface((int)GameManager.Locking.ANONE);
		PuzzleManager.control.graph.pendingMoves--;
		ToggleActive(nodeToggler);
	}

	/// <summary>
	/// nodeToggler is -1 for a player tap, -2 for a yin/yang cascade, and otherwise the position of
	/// the node that caused this toggle.
	/// </summary>
	private void ToggleActive (int nodeToggler) {
		// we know this node was directly pressed.. not toggled by the game
		bool directToggle = (nodeToggler == -1);

		// quantumLinkNode not -1 if it is currently a quantum link node
		bool quantumLinkSwitch = (quantumLinkNode != -1);

		bool disablerToggle = (nodeToggler == -2);

		if (directToggle && !disabled && !isLocked) {
			// Update how player is selecting nodes
			PlayerData.control.NodeToggle(this);
		}

		// Only player taps are refused here; cascaded toggles still flip disabled or locked nodes.
		if (disabled || isLocked) {
			if (directToggle) {
				GraphicsSystemControl.control.dialogManager.ReactionPost(0);
				return;
			}
		}
		// A non-quantum tap that would add a point is refused once the score reaches the solution;
		// taps that would remove a point still pass.
		if (!quantumLinkSwitch && directToggle && scoreToggle && GameManager.control.score >= PuzzleManager.control.graph.solution) {
			GraphicsSystemControl.control.dialogManager.ReactionPost(1);
			return;
		}

		selected = !selected;

		if (directToggle) {
			directSelected = !directSelected;
			// Every second player toggle of this node makes an undo record, flagged by whether a
			// different node was tapped last.
			if (!directSelected) {
				GameManager.control.RecordUndo((position != PuzzleManager.control.graph.lastNodeTapped));
			}
			PuzzleManager.control.graph.lastNodeTapped = position;
		}
			
		// Skipping the caller ends the exchange: tapping A calls B with A's position, which B's
		// check then matches.
		if (quantumLinkSwitch && quantumLinkNode != nodeToggler ) {
			PuzzleManager.control.graph.nodes[quantumLinkNode].ToggleActive(position, selected);
		}

		for (int i = 0; i < edges.Count; i++) {
			edges[i].GetComponentInChildren<Edge>().Toggle();
		}

		// Toggles made with -2 do not cascade again, so a yin tap toggles each yang node once and
		// no yang node answers back.
		if (yinNode && !disablerToggle) {
			for ( int i = 0; i < PuzzleManager.control.graph.yangNodes.Count; i++) {
				int doomedNode = PuzzleManager.control.graph.yangNodes[i];
				PuzzleManager.control.graph.nodes[doomedNode].DelayedToggleActive(-2);
			}
		} else if (yangNode && !disablerToggle) {
			for ( int i = 0; i < PuzzleManager.control.graph.yinNodes.Count; i++) {
				int doomedNode = PuzzleManager.control.graph.yinNodes[i];
				PuzzleManager.control.graph.nodes[doomedNode].DelayedToggleActive(-2);
			}
		}

		// Yin/yang neighbours are always toggled; other neighbours are toggled unless they
		// triggered this toggle, so two adjacent super nodes do not bounce.
		if (superNode) {
			for (int i = 0; i < adjNodes.Count; i++) {
				int adjNode = adjNodes[i];
				bool yinYangNode = PuzzleManager.control.graph.nodes[adjNode].YinYangNode();
				if (yinYangNode) {
					PuzzleManager.control.graph.nodes[adjNode].DelayedToggleActive(position);
				}
			}
			for (int i = 0; i < adjNodes.Count; i++) {
				int adjNode = adjNodes[i];
				bool sneakyNodeLink = (adjNode == nodeToggler);
				bool yinYangNode = PuzzleManager.control.graph.nodes[adjNode].YinYangNode();
				if (!sneakyNodeLink && !yinYangNode) {
					PuzzleManager.control.graph.nodes[adjNode].DelayedToggleActive(position);
				}
			}
		}

		// Each neighbour's disabled flag is recomputed after this blocker changes state.
		if (blockingNode) {
			for (int i = 0; i < adjNodes.Count; i++) {
				DisableNode(PuzzleManager.control.graph.nodes[adjNodes[i]]);
			}
		}

		UpdateVisuals();
		AdjustScore(directToggle, quantumLinkSwitch);
		GameManager.control.NodeToggle(selected);
	}

	/// <summary>
	/// Only player taps on non-quantum nodes score: the first tap adds 1, the next subtracts 1, and
	/// so on.
	/// </summary>
	private void AdjustScore (bool userDirect, bool qeNode) {
		if (!userDirect) {
			return;
		}
		if (qeNode) {
			return;
		}
			
		if (scoreToggle) {
			GameManager.control.UpdateScore(1, gameObject.transform.position);
		} else {
			GameManager.control.UpdateScore(-1, gameObject.transform.position);
		}
		scoreToggle = !scoreToggle;
	}

	private void UpdateScoreQE () {
		// update the score for the QE node too
		if ( selected == PuzzleManager.control.graph.nodes[quantumLinkNode].selected && !scoreToggle) {
			GameManager.control.score--;
			scoreToggle = true;
			PuzzleManager.control.graph.nodes[quantumLinkNode].scoreToggle = true;
		}else if ( scoreToggle && selected != PuzzleManager.control.graph.nodes[quantumLinkNode].selected ) {
			GameManager.control.score++;
			scoreToggle = false;
			PuzzleManager.control.graph.nodes[quantumLinkNode].scoreToggle = false;
		}
	}

	/// <summary>
	/// A selected blocker disables the neighbour. Otherwise the neighbour is re-enabled, unless
	/// another selected blocking node next to it still disables it.
	/// </summary>
	public void DisableNode (Node adjacentNode) {
		if (selected) {
			// An active disabler node, disables adjacent nodes
			adjacentNode.disabled = true;
		} else {
			adjacentNode.disabled = false;

			// Check for other adjacent nodes disabling this node
			for (int i = 0; i < adjacentNode.adjNodes.Count; i++) {
				int anotherNode = adjacentNode.adjNodes[i];
				if (PuzzleManager.control.graph.nodes[anotherNode].selected && PuzzleManager.control.graph.nodes[anotherNode].blockingNode) {
					adjacentNode.disabled = true;
					break;
				}
			}

		}
		adjacentNode.UpdateVisuals();
	}

	public void UpdateVisuals () {
		LayerMask layerStatus;
		// The outer ring shows only the disabled or locked state. The inner ring sits on WHITE
		// when unselected; when selected it is on the pulse layer during play and on Default once
		// the game is over.
		if (disabled || isLocked) {
			layerStatus = whiteMask;
		} else {
			layerStatus = defaultMask;
		}

		if (GameManager.control.isGameOver) {
			SetObjectLayer(outerRing, layerStatus, layerStatus);
			SetObjectLayer(innerRing, defaultMask, whiteMask);
		} else {
			SetObjectLayer(outerRing, layerStatus, layerStatus);
			SetObjectLayer(innerRing, pulseMask, whiteMask);
			UpdateObjectAnimation();
		}
	}

	/// <summary>
	/// Each matching check overwrites the inner ring's material and mesh, so the last match in the
	/// order blocking, super, quantum, yin/yang decides. Selection does not change the material, as
	/// both arguments match.
	/// </summary>
	public void NodeMeshSetup () {
		if (blockingNode) {
			SetObjectMaterial(innerRing, redMaterial, redMaterial);
			innerRing.GetComponent<MeshFilter>().mesh = disablerNodeMesh;
		} 
		if (superNode) {
			SetObjectMaterial(innerRing, greenMaterial, greenMaterial);
			innerRing.GetComponent<MeshFilter>().mesh = superNodeMesh;
			innerRing.transform.localScale = new Vector3(1,1, 0.25f);
		}
		if (quantumLinkNode != -1) {
			SetObjectMaterial(innerRing, purpleMaterial, purpleMaterial);
			innerRing.GetComponent<MeshFilter>().mesh = quantumNodeMesh;
		}
		if (YinYangNode()) {
			bodyYY.GetComponent<MeshRenderer>().enabled = true;
			eyeYY.GetComponent<MeshRenderer>().enabled = true;
			SetObjectMaterial(innerRing, yellowMaterial, yellowMaterial);
			if (yinNode) {
				SetObjectMaterial(bodyYY, whiteMaterial, whiteMaterial);
				SetObjectMaterial(eyeYY, blackMaterial, blackMaterial);
			} else {
				SetObjectMaterial(bodyYY, blackMaterial, blackMaterial);
				SetObjectMaterial(eyeYY, whiteMaterial, whiteMaterial);
			}
		}
	}

	private void UpdateObjectAnimation () {
		innerRing.GetComponent<Animator>().SetBool("NodeActive", !selected);
	}

	private void SetObjectLayer (GameObject o, LayerMask selectedMask, LayerMask notSelectedMask) {
		if (selected) {
			o.layer = selectedMask;
		} else {
			o.layer = notSelectedMask;
		}
	}

	private void SetObjectMaterial (GameObject o, Material selectedMaterial, Material notSelectedMaterial) {
		if (selected) {
			o.GetComponent<MeshRenderer>().material = selectedMaterial;
		} else {
			o.GetComponent<MeshRenderer>().material = notSelectedMaterial;
		}
	}

	public void Hacked () {
		float R = Random.Range(0.2f, 0.3f);
		float G = Random.Range(0.6f, 1f);
		float B = Random.Range(0.6f, 1f);
		Color sparkColor = new Color(R, G, B, 1);

		// Explosions play only on selected nodes, all in one random colour.
		if (selected) {
			for (int i = 0; i < explosions.Length; i++) {
				explosions[i].startColor = sparkColor;
				explosions[i].Play();
			}
		}
	}

	public void StopHack () {
		if (selected) {
			for (int i = 0; i < explosions.Length; i++) {
				explosions[i].Stop();
			}
		}
	}

	public int Degree () {
		return edges.Count;
	}

	/// <summary>
	/// Averages the current degree of neighbours that still have uncovered edges, and sets
	/// dangleNode if any of them has exactly one. Degrees 3, 0 and 1 give 4 / 2 = 2 with dangleNode
	/// true. With no such neighbour it computes 0 / 0, giving NaN.
	/// </summary>
	public float ChildAvgDegree () {
		float adjDegSum = 0;
		int numUnselectedNodes = 0;

		dangleNode = false;

		for (int i = 0; i < adjNodes.Count; i ++) {
			int adjDegree = PuzzleManager.control.graph.nodes[adjNodes[i]].CurrentDegree();
			if (adjDegree > 0) {
				adjDegSum += adjDegree;
				numUnselectedNodes ++;
			}
			if (adjDegree == 1) {
				dangleNode = true;
			}
		}
		return (adjDegSum / numUnselectedNodes);
	}

	public int CurrentDegree () {
		// Four edges with one covered give 3.
		int reducedDegree = edges.Count;
		for (int i = 0; i < edges.Count; i++) {
			if (edges[i].covered) {
				reducedDegree --;
			}
		}
		return reducedDegree;
	}

	public void UpdateNodeLabels () {
		// Special nodes show no number; others show their current degree and refresh the cached
		// degree fields.
		if (SpecialNode()) {
			nodeLabel.GetComponent<Text>().text = string.Empty;
		} else {
			currentDegree = CurrentDegree();
			childAvgDegree = ChildAvgDegree();
			nodeLabel.GetComponent<Text>().text = currentDegree + string.Empty;
		}

	}

	public bool YinYangNode () {
		return yinNode || yangNode;
	}

	public bool SpecialNode () {
		return YinYangNode() || superNode || blockingNode;
	}

	public void ResetNode () {
		selected = false;
		disabled = false;
		scoreToggle = true;
		directSelected = false;

		// A quantum node is toggled once after reset, as by itself rather than by a player tap, so
		// neither the score nor undo is touched.
		if (quantumLinkNode != -1) {
			ToggleActive(position);
		}
		// Mesh and layers are applied after the quantum toggle so they match its resulting
		// selection.
		NodeMeshSetup();
		UpdateVisuals();
	}
}
