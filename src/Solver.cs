using UnityEngine;
using System.Collections.Generic;

// This class computes the solution for a game
public class Solver : MonoBehaviour {

    // Contains what TreeNode objects containing degree values.
    // Specifically: List<TreeNode>[i] contains only treeNodes with degree i
    // i ranges from 0 to MaxDegree
    protected PuzzleData graph;
    /// <summary>
    /// degrees[i] holds the tree nodes whose current degree is i; activated nodes sit in bucket 0.
    /// </summary>
    protected List<TreeNode>[] degrees;
    protected List<TreeNode> nodes;
    protected List<Node> bestSolution;

    void Awake() {
        graph = PuzzleManager.control.graph;
        bestSolution = new List<Node>();
        nodes = new List<TreeNode>();
    }

    /// <summary>
    /// Builds one TreeNode per game node, in the same order as graph.nodes, so adjNodes positions
    /// index into nodes directly.
    /// </summary>
    public List<Node> Solve() {
        // Make degrees longer than it will need to be 
        // (we determine required length based on largest degree)
        int maxDegree = 0;
        for (int i = 0; i < graph.nodes.Count; i++) {
            int nodeDegree = graph.nodes[i].Degree();
            if(nodeDegree > maxDegree) {
                maxDegree = nodeDegree;
            }
        }
        // Degrees only fall from their starting value, so the largest starting degree bounds every
        // bucket index.
        degrees = new List<TreeNode>[maxDegree + 1];

        // initialize degrees elements
        for (int i = 0; i < degrees.Length; i++) {
            degrees[i] = new List<TreeNode>();
        }
        for (int i = 0; i < graph.nodes.Count; i++) {  
            // create tree node for this game node
            TreeNode treeNode = new TreeNode(graph.nodes[i], this);
            nodes.Add(treeNode);

            // add TreeNode to the appropriate degrees bucket
            degrees[treeNode.maxDegree].Add(treeNode);
        }

        // Call Find Bestsolution to get the (shortest) solution we can find
        FindBestSolution(1, GetMaxNode());
        string debug = "Nodes: ";
        for (int i = 0; i < bestSolution.Count; i++) {
            debug = debug + bestSolution[i].name + " - ";
        }
        return bestSolution;
    }

    // Main recursive method for finding the minimum number of moves
    private void FindBestSolution(int numMoves, TreeNode n) {
        n.isTapped = 1;
        n.Activate();

        // keeps track of twin nodes selected (reset after every recursive call)
        List<TreeNode> prevTwinNodes = new List<TreeNode>();

        // check if we aren't going to be able to find a better solution because of too many moves
        TreeNode maxNode = GetMaxNode();
        if (maxNode != null && maxNode.degree > 0) {
            maxNode.parent = n;

            // If we haven't beaten our best solution, try tapping maxNode
            if (numMoves + 1 < bestSolution.Count ||
                bestSolution.Count == 0) {
                FindBestSolution(numMoves + 1, maxNode);
            }

            // reset tap stuff
            maxNode.parent = null;
            // From here n is treated as untapped (-1), and its untapped neighbours are all tapped
            // in its place.
            n.isTapped = -1;
            n.Deactivate();

            // This pruning step checks whether we can even find a better solution than our current best in this recursion.
            // It only runs once we already have a best solution to compare against
            if (bestSolution.Count != 0 && numMoves + n.degree <= bestSolution.Count) {
                // for all nodes adjacent to n, tap them, and consider recursing into them 
                // this is true if the node isn't twin node
                bool deadEnd = false;
                for (int i = 0; i < n.node.adjNodes.Count; i++) {
                    int pos = n.node.adjNodes[i];
                    if (nodes[pos].isTapped == 0) { // this node has not been tapped (not in path)
                        nodes[pos].isTapped = 1;
                        nodes[pos].Activate();
                        numMoves++;

                        // set our parent so a list can be made
                        nodes[pos].parent = (prevTwinNodes.Count > 0 ?
                            prevTwinNodes[prevTwinNodes.Count - 1] : n);

                        prevTwinNodes.Add(nodes[pos]);

                    } else if (nodes[pos].isTapped == -1) {
                        deadEnd = true; //leaf node dead end
                        break;
                    }
                }
                // finishes
                if (!deadEnd) {
                    // Every node in bucket 0 means no edge is left uncovered.
                    if (degrees[0].Count == nodes.Count) {
                        bestSolution = (prevTwinNodes.Count > 0 ?
                            prevTwinNodes[prevTwinNodes.Count - 1] : n).GetList();
                    } else {
                        maxNode = GetMaxNode();
                        // Parents chain through the neighbours just tapped, so GetList can walk
                        // the whole path back.
                        maxNode.parent = (prevTwinNodes.Count > 0 ?
                            prevTwinNodes[prevTwinNodes.Count - 1] : n); // last only back to n
                        FindBestSolution(numMoves, maxNode);
                        maxNode.parent = null;
                    }
                }
            }
        } else { // no max node
            if (degrees[0].Count == nodes.Count) {
                bestSolution = n.GetList();
            }
        }

        // reset the twin nodes we visited
        foreach (TreeNode twinNode in prevTwinNodes) {
            twinNode.Reset();
        }
        // reset tap stuff
        n.Reset();
    }

