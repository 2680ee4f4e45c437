/*
 * Plain record for one magic block created after a drop: its board cell, effect object, magic type
 * and colour, all set by the constructor.
 */
using UnityEngine;

public class NewMagicBlockAfterDrop
{
    public int _x;
    public int _y;
    public GameObject _effectDisobj;
    public GameObject _effectDisobj1;
    public GameObject _effectDisobj2;
    public string _mcName;
    public int _magicblockType;
    /// <summary>
    /// Also copied into the block type when a normal block is converted.
    /// </summary>
    public string _colorType;
    public bool isDown;

    public NewMagicBlockAfterDrop(int __x, int __y, GameObject __effectDisobj, string __mcName, int __magicblockType, string __colorType)
    {
        this._x = __x;
        this._y = __y;
        this._effectDisobj = __effectDisobj;
        this._mcName = __mcName;
        this._magicblockType = __magicblockType;
        this._colorType = __colorType;
        isDown = false;
    }
}
