/*
 * Holds a layer object and a current x/y pair: the constructor stores the layer and calls
 * addEventHandler, and init resets both coordinates to -1 before use.
 */
using UnityEngine;

using DorteRia.Data;
using DorteRia.Global;

public class BlockMouseActionManager
{
	private GameObject _layer;

	private int _currentX;
	private int _currentY;

	/* ------------------------------------------------------------------------------------
	Method for init
	--------------------------------------------------------------------------------------- */
		
		public BlockMouseActionManager(GameObject __layer)
		{
			_layer = __layer;
		
			addEventHandler();
		}

		public void init()
		{
			_currentX = -1;
			_currentY = -1;
		}
		
	/* ------------------------------------------------------------------------------------
	Method
	--------------------------------------------------------------------------------------- */
		
	private void addEventHandler()
		{
		}

		private void moveEventSetting(bool __add)
		{
		}
}
