using UnityEngine;
using System.Collections.Generic;

// Controls the puzzles and graph state
public class PuzzleData : MonoBehaviour {
    public int solution;
    public bool goldenNodePuzzle = false;
    [HideInInspector]
    public List<Node> nodes;
    [HideInInspector]
    public List<Edge> edges;
    [HideInInspector]
    public int totalGameEdges;
    [HideInInspector]
    public int pendingMoves;
    [HideInInspector]
    public bool chapterIntro;
    [HideInInspector]
    public bool completedChapterIntro;
    [HideInInspector]
    public bool chapterExit;
    [HideInInspector]
    public int lastNodeTapped;
    [HideInInspector]
    public List<int> yinNodes;
    [HideInInspector]
    public List<int> yangNodes;

    // private vars
    int numNodes, numEdges, minCover;


    void Awake() {
        chapterIntro = false;
        chapterExit = false;

        numNodes = gameObject.GetComponentsInChildren<Node>().Length;
        totalGameEdges = numEdges = gameObject.GetComponentsInChildren<Edge>().Length;

        nodes = new List<Node>();
        edges = new List<Edge>();

        yinNodes = new List<int>();
        yangNodes = new List<int>();
    }

    //determine if the graph is being loaded for the first time in a chapter (Chapter Intro)
    //or if the graph is being loaded after the introduction of the chapter.
    public void IntroPuzzle()
    {
        // With the default five sections of twelve, a chapter holds 60 puzzles; the product is
        // stored as float so the divisions below keep their fraction.
        float numPuzzlesInChapter = 
            GameManager.control.puzzlesPerSeciton * GameManager.control.sectionsPerChapter;
        // Shifting by a chapter minus one makes the quotient whole exactly on a chapter's first
        // puzzle: puzzle 61 with 60 per chapter gives 120 / 60 = 2, puzzle 62 gives 121 / 60, not
        // whole.
        float currentPuzzleNumber = GameManager.control.currentPuzzle + numPuzzlesInChapter - 1;
        int chapterNumber = (int)(currentPuzzleNumber / numPuzzlesInChapter);
        float chapterNumTest = (currentPuzzleNumber/numPuzzlesInChapter);

        // The whole-number test marks a chapter's first puzzle; points on record split it into a
        // first visit and a revisit after the intro was finished.
        if ( chapterNumber == chapterNumTest
            && PlayerData.control.pData[GameManager.control.currentPuzzle-1].totalPoints <= 0){
            chapterIntro = true;
            completedChapterIntro = false;
        } else if(chapterNumber == chapterNumTest 
            && PlayerData.control.pData[GameManager.control.currentPuzzle-1].totalPoints > 0){
            chapterIntro = false;
            completedChapterIntro = true;
        } else {
            chapterIntro = false;
            completedChapterIntro = false;
        }
    }

    //The core game has a puzzle associate with the chapter exit. This puzzle exists to demonstrate to the player they have learned
    //mechanics of the chatper. This set of methods is responsible for determining if a puzzle is in the Chapter exit position
    public void ExitPuzzle()
    {
        float puzzlesInChapter = 
            GameManager.control.puzzlesPerSeciton * GameManager.control.sectionsPerChapter;
        // Here the plain number divides evenly only on a chapter's last puzzle, such as 60 or 120
        // with 60 per chapter.
        float currentPuzzleNumber = GameManager.control.currentPuzzle;
        int chapterNumber = (int)(currentPuzzleNumber / puzzlesInChapter);
        float chapterNumTest = (currentPuzzleNumber / puzzlesInChapter);

        if (chapterNumber == chapterNumTest)
        {
            chapterExit = true;
        }
        else
        {
            chapterExit = false;
        }
    }

    // Finds the number of edges covered on the graph, except quantum entangled edges since they aren't required to tap.
    // Used for VictoryCheck()
    public int nEdgesCovered() {
        int covered = 0;
        for (int i = 0; i < edges.Count; i++) {
            if (edges[i].covered) {
                // Quantum entangled edges are left out because the player need not cover them,
                // matching totalGameEdges, which ConnectNodes lowers for each such edge.
                if (!edges[i].quantumEntangle) { // don't count quantum entangled edges
                    covered++;
                }
            }
        }
        return covered;
    }

