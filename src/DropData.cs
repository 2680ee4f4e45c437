/*
 * Records the ordered sequence of drop points for a block, each with a count plus down and freeze
 * flags. DropDataList holds one such list together with its BlockData and drops consecutive
 * repeats as points are added.
 */
using System.Collections.Generic;
using UnityEngine;

public class DropData
{
    public int _dropCount;
    public bool _isDown;
    public bool _isFreeze;
    public Vector2 _dropPoint;

    public DropData(Vector2 __dropPoint, int __dropCount, bool __isdown, bool __isFreeze = false)
    {
        _dropPoint = __dropPoint;
        _dropCount = __dropCount;
        _isDown = __isdown;
        _isFreeze = __isFreeze;
    }
}

public class DropDataList
{
    public BlockData _blockdata;
    public List<DropData> _dropdataList;

    public DropDataList()
    {
        // The list is created here rather than in init, so init only sets the block and never
        // clears earlier entries.
        _dropdataList = new List<DropData>();
    }

    public void init(BlockData __blockdata)
    {
        _blockdata = __blockdata;
    }

    public void addDropData(Vector2 __point, int __drowCount, bool __isdown, bool __isfreeze = false)
    {
        DropData data = new DropData(__point, __drowCount, __isdown, __isfreeze);

        //같은 위치가 연속이면 추가하지 않음 (얼음 제외)
        if (_dropdataList.Count > 0
            && data._dropPoint.x == _dropdataList[_dropdataList.Count - 1]._dropPoint.x
            && data._dropPoint.y == _dropdataList[_dropdataList.Count - 1]._dropPoint.y
            && !__isfreeze)
        {
            return;
        }

        _dropdataList.Add(data);
    }
}
