/*
 * One row of the invite/request list, showing two friends side by side, each with its own check
 * box and uid. WS_FriendScroll creates the row, calls SetType with the popup type and owner, then
 * calls SetData with the row index. A box click flips the local flag and image and reports the new
 * state and uid to the owner's CheckAll1. AllCheck lets the owner set both boxes at once, and the
 * owner's SendButton later reads the check flags and uids.
 */
using UnityEngine;
using DorteRia;
using DorteRia.Global;
using ParseMini;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class WS_InviteFriendSlot : MonoBehaviour {
    public GameObject _name; // user name - User 관련
    public GameObject _name_kr; // user name - User 관련
    public GameObject _checkImg; // 체크박스 On/Off
    public GameObject _name1; // user name - User 관련
    public GameObject _name1_kr; // user name - User 관련
    public GameObject _checkImg2; // 체크박스 On/Off
    private int _type;
    private WS_FriendScroll _WS_FriendScroll;

    /// <summary>
    /// Read by WS_FriendScroll when sending and when rescanning for check-all.
    /// </summary>
    public bool isCheck1 = true;
    public bool isCheck2 = true;

    /// <summary>
    /// An empty _SendUID2 marks a row with no second friend.
    /// </summary>
    public string _SendUID1 = string.Empty;
    public string _SendUID2 = string.Empty;

	// Use this for initialization
	void Start () {
        isCheck1 = true;
        isCheck2 = true;
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Toggles the first box and reports the new state to the owner list.
    /// </summary>
    public void CheckButton1(){  //  체크 버튼 클릭 이벤트
        if(isCheck1){
            isCheck1 = false;
            _checkImg.SetActive(false);
        }else{
            isCheck1 = true;
            _checkImg.SetActive(true);
        }
        _WS_FriendScroll.CheckAll1(isCheck1,_SendUID1);
	}
    /// <summary>
    /// The second box ignores clicks on a row with no second friend.
    /// </summary>
    public void CheckButton2(){  //  체크 버튼 클릭 이벤트
        if(_SendUID2 == string.Empty)
            return;
        if(isCheck2){
            isCheck2 = false;
            _checkImg2.SetActive(false);
        }else{
            isCheck2 = true;
            _checkImg2.SetActive(true);
        }
        _WS_FriendScroll.CheckAll1(isCheck2,_SendUID2);
    }
    /// <summary>
    /// Must be called before SetData, which reads the owner's isCheckAll.
    /// </summary>
    public void SetType(int __type, WS_FriendScroll __WS_FriendScroll){ //   친구 목록 - C&H 출력 관련
        _type = __type;
        _WS_FriendScroll = __WS_FriendScroll;
    }
    /// <summary>
    /// Row idx shows data entries idx*2 and idx*2+1; the last row of an odd list has no second
    /// friend. New rows follow the list's current check-all state.
    /// </summary>
    public void SetData(int idx){ //   친구 목록 친구 slot Data 설정
        if(_type == POPUP_DEFINE.POPUP_INVITEFRIEND){
            // Names are cut to 8 characters, and a missing second friend shows an empty name.
            string name_Str = Networks.c_xml.inviteObj[idx*2]["first_name"];
            bool hasSecond = idx*2+1 < Networks.c_xml.inviteObj.Count;
            string name_Str1 = hasSecond ? Networks.c_xml.inviteObj[idx*2+1]["first_name"] : string.Empty;
            if (name_Str.Length>8) {
                name_Str = name_Str.Substring(0, 8);
            }
            if (name_Str1.Length>8) {
                name_Str1 = name_Str1.Substring(0, 8);
            }

            // The Kr setting shows the EasyFontTextMesh labels and hides the tk2d ones; any other
            // setting does the reverse.
            if ( GlobalVariable.c_gv.APP_COUNTY == "Kr"){
                _name.SetActive(false);
                _name1.SetActive(false);
                _name_kr.SetActive(true);
                _name1_kr.SetActive(true);
                _name_kr.GetComponent<EasyFontTextMesh>().Text = name_Str;
                _name1_kr.GetComponent<EasyFontTextMesh>().Text = name_Str1;
            }else{
                _name.SetActive(true);
                _name1.SetActive(true);
                _name_kr.SetActive(false);
                _name1_kr.SetActive(false);
                _name.GetComponent<tk2dTextMesh>().text = name_Str;
                _name1.GetComponent<tk2dTextMesh>().text = name_Str1;
            }

            _SendUID1 = Networks.c_xml.inviteObj[idx*2]["uid"];
            _SendUID2 = hasSecond ? Networks.c_xml.inviteObj[idx*2+1]["uid"] : string.Empty;
            
        }else{
            string name_Str = GlobalVariable.c_gv.friendsModel[idx*2].fb_name;
            bool hasSecond = idx*2+1 < GlobalVariable.c_gv.friendsModel.Length;
            string name_Str1 = hasSecond ? GlobalVariable.c_gv.friendsModel[idx*2+1].fb_name : string.Empty;
            if (name_Str.Length>8) {
                name_Str = name_Str.Substring(0, 8);
            }
            if (name_Str1.Length>8) {
                name_Str1 = name_Str1.Substring(0, 8);
            }

            if ( GlobalVariable.c_gv.APP_COUNTY == "Kr"){
                _name.SetActive(false);
                _name1.SetActive(false);
                _name_kr.SetActive(true);
                _name1_kr.SetActive(true);
                _name_kr.GetComponent<EasyFontTextMesh>().Text = name_Str;
                _name1_kr.GetComponent<EasyFontTextMesh>().Text = name_Str1;
            }else{
                _name.SetActive(true);
                _name1.SetActive(true);
                _name_kr.SetActive(false);
                _name1_kr.SetActive(false);
                _name.GetComponent<tk2dTextMesh>().text = name_Str;
                _name1.GetComponent<tk2dTextMesh>().text = name_Str1;
            }

            _SendUID1 = GlobalVariable.c_gv.friendsModel[idx*2].uid;
            _SendUID2 = hasSecond ? GlobalVariable.c_gv.friendsModel[idx*2+1].uid : string.Empty;
            
        }
        // New rows copy the owner's master state. The second image stays hidden when there is no
        // second friend, even though isCheck2 is true.
        if(_WS_FriendScroll.isCheckAll){
            isCheck1 = true;
            _checkImg.SetActive(true);
            isCheck2 = true;
            _checkImg2.SetActive(_SendUID2 != string.Empty);
        }else{
            isCheck1 = false;
            _checkImg.SetActive(false);
            isCheck2 = false;
            _checkImg2.SetActive(false);
        }
    }

    /// <summary>
    /// Sets both flags to the given state. As in SetData, the second image appears only when a
    /// second friend exists.
    /// </summary>
    public void AllCheck(bool __ischeck){
        isCheck1 = __ischeck;
        _checkImg.SetActive(__ischeck);
        isCheck2 = __ischeck;
        _checkImg2.SetActive(__ischeck && _SendUID2 != string.Empty);
    }

    void CheckallCheck(){
    }
}
