/*
 * Button handlers for a level-select screen. Each level click stores its level number in
 * GAME_DEFINE.SELECT_LEVEL and then loads the GameTest scene, where that static field carries the
 * choice. Click_LevelBall and Click_LevelBall1 both pick level 1. A separate handler turns on the
 * network flag and asks the SyncManager object's c_synchronize component to build its sync data.
 */
using UnityEngine;

public class BT_LevelBall : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void Click_LevelBall ()
	{
		goGame (1);
	}

	public void Click_LevelBall1 ()
	{
		goGame (1);
	}

	public void Click_LevelBall2 ()
	{
		goGame (2);
	}

	public void Click_LevelBall3 ()
	{
		goGame (3);
	}

	public void Click_LevelBall4 ()
	{
		goGame (4);
	}

	public void Click_LevelBall5 ()
	{
		goGame (5);
	}

	public void Click_LevelBall6 ()
	{
		goGame (6);
	}

	public void Click_LevelBall7 ()
	{
		goGame (7);
	}

	public void Click_LevelBall8 ()
	{
		goGame (8);
	}

	public void Click_LevelBall9 ()
	{
		goGame (9);
	}

	public void Click_LevelBall10 ()
	{
		goGame (10);
	}

	public void Click_LevelBall11 ()
	{
		goGame (11);
	}

	public void Click_LevelBall12 ()
	{
		goGame (12);
	}

	public void Click_LevelBall13 ()
	{
		goGame (13);
	}

	public void Click_LevelBall14 ()
	{
		goGame (14);
	}

	public void Click_LevelBall15 ()
	{
		goGame (15);
	}

	public void Click_LevelBall16 ()
	{
		goGame (16);
	}

	public void Click_LevelBall17 ()
	{
		goGame (17);
	}

	public void Click_LevelBall18 ()
	{
		goGame (18);
	}

	public void Click_LevelBall19 ()
	{
		goGame (19);
	}

	public void Click_LevelBall20 ()
	{
		goGame (20);
	}

	public void Click_LevelBall21 ()
	{
		goGame (21);
	}

	public void Click_LevelBall22 ()
	{
		goGame (22);
	}

	public void Click_LevelBall23 ()
	{
		goGame (23);
	}

	public void Click_LevelBall24 ()
	{
		goGame (24);
	}

	public void Click_LevelBall25 ()
	{
		goGame (25);
	}

	public void Click_LevelBall26 ()
	{
		goGame (26);
	}

	public void Click_LevelBall27 ()
	{
		goGame (27);
	}

	public void Click_LevelBall28 ()
	{
		goGame (28);
	}

	public void Click_LevelBall29 ()
	{
		goGame (29);
	}

	public void Click_LevelBall30 ()
	{
		goGame (30);
	}

	public void Click_testSync ()
	{
		// The flag is set before MakeJsonToSync runs, so the sync routine sees the connection as
		// on. GameObject.Find returns null when no active object named SyncManager exists, and
		// GetComponent would then throw.
		DorteRia.Global.GlobalVariable.c_gv.bNetConn = true;
		GameObject.Find ("SyncManager").GetComponent<c_synchronize> ().MakeJsonToSync ();
	}
	

	void goGame (int _level)
	{
		// The level goes into a static field before the scene load because LoadLevel takes only a
		// scene name, so this field is how the chosen level reaches the new scene.
		GAME_DEFINE.SELECT_LEVEL = _level;
		Application.LoadLevel ("GameTest");
	}
	

	public void Click_Back ()
	{
		Debug.Log ("Click_LevelBall");
		Application.LoadLevel ("GameTest");
	}
}
