/*
 * Builds a scrollable, checkable friend list for the invite and ask-for-item popups, then sends
 * the checked friends as batched requests. SetFriendsList clears the old rows and starts
 * SetFriendList. SetFriendList creates two-friend row prefabs in pages of 25 rows, then hands off
 * to CheckListPoint, which watches the scroll position and starts the next page when the bottom is
 * reached. Rows report box changes to CheckAll1, and SelectAllButton pushes a master check state
 * down to every built row. SendButton gathers uids either from checked rows or from the whole data
 * source and packs them into comma-joined batches of up to 50. It stores the batches in the
 * global, sends the first batch through the request call chosen by _type, and closes the popup
 * when the request completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DorteRia;
using DorteRia.Global;
using DorteRia.Networks;
using DorteRia.Stage;
using ParseMini;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class WS_FriendScroll : MonoBehaviour {
    public GameObject Content;
    public tk2dUIScrollableArea Panel_Scroll;
    public tk2dUILayoutContainerSizer Friend_list;
    public GameObject Prefab_Friend_slot;
    public GameObject MyItem;

    /// <summary>
    /// Built rows, indexed by row number. Entries stay null until their page is built, so any loop
    /// over the array must skip nulls.
    /// </summary>
    private GameObject[] FriendsList;
    private int _type;
    public GameObject Check;

    /// <summary>
    /// Number of rows the current data needs, computed as (count+1)/2, so 7 friends need 4 rows.
    /// </summary>
    private int maxFriends;
    /// <summary>
    /// Rows built so far. It is the index where the next page resumes, and it ends a page at each
    /// multiple of 25.
    /// </summary>
    private int ViewFriends;
    /// <summary>
    /// Uids the player unchecked, kept by CheckAll1 and emptied by SetFriendsList.
    /// </summary>
    private List<string> _falseUids;
    public WS_InviteFriendPopUp _WS_InviteFriendPopUp;
    /// <summary>
    /// Guards against repeated sends. It is set on a press and cleared two seconds later by the
    /// isSend coroutine, or by SetFriendsList.
    /// </summary>
    private bool isSendButton;
    /// <summary>
    /// Master check state. Rows read it in their SetData to pick their first check state, so it
    /// must be set before pages are built.
    /// </summary>
    public bool isCheckAll = true;
    public bool isPartCheck = true;

    /// <summary>
    /// Resets the list for the given popup type and starts building from row zero. Both branches
    /// destroy the previous row objects. The invite type gets its row array later in SetFriendList,
    /// once the invite data exists.
    /// </summary>
    public void SetFriendsList(int __type){  //   친구 목록 - C&H 출력 관련
        isSendButton = false;

        if(_falseUids == null){
            _falseUids = new List<string>();
        }else{
            _falseUids.Clear();
        }

        isCheckAll = true;
        Check.SetActive(true);
        _type = __type;

        if(_type == POPUP_DEFINE.POPUP_INVITEFRIEND){
            if(FriendsList!=null)
            {
                for(int i = 0; i < FriendsList.Length; i++)
                {
                    s_util.destroyGameObject(FriendsList[i]);
                }
            }
        }else{
            if(FriendsList!=null)
            {
                for(int i = 0; i < FriendsList.Length; i++)
                {
                    s_util.destroyGameObject(FriendsList[i]);
                }
            }
            // One row holds two friends, so 7 friends give 7/2+1 = 4 slots, the last row holding the
            // odd friend alone.
            FriendsList = new GameObject[ GlobalVariable.c_gv.friendsModel.Length / 2 +1];
        }
        // Removes leftover row objects and layout entries so the container restarts empty. Destroy
        // takes effect at frame end, so childCount does not shrink during this loop.
        for(int i = 0; i < Content.transform.childCount; i++)
        {
            Destroy(Content.transform.GetChild(i).gameObject);
        }

        Panel_Scroll.ContentLayoutContainer.layoutItems.Clear();

        for(int i = 0; i < MyItem.transform.childCount; i++)
        {
            Destroy(MyItem.transform.GetChild(i).gameObject);
        }

        // Zeroing ViewFriends makes the coroutine start at row 0, and for the invite type it also
        // makes the coroutine allocate the row array.
        _falseUids.Clear();
        ViewFriends = 0;
        // Coroutines started by name can only be stopped by name. Stopping both first keeps an
        // older build or scroll watcher from adding rows to the new list.
        StopCoroutine("CheckListPoint");
        StopCoroutine("SetFriendList");
        StartCoroutine("SetFriendList");
    }
    /// <summary>
    /// Builds one page of rows starting at ViewFriends. The invite branch first waits until invite
    /// data is present, and allocates the row array only when building the first page.
    /// </summary>
    IEnumerator SetFriendList()
    {
        if(_type == POPUP_DEFINE.POPUP_INVITEFRIEND){
            yield return new WaitUntil(() =>(Networks.c_xml.inviteObj != null));
            if(Networks.c_xml.inviteObj != null && ViewFriends == 0){
                FriendsList = new GameObject[ Networks.c_xml.inviteObj.Count/2 +1];
            }
            // Rows needed for the invite data, so 51 invitees give 26 rows.
            maxFriends = (Networks.c_xml.inviteObj.Count + 1) / 2;

            int i = 0;
            int startI = ViewFriends;

            // Each pass yields a frame before and after creating a row, so every row costs at
            // least two frames. For example, 120 friends make 60 rows, built as 25, then 25 more
            // (breaking at 50), then the last 10.
            for(i = startI; i < (Networks.c_xml.inviteObj.Count + 1) / 2 ; i++)
            {    
                
                yield return null;
                GameObject cloneGo = Instantiate(Prefab_Friend_slot) as GameObject;
                tk2dUILayout layOut = cloneGo.GetComponent<tk2dUILayout>();

                    // Appending at ItemCount places the new row at the end of the scroll content's
                    // layout.
                    Panel_Scroll.ContentLayoutContainer.AddLayoutAtIndex(layOut,tk2dUILayoutItem.FixedSizeLayoutItem(),Panel_Scroll.ContentLayoutContainer.ItemCount);
                    // Keeps the prefab's x and y, moves z to -1 and forces the scale back to 1.
                    cloneGo.transform.localPosition = new Vector3(cloneGo.transform.localPosition.x , cloneGo.transform.localPosition.y , -1);

                    cloneGo.transform.localScale = new Vector3(1, 1, 1);
                    // SetType must run before SetData, because SetData reads this list's
                    // isCheckAll through the reference passed here.
                    cloneGo.GetComponent<WS_InviteFriendSlot>().SetType(_type,this);
                    cloneGo.GetComponent<WS_InviteFriendSlot>().SetData(i);
                    FriendsList[i] = cloneGo;
                    
                    ViewFriends++;
                    // Ends the page at every 25th row; the remaining rows wait for CheckListPoint.
                    if(ViewFriends%25==0)
                        break;
                        
                    yield return null;
                }
            
                // Hides the loading indicator that matches the app's country setting, which is the
                // same one CheckListPoint shows.
                if ( GlobalVariable.c_gv.APP_COUNTY == "Kr")
                    Loading.instance._Loading_k.SetActive(false);
                else
                    Loading.instance._Loading.SetActive(false);

            // Only one scroll watcher runs at a time. It is started only while rows remain, and
            // this coroutine then waits on it.
            StopCoroutine("CheckListPoint");
            if(ViewFriends < maxFriends)
                yield return StartCoroutine("CheckListPoint");
        }else{
            // Non-invite types read friendsModel, whose row array SetFriendsList has already
            // sized.
            maxFriends = (GlobalVariable.c_gv.friendsModel.Length + 1) / 2 ;

            int i = 0;
            int startI = ViewFriends;

            for(i = startI; i < (GlobalVariable.c_gv.friendsModel.Length + 1) / 2 ; i++)
            {    
                
                yield return null;
                

                GameObject cloneGo = Instantiate(Prefab_Friend_slot) as GameObject;
                tk2dUILayout layOut = cloneGo.GetComponent<tk2dUILayout>();

                    Panel_Scroll.ContentLayoutContainer.AddLayoutAtIndex(layOut,tk2dUILayoutItem.FixedSizeLayoutItem(),Panel_Scroll.ContentLayoutContainer.ItemCount);
                    cloneGo.transform.localPosition = new Vector3(cloneGo.transform.localPosition.x , cloneGo.transform.localPosition.y , -1);

                    cloneGo.transform.localScale = new Vector3(1, 1, 1);
                    cloneGo.GetComponent<WS_InviteFriendSlot>().SetType(_type,this);
                    cloneGo.GetComponent<WS_InviteFriendSlot>().SetData(i);
                    FriendsList[i] = cloneGo;
                    
                    ViewFriends++;
                    if(ViewFriends%25==0)
                        break;
                        
                    yield return null;
                }
            
                if ( GlobalVariable.c_gv.APP_COUNTY == "Kr")
                    Loading.instance._Loading_k.SetActive(false);
                else
                    Loading.instance._Loading.SetActive(false);

            StopCoroutine("CheckListPoint");
            if(ViewFriends < maxFriends)
                yield return StartCoroutine("CheckListPoint");
        }
    }

    /// <summary>
    /// Polls every 0.1 s until stopped by name. Once the content's y reaches the bottom scroll
    /// position, it shows the loading indicator and starts the next page, at most once per run. The
    /// bottom position is measured only when the watcher starts, so each new page relies on the
    /// fresh watcher that SetFriendList starts.
    /// </summary>
    public IEnumerator CheckListPoint()
    {
        float lastPos = Panel_Scroll.ContentLength - Panel_Scroll.VisibleAreaLength;
        bool isLoaded = false;

        while(true){
            if (Content.transform.localPosition.y >= lastPos && !isLoaded)
            {
                isLoaded = true;
                if(maxFriends > ViewFriends){
                    if ( GlobalVariable.c_gv.APP_COUNTY == "Kr")
                        Loading.instance._Loading_k.SetActive(true);
                    else
                        Loading.instance._Loading.SetActive(true);
                    StartCoroutine("SetFriendList");
                }
            }
            yield return new WaitForSeconds (0.1f);
        }
    }

    /// <summary>
    /// Toggles the master check and pushes the new state to every built row. Rows built later pick
    /// the state up from isCheckAll in their SetData.
    /// </summary>
    public void SelectAllButton(){
        Debug.Log("check = "+Check.activeSelf);
        if(Check.activeSelf){
            isCheckAll = false;
            Check.SetActive(false);
            for(int i=0; i<FriendsList.Length; i++){
                if(FriendsList[i] != null){
                    FriendsList[i].GetComponent<WS_InviteFriendSlot>().AllCheck(isCheckAll);
                }
            }
        }else{
            isCheckAll = true;
            Check.SetActive(true);
            for(int i=0; i<FriendsList.Length; i++){
                if(FriendsList[i] != null){
                    FriendsList[i].GetComponent<WS_InviteFriendSlot>().AllCheck(isCheckAll);
                }
            }
        }
    }

    /// <summary>
    /// Clears the send guard two seconds after a press.
    /// </summary>
    IEnumerator isSend(){
        yield return new WaitForSeconds(2f);
        isSendButton = false;
    }
    /// <summary>
    /// Sends the current request type to the chosen friends. When offline, it closes the popup and
    /// queues the no-internet popup before the send guard is checked.
    /// </summary>
    public void SendButton(){//  체크 된 친구 request 보내기
        Debug.Log ("isCheckAll : " + isCheckAll);
        if(Application.internetReachability ==  NetworkReachability.NotReachable){
           _WS_InviteFriendPopUp.Close();
           POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
            return;
        }
        if(isSendButton){
            return;
        }

        isSendButton = true;

        StartCoroutine("isSend");

        // With check-all off, uids come from each row's checked boxes; with check-all on, they
        // come from the whole data source.
        if(!isCheckAll)
        {
            string UIDString = string.Empty;

            for (int i = 0; i < Content.transform.childCount; i++)
            {
                if(Content.transform.GetChild(i).gameObject.GetComponent<WS_InviteFriendSlot>().isCheck1)
                {
                    UIDString += Content.transform.GetChild(i).gameObject.GetComponent<WS_InviteFriendSlot>()._SendUID1 + ",";
                }
                if(Content.transform.GetChild(i).gameObject.GetComponent<WS_InviteFriendSlot>().isCheck2)
                {
                    UIDString += Content.transform.GetChild(i).gameObject.GetComponent<WS_InviteFriendSlot>()._SendUID2 + ",";
                }
            }

            if(UIDString!=string.Empty){
                // The trailing comma leaves an empty last element, so "a,b,c," splits into 4
                // entries and gives querys = 3/50+1 = 1.
                string[] split = UIDString.Split(','); // string to string[]
                int querys = ((split.Length-1)/50)+1;

                int leftOver=0;

                // More than 50 entries turns batching on. For 60 uids, the split gives 61 entries
                // and querys is 2. Batch 0 takes entries 0-49, and batch 1 stops at j == 61 % 50 =
                // 11, taking entries 50-60.
                if(split.Length>50){
                    GlobalVariable.c_gv.isRequset = true;

                }else{
                    GlobalVariable.c_gv.isRequset = false;
                    leftOver=split.Length;
                }
                GlobalVariable.c_gv.requestString = null;
                GlobalVariable.c_gv.requestString = new string[querys];
                if(GlobalVariable.c_gv.isRequset)
                {
                    for(int i=0;i<querys;i++){
                        for(int j=0;j<50;j++){
                            if(i==querys-1 && j == split.Length%50){
                                break;
                            }
                            if(j==0){
                                GlobalVariable.c_gv.requestString[i] = split[50*i+j];
                            }else{
                                GlobalVariable.c_gv.requestString[i] += "," + split[50*i+j];
                            }
                        }
                    }
                }else{
                    // With 50 entries or fewer, all of them are joined into batch 0. Rejoining the
                    // split with commas reproduces the original string, trailing comma included.
                    for(int i=0; i<leftOver; i++){
                        if(i==0){
                            GlobalVariable.c_gv.requestString[0] = split[i];
                        }else{
                            GlobalVariable.c_gv.requestString[0] += "," + split[i];
                        }
                    }
                }
                // Only batch 0 is passed to the request call chosen by _type; every batch stays in
                // the global requestString.
                if(_type == POPUP_DEFINE.POPUP_ASKFORFLAGS){
                    Networks.c_facebook.RequestKeyAppRequest(GlobalVariable.c_gv.requestString[0]);
                }
                if(_type == POPUP_DEFINE.POPUP_INVITEFRIEND){
                    Networks.c_facebook.InviteFriendsAppRequest(GlobalVariable.c_gv.requestString[0]);
                }
                if(_type == POPUP_DEFINE.POPUP_ASKFORLIVES){
                    Networks.c_facebook.RequestLifeAppRequest(GlobalVariable.c_gv.requestString[0]);
                }
                if(_type == POPUP_DEFINE.POPUP_ASKFORMOVES){
                    Networks.c_facebook.RequestMovesAppRequest1(GlobalVariable.c_gv.requestString[0]);
                }
                // closeAskPopup removes itself when it runs, so each completed request closes the
                // popup once.
                Networks.c_network.onCompleteRequestPopupEvent += new Networks.c_network.AppRequestOK(closeAskPopup); //request하고 나면 close

            }
            return;
        }else{
            // Check-all collects every uid in the data source except the player's own.
            string UIDString = string.Empty;
            if(_type == POPUP_DEFINE.POPUP_INVITEFRIEND){
                for (int i = 0; i < Networks.c_xml.inviteObj.Count; ++i)
                {
                    if(Networks.c_xml.inviteObj[i]["uid"] != GlobalVariable.c_gv.myInfo.uid)
                    {
                        // add user id on string
                        UIDString += Networks.c_xml.inviteObj[i]["uid"]+",";
                    }
                }
            }else{
                for (int i = 0; i < GlobalVariable.c_gv.friendsModel.Length; i++)
                {
                    if(GlobalVariable.c_gv.friendsModel[i].uid != GlobalVariable.c_gv.myInfo.uid)
                    {
                        // add user id on string
                        UIDString += GlobalVariable.c_gv.friendsModel[i].uid+",";
                    }
                }
            }
            // Uses the same batching as the selected-rows path, with the same counts as the 60-uid
            // example.
            string[] split = UIDString.Split(','); // string to string[]
            int querys = ((split.Length-1)/50)+1;

            int leftOver=0;

            if(split.Length>50){
                GlobalVariable.c_gv.isRequset = true;

            }else{
                GlobalVariable.c_gv.isRequset = false;
                leftOver=split.Length;
            }
            GlobalVariable.c_gv.requestString = null;
            GlobalVariable.c_gv.requestString = new string[querys];
            if(GlobalVariable.c_gv.isRequset)
            {
                for(int i=0;i<querys;i++){
                    for(int j=0;j<50;j++){
                        if(i==querys-1 && j == split.Length%50){
                            break;
                        }
                        if(j==0){
                            GlobalVariable.c_gv.requestString[i] = split[50*i+j];
                        }else{
                            GlobalVariable.c_gv.requestString[i] += "," + split[50*i+j];
                        }
                    }
                }
            }else{
                for(int i=0; i<leftOver; i++){
                    if(i==0){
                        GlobalVariable.c_gv.requestString[0] = split[i];
                    }else{
                        GlobalVariable.c_gv.requestString[0] += "," + split[i];
                    }
                }
            }
            // In this path the close handler is subscribed only when _type matches one of the four
            // request types.
            if(_type == POPUP_DEFINE.POPUP_ASKFORFLAGS){
                Networks.c_facebook.RequestKeyAppRequest(GlobalVariable.c_gv.requestString[0]);
                Networks.c_network.onCompleteRequestPopupEvent += new Networks.c_network.AppRequestOK(closeAskPopup); //request하고 나면 close
            }
            if(_type == POPUP_DEFINE.POPUP_INVITEFRIEND){
                Networks.c_facebook.InviteFriendsAppRequest(GlobalVariable.c_gv.requestString[0]);
                Networks.c_network.onCompleteRequestPopupEvent += new Networks.c_network.AppRequestOK(closeAskPopup); //request하고 나면 close
            }
            
            if(_type == POPUP_DEFINE.POPUP_ASKFORLIVES){
                Networks.c_facebook.RequestLifeAppRequest(GlobalVariable.c_gv.requestString[0]);
                Networks.c_network.onCompleteRequestPopupEvent += new Networks.c_network.AppRequestOK(closeAskPopup); //request하고 나면 close
            }
            if(_type == POPUP_DEFINE.POPUP_ASKFORMOVES){
                Networks.c_facebook.RequestMovesAppRequest1(GlobalVariable.c_gv.requestString[0]);
                Networks.c_network.onCompleteRequestPopupEvent += new Networks.c_network.AppRequestOK(closeAskPopup); //request하고 나면 close
            }
        }
    }

    /// <summary>
    /// One-shot handler for the message-complete event: it removes itself, then closes the popup.
    /// </summary>
    void closeAskPopup1(){
		Networks.c_network.onCompleteMessageEvent -= closeAskPopup1;
        _WS_InviteFriendPopUp.Close();
    }

    /// <summary>
    /// One-shot handler: removing itself before closing means a later completion does not close the
    /// popup again through this subscription.
    /// </summary>
    void closeAskPopup()
    {
        Networks.c_network.onCompleteRequestPopupEvent -= closeAskPopup;
        _WS_InviteFriendPopUp.Close();
    }
    /// <summary>
    /// Toggles only the master flag and its icon; built rows keep their current checks.
    /// </summary>
    public void CheckAll(){
        if(Check.activeSelf){
            isCheckAll = false;
            Check.SetActive(false);
        }else{
            isCheckAll = true;
            Check.SetActive(true);
        }
    }
    /// <summary>
    /// Called by a row whenever one of its boxes changes. An uncheck records the uid and clears
    /// check-all, while a check removes the uid. Every row is then rescanned: check-all ends true
    /// only if no row has an unchecked box. With no rows, the state set just above is left as it
    /// is.
    /// </summary>
    public void CheckAll1(bool _ischeck, string __uid){
        if(_ischeck){
            if(_falseUids.IndexOf(__uid) != -1){
                _falseUids.Remove(__uid);
            }
        }else{
            _falseUids.Add(__uid);
            Check.SetActive(false);
            isCheckAll = false;
        }
            
        for(int i = 0; i < Content.transform.childCount; i++){
            if(!Content.transform.GetChild(i).gameObject.GetComponent<WS_InviteFriendSlot>().isCheck1 || !Content.transform.GetChild(i).gameObject.GetComponent<WS_InviteFriendSlot>().isCheck2){
                Check.SetActive(false);
                isCheckAll = false;
                break;
            }

            isCheckAll = true;
            Check.SetActive(true);  
        }
    }
}
