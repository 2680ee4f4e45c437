/*
 * Fills one ranking row, either with a real player's name, rank, score and photo from level
 * ranking data, or with one of four fixed placeholder entries. SetData picks the variant and sets
 * the send-life button from the friend's sendable flag. For a real row, SendHeart sends a life
 * request and listens once for completion in SenOK, which marks the friend as no longer sendable.
 * For a placeholder row, SendHeart closes the current popup and queues it again, followed by the
 * ask-for-lives popup.
 */
using UnityEngine;
using DorteRia;
using DorteRia.Global;
using DorteRia.Networks;
using ParseMini;
using System.Text;
using GlobalVariable = DorteRia.Global.GlobalVariable;

	public class WS_Friend_slot : MonoBehaviour {
		public GameObject LifeButton;
		public GameObject LifeButtonBG;

		public GameObject User_frame;
		public GameObject RankingText;
		public GameObject ScoreText;
		public GameObject UserName;
		public SpriteRenderer _img;
		public Sprite userPhoto;
		public Sprite dummyPhoto1;
		public Sprite dummyPhoto2;
		public Sprite dummyPhoto3;

		private string _uid;
		private string _imgSrc;
		private string _score;
		private string _name;
		private string _rank;
		/// <summary>
		/// A nonzero value marks a placeholder row and sends SendHeart down its popup path instead
		/// of a request.
		/// </summary>
		private int isDummy;

		/// <summary>
		/// sendOneRequest records which uid the request is for, so only the sending row reacts in
		/// SenOK. For a placeholder, the game state is checked before the popup state. Each branch
		/// closes the shown popup, then adds it back followed by the ask-for-lives popup.
		/// </summary>
		public void SendHeart(){ //Heart SendButton - FaceBook 관련
            if(GlobalVariable.c_gv.bEff_on){
                AudioController.Play(SoundCommon.ONBUTTONCLICK);
            }
			if(isDummy == 0 ){
				Networks.c_facebook.SendLifeAppRequest2 (_uid);
				c_network.onCompleteAppRequestEvent += new Networks.c_network.AppRequestOK (SenOK);
                GlobalVariable.c_gv.sendOneRequest = _uid;
			}else if(GlobalVariable.c_gv.iGameState==2){
				GameObject.Find("GameStartPopup").GetComponent<WS_GameStartPopUp> ().CloseButton ();
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_ASKFORLIVES);
			}else if(POPUP_DEFINE.POPUP_STATE==POPUP_DEFINE.POPUP_INGAMEQUIT){
				GameObject.Find ("GameQuitPopup").GetComponent<GameQuitPopup> ().CloseButton ();
				POPUP_DEFINE.POPUP_MANAGER.Add (POPUP_DEFINE.POPUP_INGAMEQUIT);
				POPUP_DEFINE.POPUP_MANAGER.Add (POPUP_DEFINE.POPUP_ASKFORLIVES);
			}else if (POPUP_DEFINE.POPUP_STATE==POPUP_DEFINE.POPUP_LEVELINFO) {
				GameObject.Find ("LevelInfoPopup").GetComponent<InGameLevelInfoPopup> ().closePopup ();
				POPUP_DEFINE.POPUP_MANAGER.Add (POPUP_DEFINE.POPUP_LEVELINFO);
				POPUP_DEFINE.POPUP_MANAGER.Add (POPUP_DEFINE.POPUP_ASKFORLIVES);
			}else if (POPUP_DEFINE.POPUP_STATE==POPUP_DEFINE.POPUP_GAMEFAIL) {
				GameObject.Find ("PopUp_End").GetComponent<GameEndPopup> ().CloseFailedPopup ();
				POPUP_DEFINE.POPUP_MANAGER.Add (POPUP_DEFINE.POPUP_GAMEFAIL);
				POPUP_DEFINE.POPUP_MANAGER.Add (POPUP_DEFINE.POPUP_ASKFORLIVES);
			}else if (POPUP_DEFINE.POPUP_STATE==POPUP_DEFINE.POPUP_GAMESUCCESS) {
				GameObject.Find ("PopUp_End").GetComponent<GameEndPopup> ().CloseFailedPopup ();
				POPUP_DEFINE.POPUP_MANAGER.Add (POPUP_DEFINE.POPUP_GAMESUCCESS);
				POPUP_DEFINE.POPUP_MANAGER.Add (POPUP_DEFINE.POPUP_ASKFORLIVES);
			}
		}
		/// <summary>
		/// Unsubscribes before checking the uid, so any completion removes this row's handler even
		/// when the request belonged to another row. On a match it turns sendable off in
		/// friendsModel, shows the greyed background and clears sendOneRequest.
		/// </summary>
		void SenOK(){
			c_network.onCompleteAppRequestEvent -= SenOK;
            if(GlobalVariable.c_gv.sendOneRequest != _uid){
                return;
            }
            if(GlobalVariable.c_gv.bEff_on){
                AudioController.Play(SoundCommon.GET_COIN);
            }
			for(int i=0;i<GlobalVariable.c_gv.friendsModel.Length;i++){
				if(_uid == GlobalVariable.c_gv.friendsModel[i].uid){
					GlobalVariable.c_gv.friendsModel[i].sendable=false;
					LifeButton.SetActive(false);
					LifeButtonBG.SetActive(true);

                    GlobalVariable.c_gv.sendOneRequest = string.Empty; 
				}
			}
		}

        /// <summary>
        /// Adds thousands separators by walking the digits right to left and inserting a comma
        /// before every third one. 1234567 becomes 1,234,567, and 999 gets no comma.
        /// </summary>
        void SetScoreText(int _num)
        {
            string sScore = _num.ToString();
            char[] cs = sScore.ToCharArray();

            int count = 0;
            StringBuilder sb = new StringBuilder();
            for(int i = cs.Length - 1; i >= 0; --i){
                if(count > 0 && count%3 == 0){
                    sb.Insert(0, ',');
                }
                sb.Insert(0, cs[i]);
                count++;
            }
            ScoreText.GetComponent<tk2dTextMesh>().text = sb.ToString();
        }
		/// <summary>
		/// level and rank are 1-based indexes into rankInfoObj. The button pair is reset first, so
		/// a friend missing from friendsModel keeps the active button.
		/// </summary>
		public void SetData(int  __level, int __rank, int isDumi = 0, int dumiScore=0){ //   친구 목록의 친구 slot Data 설정 - Dummy & Ranking 관련
			isDummy = isDumi;

			LifeButton.SetActive(true);
			LifeButtonBG.SetActive(false);
			// Placeholder rows set only rank, name, sprite and score; a value above 4 leaves the
			// name and photo unchanged.
			if(isDumi!=0){
				RankingText.GetComponent<tk2dTextMesh>().text = __rank.ToString();
				if (isDumi==1) {
					UserName.GetComponent<EasyFontTextMesh> ().Text = "Andrew";
					_img.sprite=dummyPhoto1;
				} else if (isDumi==2) {
					UserName.GetComponent<EasyFontTextMesh> ().Text = "Pete";
					_img.sprite=dummyPhoto2;
				} else if (isDumi==3) {
					UserName.GetComponent<EasyFontTextMesh> ().Text = "Alice";
					_img.sprite=dummyPhoto3;
				} else if (isDumi==4) {
					UserName.GetComponent<EasyFontTextMesh> ().Text = "Oris";
					_img.sprite=userPhoto;
				}
				SetScoreText(dumiScore);
			}else{
				_uid = Networks.c_xml.rankInfoObj[__level-1][__rank-1]["uid"];
				_score = Networks.c_xml.rankInfoObj[__level-1][__rank-1]["best_score"];
				_name = getUserNameByUID (_uid);
				_rank = Networks.c_xml.rankInfoObj[__level-1][__rank-1]["rank"];

				// The player's own row shows neither the button nor its background.
				if (_uid==GlobalVariable.c_gv.myInfo.uid) {
					LifeButton.SetActive(false);
					LifeButtonBG.SetActive(false);
				} else {
                   for(int i = 0; i < GlobalVariable.c_gv.friendsModel.Length; ++i)
                   {
						if (_uid==GlobalVariable.c_gv.friendsModel[i].uid) {
							if(!GlobalVariable.c_gv.friendsModel[i].sendable){
								LifeButton.SetActive(false);
								LifeButtonBG.SetActive(true);
							}else{
								LifeButton.SetActive(true);
								LifeButtonBG.SetActive(false);
							}
						}
					}
				}
                UserName.GetComponent<EasyFontTextMesh>().Text = _name;
                RankingText.GetComponent<tk2dTextMesh>().text = _rank;
                // int.Parse throws a FormatException if best_score is not an integer.
                SetScoreText(int.Parse(_score));

				// SetImg is passed as the callback that receives the photo texture.
				WS_BufferManager.instance.GetImage(_uid, SetImg);
			}
		}

		/// <summary>
		/// Returns the matching friend's first name cut to 6 characters. No match, or an empty
		/// friend name, falls back to the player's own first name, which is what covers the
		/// player's own row.
		/// </summary>
		string getUserNameByUID(string _uid){
			string name = string.Empty;
			for (int i=0; i<GlobalVariable.c_gv.friendsModel.Length; i++) {
				if(_uid == GlobalVariable.c_gv.friendsModel[i].uid)
				{
					name = GlobalVariable.c_gv.friendsModel[i].fb_fname;
					if(name.Length>6){
						name = name.Substring(0, 6);
					}
					break;
				}
			}
			if (name==string.Empty) {
				name = GlobalVariable.c_gv.myInfo.fb_fname;
				if(name.Length>6){
					name = name.Substring(0, 6);
				}
			}
			return name;
		}

        void SetImg(Texture2D img2D)
        {
            // Uses the whole texture with a centred pivot.
            Sprite sp = Sprite.Create(img2D, new Rect(0,0, img2D.width, img2D.height), new Vector2(0.5f, 0.5f), 0.6f);
            _img.sprite = sp;
        }
	}
