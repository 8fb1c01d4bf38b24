/*
 * Lets a scene run on its own by creating a GameStepManager and keeping only one active tester. On
 * its first Update it dispatches OnPrepareSceneForTest, then starts the steps at startAtStep's id
 * or at zero.
 */
using UnityEngine;

public class MiniGameTester : DispatchingMonoBehaviour
{
	public static bool allowTesters = true;
	private GameStepManager manager;
	public GameStepInfo startAtStep;
	
	
	private bool active;
	private bool initialized;
	
	public MiniGameTester()
	{
	}
	
	void Awake()
	{
		
		
		MiniGameTester[] testers = GameObject.FindObjectsOfType(typeof(MiniGameTester)) as MiniGameTester[];
		// A tester that finds another one already active removes its whole game object, and
		// allowTesters set to false does the same.
		if(System.Array.Exists(testers, tester => tester != this && tester.active))
		{
			Destroy(this.gameObject);
		}
		else
		{
			if(allowTesters)
			{
Debug.Log("MiniGameTester creating stepManager");
				active = true;
				GameObject go = new GameObject();
				manager = go.AddComponent<GameStepManager>();
			}
			else
			{
				Destroy (this.gameObject);
			}
			
		}
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// wait until all of the components are setup
		if(initialized)
		{
			return;
		}
		
		if(!active)
		{
			return;
		}
		
		this.DispatchMessage("OnPrepareSceneForTest", null);
		
		if(startAtStep != null)
		{
			manager.Initialize((uint)startAtStep.id);
		}
		else
		{
			manager.Initialize(0);
		}
		
		tk2dTextureLoader loader = GameObject.FindObjectOfType(typeof(tk2dTextureLoader))as tk2dTextureLoader;
	
		// Set last so this setup runs on one frame only.
		initialized = true;
		
	}
}
