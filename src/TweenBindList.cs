using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public delegate void TweenBindListEvent(TweenBindList __list, BlockData __block);

/// <summary>
/// Destination of one tween step.
/// </summary>
public class TweenObject
{
	public float destX;
	public float destY;
}

/// <summary>
/// One step of a sequenced move: the object, where it goes and how long it takes.
/// </summary>
public class TweenBindData
{
	public GameObject _target;
	public Vector2 _dest;
	public float _duration;
	public TweenObject _tweenObject;
	public BlockData _block;

	public TweenBindData(GameObject __target, Vector2 __dest, float __duration, TweenObject __tweenObject, BlockData __block)
	{
		_target = __target;
		_dest = __dest;
		_duration = __duration;
		_tweenObject = __tweenObject;
		_block = __block;
	}
}

/// <summary>
/// Plays its steps one after the other on HOTween and raises drEvent when the last one ends. The
/// first step starts on the next tween update, so a handler added right after tweenStart is in
/// time.
/// </summary>
public class TweenBindList
{
	public bool _isUseAble;
	public event TweenBindListEvent drEvent;

	private List<TweenBindData> _dataList;
	private int _index;

	public void init()
	{
		_dataList = new List<TweenBindData>();
		_index = 0;
	}

	public void setTweenData(TweenBindData __data)
	{
		_dataList.Add(__data);
	}

	public void tweenStart()
	{
		_index = 0;
		nextTween();
	}

	private void nextTween()
	{
		if (_index >= _dataList.Count)
		{
			_isUseAble = true;
			BlockData block = _dataList.Count > 0 ? _dataList[_dataList.Count - 1]._block : null;
			if (drEvent != null)
				drEvent(this, block);
			return;
		}
		TweenBindData data = _dataList[_index];
		_index++;
		Transform target = data._target.transform;
		HOTween.To(target, data._duration, new TweenParms()
			.Prop("position", new Vector3(data._tweenObject.destX, data._tweenObject.destY, target.position.z))
			.Ease(EaseType.Linear).OnComplete(nextTween));
	}
}
