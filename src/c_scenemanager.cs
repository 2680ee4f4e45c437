using UnityEngine;
using DorteRia.Global.GlobalVariable;

/// <summary>
/// Scene switches: keeps the state number in c_gv.iGameState (1 title, 2 lobby, 3 in game) and
/// loads the scene, which the engine does at the end of the frame.
/// </summary>
public class c_scenemanager
{
	public static readonly c_scenemanager instance = new c_scenemanager();

	public void MoveToScene(string sceneName, int gameState)
	{
		c_gv.iGameState = gameState;
		Application.LoadLevel(sceneName);
	}
}
