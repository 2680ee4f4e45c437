
/// <summary>
/// Stone: no colour, stays in place, breaks when a block next to it is cleared or a blast hits it.
/// </summary>
public class Obstacle_Stone : BlockData
{
	public Obstacle_Stone(int __x, int __y, string __colorType, string __obstacleType, bool __isView, bool __isBringDown)
		: base(__x, __y, BlockDefine.DB_BLOCK_COLOR_EMPTY, __obstacleType, __isView)
	{
		_isDropAble = false;
		_isSwapAble = false;
		_isMatchAble = false;
		colorSetting();
	}

	public override bool isNeighborBreak() { return true; }

	protected override string getSpriteName() { return "obstacle_stone"; }
}

/// <summary>
/// A coloured block tied by a rope: it makes lines but neither swaps nor falls. The first hit cuts
/// the rope and leaves a plain block of its colour.
/// </summary>
public class ObstacleC1 : BlockData
{
	public ObstacleC1(int __x, int __y, string __colorType, string __obstacleType, bool __isView)
		: base(__x, __y, __colorType, __obstacleType, __isView)
	{
		_isDropAble = false;
		_isSwapAble = false;
		colorSetting();
	}

	public override bool onHit()
	{
		if (_obstacletype == BlockDefine.DB_BLOCK_OBSTACLE_TYPE_NONE)
			return false;
		_obstacletype = BlockDefine.DB_BLOCK_OBSTACLE_TYPE_NONE;
		_isDropAble = true;
		_isSwapAble = true;
		colorSetting();
		return true;
	}

	protected override string getSpriteName()
	{
		return _obstacletype == BlockDefine.DB_BLOCK_OBSTACLE_TYPE_NONE ? "block_" + _colorType : "obstacle_rope_" + _colorType;
	}
}

/// <summary>
/// The rope piece of a preset drop list; the same rules as ObstacleC1.
/// </summary>
public class Obstacle_C_Rope : ObstacleC1
{
	public Obstacle_C_Rope(int __x, int __y, string __colorType, string __obstacleType, bool __isView, bool __isBringDown)
		: base(__x, __y, __colorType, __obstacleType, __isView)
	{
	}
}

/// <summary>
/// Balloon: falls, cannot be swapped or matched, pops when a block next to it is cleared.
/// </summary>
public class Obstacle_C_Balloon : BlockData
{
	public Obstacle_C_Balloon(int __x, int __y, string __colorType, string __obstacleType, bool __isView, bool __isBringDown)
		: base(__x, __y, __colorType, __obstacleType, __isView)
	{
		_isSwapAble = false;
		_isMatchAble = false;
		colorSetting();
	}

	public override bool isNeighborBreak() { return true; }

	protected override string getSpriteName() { return "obstacle_balloon_" + _colorType; }
}

/// <summary>
/// Sponge: stays in place and breaks when a block next to it is cleared.
/// </summary>
public class Obstacle_Sponge : BlockData
{
	public Obstacle_Sponge(int __x, int __y, string __colorType, string __obstacleType, bool __isView, bool __isBringDown, bool __isFull)
		: base(__x, __y, BlockDefine.DB_BLOCK_COLOR_EMPTY, __obstacleType, __isView)
	{
		_isDropAble = false;
		_isSwapAble = false;
		_isMatchAble = false;
		colorSetting();
	}

	public override bool isNeighborBreak() { return true; }

	protected override string getSpriteName() { return "obstacle_sponge"; }
}

/// <summary>
/// A coloured block that takes a new random colour after every move.
/// </summary>
public class Obstacle_C_Random : BlockData
{
	public Obstacle_C_Random(int __x, int __y, string __colorType, string __obstacleType, bool __isView, bool __isBringDown)
		: base(__x, __y, __colorType, __obstacleType, __isView)
	{
		colorSetting();
	}

	public void changeColor()
	{
		_colorType = getRandomColor();
		colorSetting();
	}

	protected override string getSpriteName() { return "obstacle_random_" + _colorType; }
}

/// <summary>
/// A coloured bomb that counts down one per move; at 0 the level is lost (MISSION_FAIL_BOMB).
/// </summary>
public class Obstacle_C_Bomb : BlockData
{
	public const int START_COUNT = 10;
	public int _count = START_COUNT;

	public Obstacle_C_Bomb(int __x, int __y, string __colorType, string __obstacleType, bool __isView, bool __isBringDown)
		: base(__x, __y, __colorType, __obstacleType, __isView)
	{
		colorSetting();
	}

	public void countDown(int __add)
	{
		_count += __add;
		colorSetting();
	}

	protected override string getSpriteName() { return "obstacle_bomb_" + _colorType + "_" + _count; }
}

/// <summary>
/// Duck: falls, cannot be swapped or matched; three ducks in a line fly off together.
/// </summary>
public class Obstacle_Duck : BlockData
{
	public Obstacle_Duck(int __x, int __y, string __obstacleType, bool __isView)
		: base(__x, __y, BlockDefine.DB_BLOCK_COLOR_EMPTY, __obstacleType, __isView)
	{
		_isSwapAble = false;
		_isMatchAble = false;
		colorSetting();
	}

	protected override string getSpriteName() { return "obstacle_duck"; }
}