    // Returns the maximal degree node whose isTapped isn't -1 
    // (relies on activate/deactivate methods working properly)
    private TreeNode GetMaxNode() {
        // Scans from the highest degree down and returns the first untapped node, or null when
        // none is left.
        for (int i = degrees.Length - 1; i >= 0; i--) {
            if (degrees[i].Count > 0) {
                for (int j = 0; j < degrees[i].Count; j++) {
                    if (degrees[i][j].isTapped == 0) {
                        return degrees[i][j];
                    }
                }
            }
        }
        Debug.Log("Failed to find max node");
        return null;
    }

    // stores information about the nodes in our tree
    protected class TreeNode {
        public Node node;
        /// <summary>
        /// 1 is in the current path, -1 is excluded from it, 0 is still open.
        /// </summary>
        public int isTapped; // 0 false, 1 true, -1 unreachable
        private bool isActive;
        public TreeNode parent;

        public readonly int maxDegree; // what this node's degree is at game startup
        public int degree;

        // used to keep track of which node this tree node is
        private Solver solver; 

        public TreeNode(Node n, Solver s) {
            node = n;
            isTapped = 0;
            isActive = false;
            parent = null;
            maxDegree = node.Degree();
            degree = maxDegree;
            solver = s;
        }

        // If isActive, then we can ignore this node's degree/When we activate a node, move it to the bucket for degree 0
        // Lower the degree of all adjacent nodes
        public void Activate() {
            // Guards against applying the degree change twice.
            if (isActive) {
                return;
            }
            isActive = true;
            SetDegree(0);
            for (int i = 0; i < node.adjNodes.Count; i++) {
                int adjPosition = node.adjNodes[i];
                if (!solver.nodes[adjPosition].isActive) { // not active
                    solver.nodes[adjPosition].IncrementDegree(-1); // decrement the current adjacent node by 1
                }
            }
        }
         
        // Take this node off active (we can check it's degree again) 
        // Raise the degrees of all non-active adjacent nodes
        // Set our degree to the non-active adjacent nodes
        public void Deactivate() {
            if (!isActive) {
                return;
            }
            isActive = false;
            // Each active neighbour already covers one of this node's edges, so the restored
            // degree counts only edges to inactive nodes.
            int nodeDegree = maxDegree;
            for (int i = 0; i < node.adjNodes.Count; i++) {
                int adjPosition = node.adjNodes[i];
                if (!solver.nodes[adjPosition].isActive) {
                    solver.nodes[adjPosition].IncrementDegree(1); // increment the current adjacent node by 1
                } else {
                    nodeDegree--;
                }

            }
            // set our new degree relative to active nodes
            SetDegree(nodeDegree);
        }

        // Increment the degree for this tree node 
        // (assumes it is important to keep track of this node's degree (not active))
        private void IncrementDegree(int inc) {
            // The node is moved between buckets so degrees stays in step with degree.
            solver.degrees[degree].Remove(this);
            degree += inc;
            solver.degrees[degree].Add(this);
        }
        private void SetDegree(int deg) {
            solver.degrees[degree].Remove(this);
            degree = deg;
            solver.degrees[degree].Add(this);
        }

        // resets a node's isTapped boolean/activeness
        // (this is only done when the node has isTapped == 1 or -1)
        public void Reset() {
            Deactivate();
            isTapped = 0;
            parent = null;
        }

        // Allows for back tracking to give us a list of moves
        public List<Node> GetList() {
            List<Node> moves;
            // Recursion reaches the root first, so moves come out in tap order; nodes with
            // isTapped other than 1 are skipped.
            if (parent == null) {
                moves = new List<Node>();
            } else {
                moves = parent.GetList();
            }


            // Add this node
            if (isTapped == 1) {
                moves.Add(node);
            }
            return moves;
        }
    }
}
