using UnityEngine;

/// <summary>
/// One board cell under the blocks. The plain kind is a normal cell; it may carry tile layers
/// (TILE mission) or be a splash cell (SPLASH mission).
/// </summary>
public class TileData
{
	public int _posX;
	public int _posY;
	public string _obstacleType = BlockDefine.DB_BLOCK_OBSTACLE_TYPE_NONE;
	public string _colorType = BlockDefine.DB_BLOCK_COLOR_EMPTY;
	public int _obstacleValue;
	public bool _isBringDownAble;
	public int _tileCount;
	public bool _isSplash;

	public GameObject _MainObj;
	private tk2dSprite _sprite;

	public TileData(int __x, int __y)
	{
		_posX = __x;
		_posY = __y;
	}

	/// <summary>
	/// Gives the cell a picture; only cells that show something (layers, splash, faucet) have one.
	/// </summary>
	public void setSprite(string __name)
	{
		if (_MainObj == null)
		{
			_MainObj = new GameObject("Tile");
			_sprite = _MainObj.AddComponent<tk2dSprite>();
			Vector3 p = BlockData.getWorldPos(_posX, _posY);
			_MainObj.transform.position = new Vector3(p.x, p.y, -5f);
		}
		_sprite.SetSprite(__name);
	}

	public virtual void runEffect()
	{
	}
}

/// <summary>
/// A hole: nothing lands here. With _isBringDownAble it is the exit of a bring-down piece above it.
/// </summary>
public class EmptyTile : TileData
{
	public EmptyTile(int __x, int __y) : base(__x, __y) { }
}

/// <summary>
/// A pass-through cell: blocks fall through it and never rest in it.
/// </summary>
public class NormalDropAbleTile : TileData
{
	public NormalDropAbleTile(int __x, int __y) : base(__x, __y) { }
}

/// <summary>
/// A spawner: new blocks appear in the cells below it; _obstacleValue is the percent chance that
/// the faucet's own piece comes instead of a random block.
/// </summary>
public class Tile_Faucet : TileData
{
	public int _runCount;

	public Tile_Faucet(int __x, int __y) : base(__x, __y) { }

	public override void runEffect()
	{
		_runCount++;
		setSprite(_runCount % 2 == 0 ? "tile_faucet" : "tile_faucet_run");
	}
}
