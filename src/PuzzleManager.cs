using UnityEngine;


public class PuzzleManager : MonoBehaviour {
    public static PuzzleManager control;
    public int testPuzzle = 0;
    [HideInInspector]
    public PuzzleData graph;

    void Awake () {
        control = this;
    }


	// Use this for initialization
	void Start () {
        // A puzzle number below one means nothing chose a puzzle, so testPuzzle is played instead.
        if (GameManager.control.currentPuzzle < 1) { //check if load start was the method used to open the game
            GameManager.control.currentPuzzle = testPuzzle;
        }
        LoadPuzzle();
	}

    public void LoadPuzzle() {
        Debug.Log("Load Puzzle");
        gameObject.transform.position = new Vector3(0, 0, 0);
        gameObject.transform.localScale = new Vector3(1, 1, 1);

        // Index 3 of the returned positions is used as the scene number for this puzzle.
        int sceneNum = GameManager.control.PuzzlePositions(GameManager.control.currentPuzzle)[3];

        if (sceneNum != Application.loadedLevel) { // load the level
            Application.LoadLevel(sceneNum);
        }

        // use the puzzle we should be on to get its name, then load it from the resources folder, and setup side
        string puzzleName = Puzzles.PuzzleName(GameManager.control.currentPuzzle);
        // The puzzle is found by its name in puzzles, so a prefab missing from Resources leaves
        // graphLoad null and the next line throws.
        GameObject graphLoad = Instantiate(Resources.Load(puzzleName)) as GameObject;

        // setup it's side in scene
        graphLoad.transform.SetParent(GameObject.Find("Puzzle").transform, false);
        graph = graphLoad.GetComponent<PuzzleData>();
    }

    public void RemoveOldPuzzle() {
        Debug.Log("remove old puzzle");
        // With no children there is no puzzle to remove, and graph may not yet be set.
        if (gameObject.transform.childCount < 1) {
            return;
        }

        // Nodes and edges are hidden at once because Destroy only takes effect at the end of the
        // frame.
        for (int i = 0; i < graph.nodes.Count; i++) {
            graph.nodes[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < graph.edges.Count; i++) {
            graph.edges[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < gameObject.transform.childCount; i++) { // clean up children
            Destroy(gameObject.transform.GetChild(i).gameObject);
        }

    }
}
