/*
 * Opens the daily spin popup on click unless play is offline or a popup is already showing.
 * freeSpinButton spins spinPan one full turn over two seconds and restarts itself on completion
 * while the daily spin count is nonzero.
 */
using UnityEngine;
using Holoville.HOTween;
using DorteRia.Global;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class WS_DailySpinButton : MonoBehaviour {


    public GameObject spinPan;

    public void buttonClick()
    {
        if (GlobalVariable.c_gv.isOfflineLogin)
        {
            return;
        }

        if (GlobalVariable.c_gv.bShowPopup)
        {
            return;
        }

        POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_DAILYSPIN);

    }

    void freeSpinButton()
    {
        if (GlobalVariable.c_gv.myInfo.dailyspin == 0)
        {
            return;
        }

        Holoville.HOTween.HOTween.To(spinPan.transform, 2, new TweenParms().
          Prop("rotation", new Vector3(0, 0, -360), true)
          .Ease(EaseType.Linear)
          .OnComplete(freeSpinButton));
    }
}