    public void ConnectNodes(GameObject nodeAObject, GameObject nodeBObject, GameObject edgeObject) {

        Node nodeA = nodeAObject.GetComponent<Node>();
        Node nodeB = nodeBObject.GetComponent<Node>();

        // setup the node, if it hasn't been setup yet
        if (nodeA.position == -1) {
            nodeA.SetupNode(nodes.Count, numNodes);
            nodes.Add(nodeA);
            if (nodeA.yinNode) {
                yinNodes.Add(nodeA.position);
            } else if (nodeA.yangNode) {
                yangNodes.Add(nodeA.position);
            }
        }
        if (nodeB.position == -1) {
            nodeB.SetupNode(nodes.Count, numNodes);
            nodes.Add(nodeB);
            if (nodeB.yinNode) {
                yinNodes.Add(nodeB.position);
            } else if (nodeB.yangNode) {
                yangNodes.Add(nodeB.position);
            }
        }

        // Connect the two nodes together
        nodeA.setAdjacent(nodeB);
        nodeB.setAdjacent(nodeA);

        // setup the edge and add the nodes to it
        Edge edge = edgeObject.GetComponent<Edge>();
        // SetupEdge returns true for a quantum entangled edge, which drops out of the count needed
        // to win.
        if (edge.SetupEdge(nodeAObject, nodeBObject, edges.Count)) { 
            // edge was a quantum entangled edge
            totalGameEdges--;
        }
        edges.Add(edge);

        // Connect the two nodes to the edge
        nodeA.addEdge(edge);
        nodeB.addEdge(edge);

        // check if setup complete
        if (edges.Count == numEdges) { // all edges added

            // tell the Game Manager the setup is complete, before a quantum node's reset toggles it
            GameManager.control.GraphSetupComplete();

            NodeReset();
        }
    }

    // Called when the game has entered hacked state. Some things should rapidly scroll through options
    public void Hacked() {

        // Set all covered edges to their hacked state
        for (int i = 0; i < edges.Count; i++) {
            if (edges[i].covered) {
                edges[i].Hacked();
            }
        }

        // change all selected nodes to be hacked (scrolling through possible next nodes)
        for (int i = 0; i < nodes.Count; i++) {
            if (nodes[i].selected) {
                nodes[i].Hacked();
            }
        }
    }

    // Called when the hack state is ending and we need to reset back to before
    public void StopHack() {
        // Take all covered edges out of their hacked state
        for (int i = 0; i < edges.Count; i++) {
            if (edges[i].covered) {
                edges[i].StopHack();
            }
        }

        // change all selected nodes to be stop hacking (no more scrolling between next nodes)
        for (int i = 0; i < nodes.Count; i++) {
            if (nodes[i].selected) {
                nodes[i].StopHack();
            }
        }
    }

    // Called when the player has won the level and curr solution needs to be shown
    // or when player enables show when hacked, and notices an uncovered node
    public void UncoverEdges(bool show) {
        // Showing marks only the uncovered edges, and hiding clears only those flagged missed, so
        // covered edges keep their state either way.
        if (show) { // display missed unfound only
            for (int i = 0; i < edges.Count; i++) {
                if (!edges[i].covered) {
                    edges[i].MissedEdge(show);
                }
            }
        } else { // remove red edges
            for (int i = 0; i < edges.Count; i++) {
                if (edges[i].missed) {
                    edges[i].MissedEdge(show);
                }
            }
        }
    }

    // Resets node visual states
    private void NodeReset() {
        for (int i = 0; i < nodes.Count; i++) {
            nodes[i].ResetNode();
        }
    }

    /// <summary>
    /// Also clamps a negative count back to zero, so a surplus of decrements never carries over.
    /// </summary>
    public bool PendingMoves() {
        if (pendingMoves > 0) {
            return true;
        } else {
            pendingMoves = 0;
            return false;
        }
    }

    // Locks all nodes except for the target node specified
    // if string.Empty was passed then nothing is changed; if the target node is not found all nodes will be locked.
    public void LockAllBut(string targetNode) {
        // Throws on a null name, since Length is read before any check.
        if (targetNode.Length == 0)
        {
            return;
        }


        // Every node's lock is rewritten, so a name that matches no node leaves them all locked.
        for (int i = 0; i < nodes.Count; i++)
        {
            if (nodes[i].gameObject.name == targetNode)
            {
                nodes[i].isLocked = false;
            }
            else
            {
                nodes[i].isLocked = true;
            }
            nodes[i].UpdateVisuals();
        }
    }  

    // When we have stuck, we can't do anything more
    public bool NoAvailableNodes() {
        for (int i = 0; i < nodes.Count; i++) {
            // A node can still be tapped only if it is neither disabled nor already selected.
            if (!nodes[i].disabled && !nodes[i].selected) {
                return false; // we have atleast one node we can tap
            }
        }
        // no nodes to tap
        return true;
    }

    public void Reset() {
        // Edges start uncovered, as on the first load, so a quantum node's toggle in the node
        // reset cannot find the board complete.
        for (int i = 0; i < edges.Count; i++) {
            edges[i].covered = false;
        }
        NodeReset();


        // reset edges
        for (int i = 0; i < edges.Count; i++) {
            // Toggle is relied on to turn each edge back on here, so a reset follows the node
            // reset.
            edges[i].Toggle(); // initializes them to being on
        }
    }
}
