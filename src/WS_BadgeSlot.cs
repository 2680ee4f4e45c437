/*
 * Fills one badge slot for a given stage number and jumps to that stage when clicked. setStage
 * sets the localized label and a badge sprite whose number wraps into 1–55. It also reads the
 * stage's three star thresholds, shows the player's star total against the third one, and turns
 * off the move button for stages at or above levelZone. Star totals are summed from rank entries;
 * a logged-in player counts only their own entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DorteRia.Global;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class WS_BadgeSlot : MonoBehaviour
{
    public GameObject stageText;
    public GameObject stageText_kr;
    public GameObject stageImg;
    public GameObject starText;
    public GameObject unlockIconImg;
    Sprite _spr;
    /// <summary>
    /// Stage last given to setStage; clickButton moves to it.
    /// </summary>
    int _Tmpstage;
    /// <summary>
    /// Kept between setStage calls: a threshold whose kid check fails keeps the value from the
    /// slot's previous stage.
    /// </summary>
    int[] requireStar = new int[3];


    public void clickButton()
    {
        LB_StageManager.instance.MoveToTargetStage(_Tmpstage);

        // Looks up the popup by object name, so it only closes if an object named "BadgeBookPopUp"
        // with that component is active.
        GameObject.Find("BadgeBookPopUp").GetComponent<WS_BadgeBookPopUp>().CloseTabContents();
    }

    IEnumerator closeBadgePopup()
    {
        yield return new WaitForSeconds(1f);
    }


    public void setStage(int _stage)
    {
        _Tmpstage = _stage;
        // The Korean build uses a different text mesh component, and only one of the two label
        // objects stays active.
        if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
            stageText.SetActive(false);
            stageText_kr.SetActive(true);
            stageText_kr.GetComponent<EasyFontTextMesh>().Text = _stage.ToString() + " " + s_XMLData.gameTextObj[107]["text"];
            stageText_kr.GetComponent<EasyFontTextMesh>().RefreshMeshEditor();
        }
        else
        {
            stageText.SetActive(true);
            stageText_kr.SetActive(false);
            stageText.GetComponent<tk2dTextMesh>().text = _stage.ToString() + " " + s_XMLData.gameTextObj[107]["text"];
        }

        // Maps the stage onto sprite names 1–55, for example 56→1, 110→55 (110 % 55 is 0, so it
        // becomes 55), and 55 stays 55.
        int tmpValue = _stage;
        if (_stage > 55)
        {
            tmpValue = _stage % 55;
        }
        if (tmpValue.Equals(0))
        {
            tmpValue = 55;
        }
        stageImg.GetComponent<tk2dSprite>().SetSprite(tmpValue.ToString());

        for (int i = 0; i < 3; i++)
        {
            // Each stage owns three consecutive key ids, so stage 4 expects kids 10, 11 and 12 in
            // positions 0–2.
            if (DorteRia.Networks.c_xml.starKeyInfoObj[_stage - 1][i]["kid"] == (i + 1 + (_stage - 1) * 3).ToString())
            {
                requireStar[i] = int.Parse(DorteRia.Networks.c_xml.starKeyInfoObj[_stage - 1][i]["star_requirement"]);
            }
        }

        int currentStar = getCurrentStageStarCount(_stage);
        // The shown target is the third threshold, and the badge image appears only when the
        // player's total reaches it.
        starText.GetComponent<tk2dTextMesh>().text = currentStar.ToString() + "/" + requireStar[2].ToString();

        if (currentStar >= requireStar[2])
        {
            //해당 스테이지는 깬 상태 표시
            stageImg.SetActive(true);
        }
        else
        {
            stageImg.SetActive(false);
        }
        tk2dSprite bt_share = this.transform.FindChild("Bt_Share").GetComponent<tk2dSprite>();
        // Stages at or above levelZone get the alternate sprite, and their tk2dUIItem is turned
        // off so they can't be clicked.
        if (_stage >= GlobalVariable.c_gv.levelZone)
        {
            bt_share.SetSprite("Bt_QuickMove2");
            var bt = bt_share.GetComponent<tk2dUIItem>();
            bt.enabled = false;
        }
        else
        {
            bt_share.SetSprite("Bt_QuickMove");
            var bt = bt_share.GetComponent<tk2dUIItem>();
            bt.enabled = true;
        }
    }
    /// <summary>
    /// Finds each gameInfoObj entry whose area_id matches the stage and sums star_point over the
    /// rankInfoObj list at the same index. It returns 0 when nothing matches.
    /// </summary>
    int getCurrentStageStarCount(int stage)
    {
        int resultStarCount = 0;

        if (GlobalVariable.c_gv.bLogin)
        {
            for (int i = 0; i < DorteRia.Networks.c_xml.gameInfoObj.Count; i++)
            {
                if (DorteRia.Networks.c_xml.gameInfoObj[i]["area_id"] == stage.ToString())
                {
                    for (int j = 0; j < DorteRia.Networks.c_xml.rankInfoObj[i].Count; j++)
                    {
                        if (DorteRia.Networks.c_xml.rankInfoObj[i][j].Count > 0 && DorteRia.Networks.c_xml.rankInfoObj[i][j]["uid"] == GlobalVariable.c_gv.myInfo.uid)
                        {
                            resultStarCount = resultStarCount + int.Parse(DorteRia.Networks.c_xml.rankInfoObj[i][j]["star_point"]);
                        }
                    }
                }
            }
        }
        else if (GlobalVariable.c_gv.isFBLogin)
        {
            for (int i = 0; i < DorteRia.Networks.c_xml.gameInfoObj.Count; i++)
            {
                if (DorteRia.Networks.c_xml.gameInfoObj[i]["area_id"] == stage.ToString())
                {
                    for (int j = 0; j < DorteRia.Networks.c_xml.rankInfoObj[i].Count; j++)
                    {
                        if (DorteRia.Networks.c_xml.rankInfoObj[i][j].Count > 0 && DorteRia.Networks.c_xml.rankInfoObj[i][j]["uid"] == GlobalVariable.c_gv.myInfo.uid)
                        {
                            resultStarCount = resultStarCount + int.Parse(DorteRia.Networks.c_xml.rankInfoObj[i][j]["star_point"]);
                        }
                    }
                }
            }
        }
        else
        {
            // When not logged in, every non-empty rank entry counts, whatever its uid.
            for (int i = 0; i < DorteRia.Networks.c_xml.gameInfoObj.Count; i++)
            {
                if (DorteRia.Networks.c_xml.gameInfoObj[i]["area_id"] == stage.ToString())
                {
                    for (int j = 0; j < DorteRia.Networks.c_xml.rankInfoObj[i].Count; j++)
                    {
                        if (DorteRia.Networks.c_xml.rankInfoObj[i][j].Count > 0)
                        {
                            resultStarCount = resultStarCount + int.Parse(DorteRia.Networks.c_xml.rankInfoObj[i][j]["star_point"]);
                        }
                    }
                }
            }
        }


        return resultStarCount;

    }
}
