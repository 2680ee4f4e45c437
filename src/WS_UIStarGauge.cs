/*
 * Shows a stage's star-quest progress: a gauge bar, up to three earned stars, a count text and
 * three tooltips with the required stars and coin rewards. setStageQuest reads the stage's three
 * quest rows from c_xml.starKeyInfoObj into requireStar and reWardCoin and sums the user's stars
 * over the stage's levels. It then updates the text, the marker positions with the gauge fill, and
 * the tooltips, in that order. MoveTween slides the panel down, refreshes it for the new stage and
 * slides it back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DorteRia.Util;
using DorteRia.Networks;
using Holoville.HOTween;

public class WS_UIStarGauge : MonoBehaviour {

	public GameObject defaultStar1;
	public GameObject defaultStar2;
	public GameObject defaultStar3;
	
	public GameObject Star1;
	public GameObject Star2;
	public GameObject Star3;
	public GameObject StarNum;
	
	public tk2dSlicedSprite Gauge;
	
	public GameObject tooltip1;
	public GameObject tooltip2;
	public GameObject tooltip3;
	
	public GameObject tStar1;
	public GameObject tRewardCoin1;
	
	public GameObject tStar2;
	public GameObject tRewardCoin2;
	
	public GameObject tStar3;
	public GameObject tRewardCoin3;

	public GameObject badgeImg;

	int CurrentStageStarCount;

	/// <summary>
	/// Indexed by quest 0..2; filled by setStageQuest and read by every display method.
	/// </summary>
	int[] requireStar = new int[3];
	int[] reWardCoin = new int[3];

	// Use this for initialization
	void Start () {
		tooltip1.SetActive(false);
		tooltip2.SetActive(false);		
		tooltip3.SetActive(false);
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void setStageQuest(int _stage)
	{
		Star1.SetActive(false);
		Star2.SetActive(false);
		Star3.SetActive(false);
		Gauge.scale = new Vector3(0f,1f,1f);

		int stage = 0;
		if(_stage > 54)
		{
			// Stages above 54 wrap the badge sprite name: 55 gives "1", 56 gives "2".
			stage = (_stage % 55) + 1;
		}
		else
		{
			stage = _stage ;
		}

		badgeImg.GetComponent<tk2dSprite>().SetSprite(stage.ToString());

		for(int i=0; i<3; i++)
		{
			// A row is used only when its kid equals i + 1 + (stage - 1) * 3, e.g. stage 2 expects
			// 4, 5 and 6; otherwise the previous values stay in the arrays.
			if(c_xml.starKeyInfoObj[(_stage - 1)][i]["kid"] == (i + 1 + ((_stage - 1) * 3)).ToString())
			{
				requireStar[i] = int.Parse(c_xml.starKeyInfoObj[(_stage - 1)][i]["star_requirement"]);
				reWardCoin[i] = int.Parse(c_xml.starKeyInfoObj[(_stage - 1)][i]["amount"]);
			}
		}

		//현재의 총 별갯수가 몇개인지 확인해야함
		int starCount = getCurrentStageStarCount(_stage);

		setGuageText(starCount);
		setCoinPosition(starCount);
		setTooltip(starCount);

	}

	private void setTooltip(int _totalStar)
	{
		tStar1.GetComponent<tk2dTextMesh>().text = _totalStar.ToString() + "/" + requireStar[0].ToString();
		tStar2.GetComponent<tk2dTextMesh>().text = _totalStar.ToString() + "/" + requireStar[1].ToString();
		tStar3.GetComponent<tk2dTextMesh>().text = _totalStar.ToString() + "/" + requireStar[2].ToString();

		tRewardCoin1.GetComponent<tk2dTextMesh>().text = c_util.SetCommaText(reWardCoin[0]);
		tRewardCoin2.GetComponent<tk2dTextMesh>().text = c_util.SetCommaText(reWardCoin[1]);
		tRewardCoin3.GetComponent<tk2dTextMesh>().text = c_util.SetCommaText(reWardCoin[2]);
	}

	/// <summary>
	/// Adds c_xml.getUserLevelStarPoint for every gameInfoObj row whose area_id matches the stage,
	/// using that row's gid as the level.
	/// </summary>
	int getCurrentStageStarCount(int stage)
	{
		int _starCount = 0;

		for(int i = 0; i < c_xml.gameInfoObj.Count; i++)
		{
			if(c_xml.gameInfoObj[i].ContainsKey("area_id") == true)
			{
				if(c_xml.gameInfoObj[i]["area_id"] == stage.ToString())
				{
					int currnetLevel = int.Parse(c_xml.gameInfoObj[i]["gid"]);

					_starCount += c_xml.getUserLevelStarPoint(currnetLevel);
				}
			}
		}

		return _starCount;

	}

	/// <summary>
	/// The text shows the next unmet target: with targets 5, 10 and 15 and 7 stars, Star1 lights
	/// and the text reads "7/10". Reaching the last target lights all three stars.
	/// </summary>
	void setGuageText(int starCount)
	{
		if(starCount < requireStar[0])
		{
			StarNum.GetComponent<tk2dTextMesh>().text = starCount.ToString() + "/" + requireStar[0].ToString();
		}
		else if(starCount >= requireStar[0] && starCount < requireStar[1])
		{
			Star1.SetActive(true);
			StarNum.GetComponent<tk2dTextMesh>().text = starCount.ToString() + "/" + requireStar[1].ToString();
		}
		else
		{
			Star1.SetActive(true);
			Star2.SetActive(true);
			StarNum.GetComponent<tk2dTextMesh>().text = starCount.ToString() + "/" + requireStar[2].ToString(); 
		}

		if(starCount >= requireStar[2])
		{
			Star1.SetActive(true);
			Star2.SetActive(true);
			Star3.SetActive(true);
		}
	}

	private void setCoinPosition(int starCount)
	{
		// Markers sit along 239..516 in proportion to their target; with targets 5, 10 and 15 the
		// first is at 239 + 277 * 5/15 ≈ 331.3.
		float standard1 = 239 + 277 * ((float)requireStar[0]/(float)requireStar[2]);
		float standard2 = 239 + 277 * ((float)requireStar[1]/(float)requireStar[2]);

		defaultStar1.transform.localPosition = new Vector3(standard1, defaultStar1.transform.localPosition.y, defaultStar1.transform.localPosition.z);
		defaultStar2.transform.localPosition = new Vector3(standard2, defaultStar2.transform.localPosition.y, defaultStar2.transform.localPosition.z);
		
		float guageRatio = 0;
		
		// Full bar once starCount reaches the last target; otherwise, e.g., 7 of 15 gives about
		// 0.467.
		if((starCount/requireStar[2]) >= 1)
		{
			guageRatio = 1;
		}
		else
		{
			guageRatio = (float)starCount/(float)requireStar[2];
		}
		
		Gauge.scale = new Vector3(guageRatio, 1f, 1f);
	}


	public void MoveTween(int stage)
	{
		// The stage travels to TweenComp through OnComplete's parameters.
		HOTween.To(this.gameObject.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0,-600,-0.001f)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp, stage));
	}

	public void TweenComp(TweenEvent __data)
	{
		// Reads back the stage passed in MoveTween and rebuilds the display while the panel is
		// lowered at y = -600, then slides it back to y = -480.
		int stage = (int)((object[])__data.parms)[0];
		setStageQuest(stage);
		
		HOTween.To(this.gameObject.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0,-480,-0.001f)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp1));
	}

	public void TweenComp1()
	{
		
	}

	
	public void showToolTip1()
	{
		tooltip1.SetActive(true);
		tooltip2.SetActive(false);
		tooltip3.SetActive(false);
		// Each show hides the other two tooltips, and this one hides itself after 2 seconds.
		StartCoroutine("tooltip1End");
	}
	IEnumerator tooltip1End()
	{
		yield return new WaitForSeconds(2.0f);
		tooltip1.SetActive(false);
	}
	
	public void showToolTip2()
	{
		tooltip1.SetActive(false);
		tooltip2.SetActive(true);
		tooltip3.SetActive(false);
		StartCoroutine("tooltip2End");
	}
	IEnumerator tooltip2End()
	{
		yield return new WaitForSeconds(2.0f);
		tooltip2.SetActive(false);
	}
	
	public void showToolTip3()
	{
		tooltip1.SetActive(false);
		tooltip2.SetActive(false);
		tooltip3.SetActive(true);
		StartCoroutine("tooltip3End");
	}
	IEnumerator tooltip3End()
	{
		yield return new WaitForSeconds(2.0f);
		tooltip3.SetActive(false);
	}
}
