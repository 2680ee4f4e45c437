using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// One piece on the board: its cell, its colour/obstacle codes, its magic kind and the GameObject
/// (a tk2dSprite named after the piece) that shows it.
/// </summary>
public abstract class BlockData
{
	public const int FRAME_NORMAL = 0;
	public const int FRAME_IDLE = 1;
	public const int FRAME_DROP = 2;

	protected static System.Random rNum = new System.Random();

	public GameObject _MainObj;
	protected tk2dSprite _sprite;
	protected int _frame = FRAME_NORMAL;

	public int _posX;
	public int _posY;
	public int _dropCount;
	public int _fauy;

	public bool _isDropAble = true;
	public bool _isSwapAble = true;
	public bool _isMatchAble = true;
	public bool _isremoved = false;

	public string _colorType;
	public string _blockType;
	public string _obstacletype;
	public int _magicBlockType = BlockDefine.MAGICBLOCK_TYPE_NONE;

	protected BlockData(int __x, int __y, string __colorType, string __obstacleType, bool __isView)
	{
		_posX = __x;
		_posY = __y;
		_colorType = __colorType == BlockDefine.DB_BLOCK_COLOR_RANDOM ? getRandomColor() : __colorType;
		_blockType = _colorType;
		_obstacletype = __obstacleType;
		if (__isView)
		{
			_MainObj = new GameObject("Block");
			_sprite = _MainObj.AddComponent<tk2dSprite>();
			_MainObj.transform.position = getWorldPos(__x, __y);
		}
	}

	/// <summary>
	/// A colour from the level's colours in play (B01-B06 when none were collected).
	/// </summary>
	public static string getRandomColor()
	{
		List<int> able = GameDefine._colorAbleList;
		if (able.Count == 0)
			return "B0" + (rNum.Next(0, 6) + 1);
		return "B0" + able[rNum.Next(0, able.Count)];
	}

	/// <summary>
	/// Cell to world: the same mapping BlockDropManager uses for the drop tweens.
	/// </summary>
	public static Vector3 getWorldPos(int __x, int __y)
	{
		return new Vector3(-((int)GAME_DEFINE.DEFAULT_WIDTH / 2) + __x * 80 + 40, -((__y - 3) * 80 - 40), -10f);
	}

	public float x
	{
		get { return _MainObj.transform.position.x; }
		set { Vector3 p = _MainObj.transform.position; _MainObj.transform.position = new Vector3(value, p.y, p.z); }
	}

	public float y
	{
		get { return _MainObj.transform.position.y; }
		set { Vector3 p = _MainObj.transform.position; _MainObj.transform.position = new Vector3(p.x, value, p.z); }
	}

	/// <summary>
	/// __isData sets the cell the piece belongs to; otherwise the picture is put at that cell.
	/// __isMove also puts the picture there when the cell is set.
	/// </summary>
	public void posChange(int __x, int __y, bool __isData, bool __isMove)
	{
		if (__isData)
		{
			_posX = __x;
			_posY = __y;
		}
		if (!__isData || __isMove)
			_MainObj.transform.position = getWorldPos(__x, __y);
	}

	/// <summary>
	/// The colour number: the digit of a "B0n" code, -1 for pieces without colour.
	/// </summary>
	public int getColor()
	{
		if (_colorType != null && _colorType.Length == 3 && _colorType.StartsWith("B0"))
			return _colorType[2] - '0';
		return -1;
	}

	public int getMagicBlock()
	{
		return _magicBlockType;
	}

	/// <summary>
	/// Called when a removal reaches the piece. True when the piece takes the hit and stays.
	/// </summary>
	public virtual bool onHit()
	{
		return false;
	}

	/// <summary>
	/// True for obstacles that break when a block next to them is cleared by a line.
	/// </summary>
	public virtual bool isNeighborBreak()
	{
		return false;
	}

	protected virtual string getSpriteName()
	{
		return "block_" + _colorType;
	}

	public void colorSetting()
	{
		_blockType = _colorType;
		if (_sprite != null)
			_sprite.SetSprite(_frame == FRAME_IDLE ? getSpriteName() + "_hint" : getSpriteName());
	}

	/// <summary>
	/// The idle (hint) frame shows for a second, then the block is back to normal.
	/// </summary>
	public void frameSetting(int __frame)
	{
		_frame = __frame;
		colorSetting();
		if (__frame == FRAME_IDLE && _MainObj != null)
			HOTween.To(_MainObj.transform, 1f, new TweenParms().Prop("localScale", _MainObj.transform.localScale)
				.OnComplete(() => { if (_frame == FRAME_IDLE) frameSetting(FRAME_NORMAL); }));
	}

	public void changeDropSprite()
	{
		frameSetting(FRAME_DROP);
	}

	public void BlockDownEffect()
	{
		frameSetting(FRAME_NORMAL);
	}

	public void deinit(bool __isRemoved)
	{
		_isremoved = __isRemoved;
		if (_MainObj != null)
			Object.Destroy(_MainObj);
		_MainObj = null;
	}
}

public class NormalBlock : BlockData
{
	public NormalBlock(int __x, int __y, string __colorType, string __obstacleType, bool __isView, bool __isSwapAble)
		: base(__x, __y, __colorType, __obstacleType, __isView)
	{
		_isSwapAble = __isSwapAble;
		colorSetting();
	}

	protected override string getSpriteName()
	{
		if (_magicBlockType == BlockDefine.MAGICBLOCK_TYPE_WILD)
			return "block_wild";
		if (_magicBlockType == BlockDefine.MAGICBLOCK_TYPE_HORIZONTAL)
			return "block_" + _colorType + "_h";
		if (_magicBlockType == BlockDefine.MAGICBLOCK_TYPE_VERTICAL)
			return "block_" + _colorType + "_v";
		if (_magicBlockType == BlockDefine.MAGICBLOCK_TYPE_CROSS)
			return "block_" + _colorType + "_c";
		return "block_" + _colorType;
	}
}

/// <summary>
/// The piece of a bring-down mission: it falls and swaps but never makes a line.
/// </summary>
public class BringDownBlock : BlockData
{
	public BringDownBlock(int __x, int __y, string __colorType, string __obstacleType, bool __isView)
		: base(__x, __y, __colorType, __obstacleType, __isView)
	{
		_isMatchAble = false;
		colorSetting();
	}

	protected override string getSpriteName()
	{
		return "block_bringdown";
	}
}
