using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Board effects: the piece that flies in as a new magic block, score pop-ups and the "X" shown for
/// a refused tap.
/// </summary>
public class EffectManager : MonoBehaviour
{
	public GameManager _gameManager;

	private GameObject makeSprite(string __name, Vector3 __pos)
	{
		GameObject obj = new GameObject(__name);
		obj.AddComponent<tk2dSprite>().SetSprite(__name);
		obj.transform.SetParent(transform);
		obj.transform.position = __pos;
		return obj;
	}

	public GameObject makeMagicEffect(int __x, int __y, int __magicType, string __colorType)
	{
		return makeSprite("effect_magic_" + __magicType + "_" + __colorType, BlockData.getWorldPos(__x, __y) + new Vector3(0, 0, -20f));
	}

	/// <summary>
	/// The effect lands on its cell, then the cell turns into the magic block.
	/// </summary>
	public void setNewMagicBlock(NewMagicBlockAfterDrop __newMagicBlock)
	{
		HOTween.To(__newMagicBlock._effectDisobj.transform, 0.2f, new TweenParms()
			.Prop("localScale", new Vector3(1.2f, 1.2f, 1f)).Ease(EaseType.EaseOutBack)
			.OnComplete(() => _gameManager._blockDropManager._afterDropList.newMagicBlockStep2(__newMagicBlock)));
	}

	public void effectComplete(GameObject __effect)
	{
		__effect.SetActive(false);
	}

	/// <summary>
	/// A score text rising from the cell; x and y are the cell centre in board units.
	/// </summary>
	public void addScoreEffect(int __score, int __x, int __y, bool __isCombo)
	{
		GameObject obj = new GameObject("ScoreEffect");
		obj.AddComponent<tk2dTextMesh>().text = "+" + __score;
		obj.transform.SetParent(transform);
		obj.transform.position = new Vector3(__x - GAME_DEFINE.DEFAULT_WIDTH / 2, -__y, -30f);
		HOTween.To(obj.transform, 0.5f, new TweenParms().Prop("position", obj.transform.position + new Vector3(0, 40f, 0))
			.OnComplete(() => Destroy(obj)));
	}

	public void showXEffect(int __x, int __y)
	{
		GameObject obj = makeSprite("effect_x", BlockData.getWorldPos(__x, __y) + new Vector3(0, 0, -20f));
		HOTween.To(obj.transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f, 1f))
			.OnComplete(() => Destroy(obj)));
	}
}
