/*
 * Keeps one persistent instance reachable through control: the first to wake survives scene loads
 * and finds the effects controller, UI manager and dialog manager by object name; any later copy
 * destroys its own object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GraphicsSystemControl : MonoBehaviour
{
	public static GraphicsSystemControl control;

	[HideInInspector]
	public SpecialFXController specialFXController;
	[HideInInspector]
	public UIManager uiManager;
	[HideInInspector]
	public DialogManager dialogManager;


	void Awake()
	{
		if(control == null)
		{
			DontDestroyOnLoad(gameObject);
			control = this;

			LoadSystems();
		}
		else if(control!=this)
		{
			Destroy(gameObject);
		}
	}

	void LoadSystems()
	{
		specialFXController = GameObject.Find("MainCamera").GetComponent<SpecialFXController>();
		uiManager = GameObject.Find("Canvases").GetComponent<UIManager>();
		dialogManager = GameObject.Find("DialogObjects").GetComponent<DialogManager>();

	}

}
