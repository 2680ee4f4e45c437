/*
 * Runs the in-level tutorial overlays. Each tutorial is a short chain of panel GameObjects, each
 * paired with a public bool that marks the panel as showing. Start runs once and picks one of two
 * parallel sets of text objects, then fills them from s_XMLData.gameTextObj. A chain is meant to
 * be called in order: ShowLevelN_1Tuto, then each later step, then CloseLevelNTuto. Each step
 * hides its predecessor, moves the flags forward and sets isGameTutorial, and most steps report a
 * fixed event string through c_facebook.AppEvent_Launch. skipTutorial can end any chain at any
 * step: it reports the steps not yet finished, then hides and clears every panel and flag.
 */
using UnityEngine;

using Holoville.HOTween;

/// <summary>
/// A MonoBehaviour whose state is its inspector-assigned fields. Start and every Show, Close and
/// skip method call members on these references directly with no null checks, so each GameObject
/// field used there must be assigned in the scene, or that call throws a NullReferenceException.
/// </summary>
public class GameTutorialManage : MonoBehaviour {
	/// <summary>
	/// Tutorial panel roots. The digits give the chain and the step within it. Each Show method
	/// activates one of these and each later step or Close method deactivates it again.
	/// </summary>
	public GameObject tuto1_1;
	public GameObject tuto1_2;
	public GameObject tuto1_3;

	/// <summary>
	/// Set to true while the matching panel is showing and set to false when the chain moves past
	/// it. skipTutorial reads these flags in a fixed order to decide which remaining steps to
	/// report, so at most one flag should be true at a time.
	/// </summary>
	public bool isTuto1_1;
	public bool isTuto1_2;
	public bool isTuto1_3;

	public GameObject tuto2_1;
	public GameObject tuto2_2;
	public GameObject tuto2_3;

	public bool isTuto2_1;
	public bool isTuto2_2;
	public bool isTuto2_3;

	public GameObject tuto3_1;
	public GameObject tuto3_2;

	public bool isTuto3_1;
	public bool isTuto3_2;

	public GameObject tuto4_1;
	public GameObject tuto4_2;
	public GameObject tuto4_3;

	public bool isTuto4_1;
	public bool isTuto4_2;
	public bool isTuto4_3;

	public GameObject tuto5_1;
	public GameObject tuto5_2;

	public bool isTuto5_1;
	public bool isTuto5_2;

	public GameObject tuto6_1;
	public GameObject tuto6_2;

	public bool isTuto6_1;
	public bool isTuto6_2;

	public GameObject tuto7_1;
	/// <summary>
	/// The _pad fields are declared and assigned in the inspector, but no method here activates or
	/// deactivates them.
	/// </summary>
	public GameObject tuto7_1_pad;
	public GameObject tuto7_2;

	public bool isTuto7_1;
	public bool isTuto7_2;

	public GameObject tuto9_1;
	public bool isTuto9_1;
	public GameObject tuto9_1_pad;

	public GameObject tuto10_1;
	public GameObject tuto10_1_pad;
	public GameObject tuto10_2;
	public GameObject tuto10_3;

	public bool isTuto10_1;
	public bool isTuto10_2;
	public bool isTuto10_3;

	public GameObject tuto11_1;
	public GameObject tuto11_2;

	public bool isTuto11_1;
	public bool isTuto11_2;

	public GameObject tuto15_1;
	public GameObject tuto15_1_pad;
	public GameObject tuto15_2;

	public bool isTuto15_1;
	public bool isTuto15_2;

	public GameObject tuto35_1;
	public GameObject tuto35_1_pad;
	public bool isTuto35_1;

	public GameObject tuto14_1;
	public GameObject tuto14_2;
	public GameObject tuto14_3;

	public bool isTuto14_1;
	public bool isTuto14_2;
	public bool isTuto14_3;

	public GameObject tutoBoss_1;
	public GameObject tutoBoss_2;
	public GameObject tutoBoss_3;

	public bool isTutoBoss_1;
	public bool isTutoBoss_2;
	public bool isTutoBoss_3;

	/// <summary>
	/// Activated by every Show step and deactivated by every Close method and by skipTutorial, so
	/// it is visible only while some chain is running.
	/// </summary>
	public GameObject _skipButton;
	/// <summary>
	/// Only ShowLevel1_1Tuto, ShowLevel10_1Tuto and ShowLevelBoss_1Tuto reposition this object. The
	/// other chains leave it wherever the last of those three placed it.
	/// </summary>
	public GameObject _skipObj;

	public GameManager _GameManager;

	/// <summary>
	/// Description text objects that render through tk2dTextMesh. Start uses them unless APP_COUNTY
	/// is "Kr".
	/// </summary>
	public GameObject tdes1_1;
	public GameObject tdes1_2;
	public GameObject tdes1_3;

	public GameObject tdes2_1;
	public GameObject tdes2_2;
	public GameObject tdes2_3;

	public GameObject tdes3_1;
	public GameObject tdes3_2;

	public GameObject tdes4_1;
	public GameObject tdes4_2;
	public GameObject tdes4_3;

	public GameObject tdes5_1;
	public GameObject tdes5_2;

	public GameObject tdes6_1;
	public GameObject tdes6_2;

	public GameObject tdes7_1;
	public GameObject tdes7_2;

	public GameObject tdesboss_1;
	public GameObject tdesboss_2;
	public GameObject tdesboss_3;

	public GameObject tdes10_1;
	public GameObject tdes10_2;
	public GameObject tdes10_3;

	public GameObject tdes11_1;
	public GameObject tdes11_2;
	

	public GameObject tdes14_1;
	public GameObject tdes14_2;
	public GameObject tdes14_3;

	public GameObject tdes15_1;
	public GameObject tdes15_2;

	public GameObject tdes18_1;

	public GameObject tdes35_1;

	/// <summary>
	/// Eleven continue labels. Each one's parent transform is the target of the pulsing scale tween
	/// that certain Show steps start.
	/// </summary>
	public GameObject tContinue1;
	public GameObject tContinue2;
	public GameObject tContinue3;
	public GameObject tContinue4;
	public GameObject tContinue5;
	public GameObject tContinue6;
	public GameObject tContinue7;
	public GameObject tContinue8;
	public GameObject tContinue9;
	public GameObject tContinue10;
	public GameObject tContinue11;

	public GameObject tSkip;

	/// <summary>
	/// _kr twins of the description, continue and skip labels. They render through EasyFontTextMesh
	/// rather than tk2dTextMesh and are the set used when APP_COUNTY is "Kr".
	/// </summary>
	public GameObject tdes1_1_kr;
	public GameObject tdes1_2_kr;
	public GameObject tdes1_3_kr;

	public GameObject tdes2_1_kr;
	public GameObject tdes2_2_kr;
	public GameObject tdes2_3_kr;

	public GameObject tdes3_1_kr;
	public GameObject tdes3_2_kr;

	public GameObject tdes4_1_kr;
	public GameObject tdes4_2_kr;
	public GameObject tdes4_3_kr;

	public GameObject tdes5_1_kr;
	public GameObject tdes5_2_kr;

	public GameObject tdes6_1_kr;
	public GameObject tdes6_2_kr;

	public GameObject tdes7_1_kr;
	public GameObject tdes7_2_kr;

	public GameObject tdesboss_1_kr;
	public GameObject tdesboss_2_kr;
	public GameObject tdesboss_3_kr;

	public GameObject tdes10_1_kr;
	public GameObject tdes10_2_kr;
	public GameObject tdes10_3_kr;

	public GameObject tdes11_1_kr;
	public GameObject tdes11_2_kr;
	

	public GameObject tdes14_1_kr;
	public GameObject tdes14_2_kr;
	public GameObject tdes14_3_kr;

	public GameObject tdes15_1_kr;
	public GameObject tdes15_2_kr;

	public GameObject tdes18_1_kr;

	public GameObject tdes35_1_kr;

	public GameObject tContinue1_kr;
	public GameObject tContinue2_kr;
	public GameObject tContinue3_kr;
	public GameObject tContinue4_kr;
	public GameObject tContinue5_kr;
	public GameObject tContinue6_kr;
	public GameObject tContinue7_kr;
	public GameObject tContinue8_kr;
	public GameObject tContinue9_kr;
	public GameObject tContinue10_kr;
	public GameObject tContinue11_kr;

	public GameObject tSkip_kr;

	/// <summary>
	/// True from any Show step until the matching Close method or skipTutorial runs. It is public
	/// so other code can read it.
	/// </summary>
	public bool isGameTutorial;

	/// <summary>
	/// Step number within the chain now showing: 1, 2 or 3 while a panel is up and 0 after a Close
	/// method. skipTutorial does not reset it.
	/// </summary>
	private int nowSceneId;

	// Use this for initialization
	void Start () {

		// The string compare runs once, in Start, so APP_COUNTY must already hold its final value
		// when this component starts. Whichever branch runs, one set of labels ends up active with
		// text and the other set ends up inactive.
		if(DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr"){
			tdes1_1.SetActive(false);
			tdes1_2.SetActive(false);
			tdes1_3.SetActive(false);
			
			tdes2_1.SetActive(false);
			tdes2_2.SetActive(false);
			tdes2_3.SetActive(false);
			
			tdes3_1.SetActive(false);
			tdes3_2.SetActive(false);
			
			tdes4_1.SetActive(false);
			tdes4_2.SetActive(false);
			tdes4_3.SetActive(false);
			
			tdes5_1.SetActive(false);
			tdes5_2.SetActive(false);
			
			tdes6_1.SetActive(false);
			tdes6_2.SetActive(false);
			
			tdes7_1.SetActive(false);
			tdes7_2.SetActive(false);
			
			tdesboss_1.SetActive(false);
			tdesboss_2.SetActive(false);
			tdesboss_3.SetActive(false);
			
			tdes10_1.SetActive(false);
			tdes10_2.SetActive(false);
			tdes10_3.SetActive(false);
			
			tdes11_1.SetActive(false);
			tdes11_2.SetActive(false);
			
			
			
			tdes14_1.SetActive(false);
			tdes14_2.SetActive(false);
			tdes14_3.SetActive(false);
			
			tdes15_1.SetActive(false);
			tdes15_2.SetActive(false);

			tdes18_1.SetActive(false);

			tdes35_1.SetActive(false);

			tContinue1.SetActive(false);
			tContinue2.SetActive(false);
			tContinue3.SetActive(false);
			tContinue4.SetActive(false);
			tContinue5.SetActive(false);
			tContinue6.SetActive(false);
			tContinue7.SetActive(false);
			tContinue8.SetActive(false);
			tContinue9.SetActive(false);
			tContinue10.SetActive(false);
			tContinue11.SetActive(false);

			tSkip.SetActive(false);

			// The _kr set is switched on only after the tk2d set is switched off, so at no point
			// are both sets of labels active together.
			tdes1_1_kr.SetActive(true);
			tdes1_2_kr.SetActive(true);
			tdes1_3_kr.SetActive(true);
			
			tdes2_1_kr.SetActive(true);
			tdes2_2_kr.SetActive(true);
			tdes2_3_kr.SetActive(true);
			
			tdes3_1_kr.SetActive(true);
			tdes3_2_kr.SetActive(true);
			
			tdes4_1_kr.SetActive(true);
			tdes4_2_kr.SetActive(true);
			tdes4_3_kr.SetActive(true);
			
			tdes5_1_kr.SetActive(true);
			tdes5_2_kr.SetActive(true);
			
			tdes6_1_kr.SetActive(true);
			tdes6_2_kr.SetActive(true);
			
			tdes7_1_kr.SetActive(true);
			tdes7_2_kr.SetActive(true);
			
			tdesboss_1_kr.SetActive(true);
			tdesboss_2_kr.SetActive(true);
			tdesboss_3_kr.SetActive(true);
			
			tdes10_1_kr.SetActive(true);
			tdes10_2_kr.SetActive(true);
			tdes10_3_kr.SetActive(true);
			
			tdes11_1_kr.SetActive(true);
			tdes11_2_kr.SetActive(true);
			
			
			
			tdes14_1_kr.SetActive(true);
			tdes14_2_kr.SetActive(true);
			tdes14_3_kr.SetActive(true);
			
			tdes15_1_kr.SetActive(true);
			tdes15_2_kr.SetActive(true);
			
			tdes18_1_kr.SetActive(true);
			
			tdes35_1_kr.SetActive(true);
			
			tContinue1_kr.SetActive(true);
			tContinue2_kr.SetActive(true);
			tContinue3_kr.SetActive(true);
			tContinue4_kr.SetActive(true);
			tContinue5_kr.SetActive(true);
			tContinue6_kr.SetActive(true);
			tContinue7_kr.SetActive(true);
			tContinue8_kr.SetActive(true);
			tContinue9_kr.SetActive(true);
			tContinue10_kr.SetActive(true);
			tContinue11_kr.SetActive(true);
			
			tSkip_kr.SetActive(true);


			// Each _kr label takes the "text" entry of a fixed row of s_XMLData.gameTextObj. The
			// else branch uses the same row numbers, so a description shows the same row whichever
			// text component draws it. The rows skip some numbers (for example 164 and 166 between
			// 163 and 167), so the mapping is not a simple offset. Each row must hold a "text"
			// key, or the lookup fails.
			tdes1_1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[152]["text"];
			tdes1_2_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[153]["text"];
			tdes1_3_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[154]["text"];
			
			tdes2_1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[158]["text"];
			tdes2_2_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[159]["text"];
			tdes2_3_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[160]["text"];
			
			tdes3_1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[162]["text"];
			tdes3_2_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[163]["text"];
			
			tdes4_1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[165]["text"];
			tdes4_2_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[167]["text"];
			tdes4_3_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[168]["text"];
			
			tdes5_1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[169]["text"];
			tdes5_2_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[170]["text"];
			
			tdes6_1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[171]["text"];
			tdes6_2_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[172]["text"];
			
			tdes7_1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[174]["text"];
			tdes7_2_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[176]["text"];
			
			tdesboss_1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[177]["text"];
			tdesboss_2_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[178]["text"];
			tdesboss_3_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[179]["text"];
			
			tdes10_1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[181]["text"];
			tdes10_2_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[182]["text"];
			tdes10_3_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[183]["text"];
			
			tdes11_1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[184]["text"];
			tdes11_2_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[185]["text"];
			
			
			
			tdes14_1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[186]["text"];
			tdes14_2_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[187]["text"];
			tdes14_3_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[188]["text"];
			
			tdes15_1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[189]["text"];
			tdes15_2_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[190]["text"];
			
			tdes18_1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[191]["text"];

			tdes35_1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[193]["text"];

			// All eleven continue labels share row 151, so editing that one row changes every
			// continue prompt.
			tContinue1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[151]["text"];
			tContinue2_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[151]["text"];
			tContinue3_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[151]["text"];
			tContinue4_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[151]["text"];
			tContinue5_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[151]["text"];
			tContinue6_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[151]["text"];
			tContinue7_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[151]["text"];
			tContinue8_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[151]["text"];
			tContinue9_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[151]["text"];
			tContinue10_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[151]["text"];
			tContinue11_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[151]["text"];
			
			// The skip label uses row 150, separate from the continue row.
			tSkip_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[150]["text"];
		}else{
			// This branch covers every APP_COUNTY value other than "Kr", including unlisted ones.
			// It mirrors the branch above: tk2d labels on, _kr labels off, then text filled from
			// the same rows.
			tdes1_1.SetActive(true);
			tdes1_2.SetActive(true);
			tdes1_3.SetActive(true);
			
			tdes2_1.SetActive(true);
			tdes2_2.SetActive(true);
			tdes2_3.SetActive(true);
			
			tdes3_1.SetActive(true);
			tdes3_2.SetActive(true);
			
			tdes4_1.SetActive(true);
			tdes4_2.SetActive(true);
			tdes4_3.SetActive(true);
			
			tdes5_1.SetActive(true);
			tdes5_2.SetActive(true);
			
			tdes6_1.SetActive(true);
			tdes6_2.SetActive(true);
			
			tdes7_1.SetActive(true);
			tdes7_2.SetActive(true);
			
			tdesboss_1.SetActive(true);
			tdesboss_2.SetActive(true);
			tdesboss_3.SetActive(true);
			
			tdes10_1.SetActive(true);
			tdes10_2.SetActive(true);
			tdes10_3.SetActive(true);
			
			tdes11_1.SetActive(true);
			tdes11_2.SetActive(true);
			
			
			
			tdes14_1.SetActive(true);
			tdes14_2.SetActive(true);
			tdes14_3.SetActive(true);
			
			tdes15_1.SetActive(true);
			tdes15_2.SetActive(true);
			
			tdes18_1.SetActive(true);
			
			tdes35_1.SetActive(true);
			
			tContinue1.SetActive(true);
			tContinue2.SetActive(true);
			tContinue3.SetActive(true);
			tContinue4.SetActive(true);
			tContinue5.SetActive(true);
			tContinue6.SetActive(true);
			tContinue7.SetActive(true);
			tContinue8.SetActive(true);
			tContinue9.SetActive(true);
			tContinue10.SetActive(true);
			tContinue11.SetActive(true);
			
			tSkip.SetActive(true);
			
			tdes1_1_kr.SetActive(false);
			tdes1_2_kr.SetActive(false);
			tdes1_3_kr.SetActive(false);
			
			tdes2_1_kr.SetActive(false);
			tdes2_2_kr.SetActive(false);
			tdes2_3_kr.SetActive(false);
			
			tdes3_1_kr.SetActive(false);
			tdes3_2_kr.SetActive(false);
			
			tdes4_1_kr.SetActive(false);
			tdes4_2_kr.SetActive(false);
			tdes4_3_kr.SetActive(false);
			
			tdes5_1_kr.SetActive(false);
			tdes5_2_kr.SetActive(false);
			
			tdes6_1_kr.SetActive(false);
			tdes6_2_kr.SetActive(false);
			
			tdes7_1_kr.SetActive(false);
			tdes7_2_kr.SetActive(false);
			
			tdesboss_1_kr.SetActive(false);
			tdesboss_2_kr.SetActive(false);
			tdesboss_3_kr.SetActive(false);
			
			tdes10_1_kr.SetActive(false);
			tdes10_2_kr.SetActive(false);
			tdes10_3_kr.SetActive(false);
			
			tdes11_1_kr.SetActive(false);
			tdes11_2_kr.SetActive(false);
			
			
			
			tdes14_1_kr.SetActive(false);
			tdes14_2_kr.SetActive(false);
			tdes14_3_kr.SetActive(false);
			
			tdes15_1_kr.SetActive(false);
			tdes15_2_kr.SetActive(false);
			
			tdes18_1_kr.SetActive(false);
			
			tdes35_1_kr.SetActive(false);
			
			tContinue1_kr.SetActive(false);
			tContinue2_kr.SetActive(false);
			tContinue3_kr.SetActive(false);
			tContinue4_kr.SetActive(false);
			tContinue5_kr.SetActive(false);
			tContinue6_kr.SetActive(false);
			tContinue7_kr.SetActive(false);
			tContinue8_kr.SetActive(false);
			tContinue9_kr.SetActive(false);
			tContinue10_kr.SetActive(false);
			tContinue11_kr.SetActive(false);
			
			tSkip_kr.SetActive(false);
			
			// Text is written through tk2dTextMesh.text here, so each non-_kr label object must
			// carry a tk2dTextMesh component. If it does not, GetComponent returns null and the
			// assignment throws.
			tdes1_1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[152]["text"];
			tdes1_2.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[153]["text"];
			tdes1_3.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[154]["text"];
			
			tdes2_1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[158]["text"];
			tdes2_2.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[159]["text"];
			tdes2_3.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[160]["text"];
			
			tdes3_1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[162]["text"];
			tdes3_2.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[163]["text"];
			
			tdes4_1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[165]["text"];
			tdes4_2.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[167]["text"];
			tdes4_3.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[168]["text"];
			
			tdes5_1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[169]["text"];
			tdes5_2.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[170]["text"];
			
			tdes6_1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[171]["text"];
			tdes6_2.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[172]["text"];
			
			tdes7_1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[174]["text"];
			tdes7_2.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[176]["text"];
			
			tdesboss_1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[177]["text"];
			tdesboss_2.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[178]["text"];
			tdesboss_3.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[179]["text"];
			
			tdes10_1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[181]["text"];
			tdes10_2.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[182]["text"];
			tdes10_3.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[183]["text"];
			
			tdes11_1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[184]["text"];
			tdes11_2.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[185]["text"];
			
			
			
			tdes14_1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[186]["text"];
			tdes14_2.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[187]["text"];
			tdes14_3.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[188]["text"];
			
			tdes15_1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[189]["text"];
			tdes15_2.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[190]["text"];

			tdes18_1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[191]["text"];
			
			tdes35_1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[193]["text"];
			
			tContinue1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[151]["text"];
			tContinue2.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[151]["text"];
			tContinue3.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[151]["text"];
			tContinue4.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[151]["text"];
			tContinue5.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[151]["text"];
			tContinue6.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[151]["text"];
			tContinue7.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[151]["text"];
			tContinue8.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[151]["text"];
			tContinue9.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[151]["text"];
			tContinue10.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[151]["text"];
			tContinue11.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[151]["text"];
			
			// The skip label text is set before the per-value scale overrides below, so those
			// overrides change only its scale and not its content.
			tSkip.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[150]["text"];
			
			
			// Four APP_COUNTY values give the tk2d skip label a uniform scale of 0.4, 0.8, 0.5 or
			// 0.55. Any other non-"Kr" value keeps the scale set in the scene. These checks are
			// separate ifs, but the values are distinct, so at most one of them applies.
			if(DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Ge"){
				tSkip.GetComponent<tk2dTextMesh>().scale =  new Vector3(0.4f,0.4f,0.4f);
			}
			if(DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Fr"){
				tSkip.GetComponent<tk2dTextMesh>().scale =  new Vector3(0.8f,0.8f,0.8f);
			}
			if(DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Du"){
				tSkip.GetComponent<tk2dTextMesh>().scale =  new Vector3(0.5f,0.5f,0.5f);
			}
			if(DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Nr"){
				tSkip.GetComponent<tk2dTextMesh>().scale =  new Vector3(0.55f,0.55f,0.55f);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// First step of chain 1. It puts the skip object at local (-80, -50, -0.01), shows the first
	/// panel and marks the chain active. Nothing is reported at this step; the report for 1-1
	/// happens when the next step runs.
	/// </summary>
	public void ShowLevel1_1Tuto()
	{
		_skipButton.SetActive(true);
		// Fixed local position for the skip object in this chain. ShowLevel10_1Tuto uses the same
		// value and the boss chain uses a lower y of -190.
		_skipObj.transform.localPosition = new Vector3(-80f,-50f,-0.01f);
		tuto1_1.SetActive(true);
		isTuto1_1 = true;
		nowSceneId = 1;
		isGameTutorial = true;
	}

	/// <summary>
	/// Advances from step 1-1 to 1-2. It reports 1-1 as finished with 0 as the second argument
	/// (skipTutorial passes 1 instead), swaps the flags and swaps the visible panel. It hides only
	/// tuto1_1, so it assumes that step is the one showing.
	/// </summary>
	public void ShowLevel1_2Tuto()
	{
		// The event string names the step that has just ended, not the one about to show. The same
		// pattern holds for every chain here.
		DorteRia.Networks.c_facebook.AppEvent_Launch("10. Tutorial : Level 1-1 Finished",0,0);
		
		isTuto1_1 = false;
		isTuto1_2 = true;

		_skipButton.SetActive(true);

		tuto1_1.SetActive(false);
		tuto1_2.SetActive(true);
		nowSceneId = 2;
		isGameTutorial = true;
	}

	/// <summary>
	/// Advances to the last step of chain 1 and starts the pulsing tween on the first continue
	/// label's parent.
	/// </summary>
	public void ShowLevel1_3Tuto()
	{
		DorteRia.Networks.c_facebook.AppEvent_Launch("10. Tutorial : Level 1-2 Finished",0,0);
		isTuto1_2 = false;
		isTuto1_3 = true;

		_skipButton.SetActive(true);

		tuto1_2.SetActive(false);
		tuto1_3.SetActive(true);
		nowSceneId = 3;
		isGameTutorial = true;


		// HOTween scales the parent to 1.03 times its current localScale over 1 second, linearly,
		// then yoyos back. int.MaxValue loops make it repeat for the rest of play. For a starting
		// scale of (1,1,1), it swings between 1 and 1.03 in one second each way. The target is
		// computed from the scale at call time, so a parent already part-way through a pulse gets
		// a different peak.
		HOTween.To (tContinue1.transform.parent, 1.0f, new TweenParms ().Prop ("localScale", tContinue1.transform.parent.localScale*1.03f).Ease(EaseType.Linear).Loops(int.MaxValue, LoopType.Yoyo));
	}

	/// <summary>
	/// Ends chain 1. It reports 1-3, hides the skip button and the last panel, and resets
	/// nowSceneId to 0 and isGameTutorial to false. The tween on the continue label's parent is not
	/// killed here.
	/// </summary>
	public void CloseLevel1Tuto()
	{
		DorteRia.Networks.c_facebook.AppEvent_Launch("10. Tutorial : Level 1-3 Finished",0,0);
		_skipButton.SetActive(false);
		isTuto1_3 = false;
		tuto1_3.SetActive(false);
		nowSceneId = 0;
		isGameTutorial = false;
	}




	/// <summary>
	/// Opens chain 2 at step 1. It does not move the skip object, so the object stays at its last
	/// position from a chain that did move it.
	/// </summary>
	public void ShowLevel2_1Tuto()
	{
		_skipButton.SetActive(true);

		tuto2_1.SetActive(true);
		isTuto2_1 = true;
		isGameTutorial = true;
		nowSceneId = 1;
	}
	
	/// <summary>
	/// Moves chain 2 from step 1 to 2, reports 2-1 and starts the pulse on the second continue
	/// label's parent. In this chain the pulse starts on the middle step rather than the last.
	/// </summary>
	public void ShowLevel2_2Tuto()
	{
		DorteRia.Networks.c_facebook.AppEvent_Launch("21. Tutorial : Level 2-1 Finished",0,0);

		_skipButton.SetActive(true);

		isTuto2_1 = false;
		isTuto2_2 = true;
		tuto2_1.SetActive(false);
		tuto2_2.SetActive(true);
		isGameTutorial = true;
		nowSceneId = 2;

		// Same 1.03 scale, one-second linear yoyo as in chain 1, but on a different label's
		// parent.
		HOTween.To (tContinue2.transform.parent, 1.0f, new TweenParms ().Prop ("localScale", tContinue2.transform.parent.localScale*1.03f).Ease(EaseType.Linear).Loops(int.MaxValue, LoopType.Yoyo));
	}
	
	/// <summary>
	/// Moves chain 2 to step 3 and reports 2-2. No tween starts here.
	/// </summary>
	public void ShowLevel2_3Tuto()
	{
		DorteRia.Networks.c_facebook.AppEvent_Launch("21. Tutorial : Level 2-2 Finished",0,0);

		_skipButton.SetActive(true);

		isTuto2_2 = false;
		isTuto2_3 = true;
		tuto2_2.SetActive(false);
		tuto2_3.SetActive(true);
		isGameTutorial = true;
		nowSceneId = 3;
	}
	
	/// <summary>
	/// Closes chain 2 after reporting 2-3, and leaves every flag of this chain false.
	/// </summary>
	public void CloseLevel2Tuto()
	{
		DorteRia.Networks.c_facebook.AppEvent_Launch("21. Tutorial : Level 2-3 Finished",0,0);
		_skipButton.SetActive(false);
		isTuto2_3 = false;
		tuto2_3.SetActive(false);
		nowSceneId = 0;
		isGameTutorial = false;
	}





	/// <summary>
	/// Opens the two-step chain 3.
	/// </summary>
	public void ShowLevel3_1Tuto() 
	{
		_skipButton.SetActive(true);
		tuto3_1.SetActive(true);
		isTuto3_1 = true;
		isGameTutorial = true;
		nowSceneId = 1;
	}

	/// <summary>
	/// Moves chain 3 to its second step and reports 3-1.
	/// </summary>
	public void ShowLevel3_2Tuto()
	{
		DorteRia.Networks.c_facebook.AppEvent_Launch("22. Tutorial : Level 3-1 Finished",0,0);

		_skipButton.SetActive(true);

		isTuto3_1 = false;
		isTuto3_2 = true;

		tuto3_1.SetActive(false);
		tuto3_2.SetActive(true);
		isGameTutorial = true;
		nowSceneId = 2;
	}

	/// <summary>
	/// Closes chain 3, reports 3-2 and resets the shared state to idle.
	/// </summary>
	public void CloseLevel3Tuto()
	{
		DorteRia.Networks.c_facebook.AppEvent_Launch("22. Tutorial : Level 3-2 Finished",0,0);
		_skipButton.SetActive(false);
		isTuto3_2 = false;
		tuto3_2.SetActive(false);
		nowSceneId = 0;
		isGameTutorial = false;
	}




	/// <summary>
	/// Opens the three-step chain 4.
	/// </summary>
	public void ShowLevel4_1Tuto()
	{
		_skipButton.SetActive(true);
		tuto4_1.SetActive(true);
		isTuto4_1 = true;
		nowSceneId = 1;
		isGameTutorial = true;
	}

	/// <summary>
	/// Moves chain 4 to step 2 and reports 4-1.
	/// </summary>
	public void ShowLevel4_2Tuto()
	{
		DorteRia.Networks.c_facebook.AppEvent_Launch("24. Tutorial : Level 4-1 Finished",0,0);

		_skipButton.SetActive(true);

		isTuto4_1 = false;
		isTuto4_2 = true;
		tuto4_1.SetActive(false);
		tuto4_2.SetActive(true);
		nowSceneId = 2;
		isGameTutorial = true;
	}

	/// <summary>
	/// Moves chain 4 to its last step, reports 4-2 and pulses the third continue label's parent.
	/// </summary>
	public void ShowLevel4_3Tuto()
	{
		DorteRia.Networks.c_facebook.AppEvent_Launch("24. Tutorial : Level 4-2 Finished",0,0);

		_skipButton.SetActive(true);

		isTuto4_2 = false;
		isTuto4_3 = true;
		tuto4_2.SetActive(false);
		tuto4_3.SetActive(true);
		nowSceneId = 3;
		isGameTutorial = true;
		
		// Uses tContinue3, so continue labels are numbered by the order their pulses are used, not
		// by chain number.
		HOTween.To (tContinue3.transform.parent, 1.0f, new TweenParms ().Prop ("localScale", tContinue3.transform.parent.localScale*1.03f).Ease(EaseType.Linear).Loops(int.MaxValue, LoopType.Yoyo));
	}

	/// <summary>
	/// Closes chain 4 after reporting 4-3.
	/// </summary>
	public void CloseLevel4Tuto()
	{
		DorteRia.Networks.c_facebook.AppEvent_Launch("24. Tutorial : Level 4-3 Finished",0,0);
		_skipButton.SetActive(false);
		isTuto4_3 = false;
		tuto4_3.SetActive(false);
		nowSceneId = 0;
		isGameTutorial = false;
	}





	/// <summary>
	/// Opens the two-step chain 5.
	/// </summary>
	public void ShowLevel5_1Tuto()
	{
		_skipButton.SetActive(true);
		tuto5_1.SetActive(true);
		isTuto5_1 = true;
		nowSceneId = 1;
		isGameTutorial = true;
	}

	/// <summary>
	/// Moves chain 5 to its last step, reports 5-1 and starts the pulse on tContinue4's parent.
	/// </summary>
	public void ShowLevel5_2Tuto()
	{
		DorteRia.Networks.c_facebook.AppEvent_Launch("26. Tutorial : Level 5-1 Finished",0,0);

		_skipButton.SetActive(true);

		isTuto5_1 = false;
		isTuto5_2 = true;
		tuto5_1.SetActive(false);
		tuto5_2.SetActive(true);
		nowSceneId = 2;
		isGameTutorial = true;
		
		// The fourth continue label's parent pulses between its current scale and 1.03 times that
		// scale.
		HOTween.To (tContinue4.transform.parent, 1.0f, new TweenParms ().Prop ("localScale", tContinue4.transform.parent.localScale*1.03f).Ease(EaseType.Linear).Loops(int.MaxValue, LoopType.Yoyo));
	}

	/// <summary>
	/// Closes chain 5 after reporting 5-2.
	/// </summary>
	public void CloseLevel5Tuto()
	{
		DorteRia.Networks.c_facebook.AppEvent_Launch("26. Tutorial : Level 5-2 Finished",0,0);
		_skipButton.SetActive(false);
		isTuto5_2 = false;
		tuto5_2.SetActive(false);
		nowSceneId = 0;
		isGameTutorial = false;
	}





	/// <summary>
	/// Opens the two-step chain 6.
	/// </summary>
	public void ShowLevel6_1Tuto()
	{
		_skipButton.SetActive(true);
		tuto6_1.SetActive(true);
		isTuto6_1 = true;
		nowSceneId = 1;
		isGameTutorial = true;
	}

	/// <summary>
	/// Moves chain 6 to step 2, reports 6-1 and pulses tContinue5's parent.
	/// </summary>
	public void ShowLevel6_2Tuto()
	{
		DorteRia.Networks.c_facebook.AppEvent_Launch("27. Tutorial : Level 6-1 Finished",0,0);

		_skipButton.SetActive(true);

		isTuto6_1 = false;
		isTuto6_2 = true;
		tuto6_1.SetActive(false);
		tuto6_2.SetActive(true);
		nowSceneId = 2;
		isGameTutorial = true;
		
		HOTween.To (tContinue5.transform.parent, 1.0f, new TweenParms ().Prop ("localScale", tContinue5.transform.parent.localScale*1.03f).Ease(EaseType.Linear).Loops(int.MaxValue, LoopType.Yoyo));
	}

	/// <summary>
	/// Closes chain 6 after reporting 6-2.
	/// </summary>
	public void CloseLevel6Tuto()
	{
		DorteRia.Networks.c_facebook.AppEvent_Launch("27. Tutorial : Level 6-2 Finished",0,0);
		_skipButton.SetActive(false);
		isTuto6_2 = false;
		tuto6_2.SetActive(false);
		nowSceneId = 0;
		isGameTutorial = false;
	}





	/// <summary>
	/// Opens chain 7. It sets isGameTutorial before the step flag; the order makes no difference
	/// here because nothing reads them in between.
	/// </summary>
	public void ShowLevel7_1Tuto()
	{
		_skipButton.SetActive(true);
		tuto7_1.SetActive(true);
		isGameTutorial = true;
		isTuto7_1 = true;
		nowSceneId = 1;
	}

	/// <summary>
	/// Moves chain 7 to step 2 and reports 7-1. No pulse is started for this chain.
	/// </summary>
	public void ShowLevel7_2Tuto()
	{
		DorteRia.Networks.c_facebook.AppEvent_Launch("28. Tutorial : Level 7-1 Finished",0,0);

		_skipButton.SetActive(true);

		isTuto7_1 = false;
		isTuto7_2 = true;
		tuto7_1.SetActive(false);
		tuto7_2.SetActive(true);
		nowSceneId = 2;
		isGameTutorial = true;
	}

	/// <summary>
	/// Closes chain 7 after reporting 7-2.
	/// </summary>
	public void CloseLevel7Tuto()
	{
		DorteRia.Networks.c_facebook.AppEvent_Launch("28. Tutorial : Level 7-2 Finished",0,0);
		_skipButton.SetActive(false);
		isTuto7_2 = false;
		tuto7_2.SetActive(false);
		nowSceneId = 0;
		isGameTutorial = false;
	}





	/// <summary>
	/// Chain 9 has a single panel. This step reports nothing and starts the pulse on tContinue6's
	/// parent straight away, because there is no later step to start it in.
	/// </summary>
	public void ShowLevel9_1Tuto()
	{
		_skipButton.SetActive(true);

		tuto9_1.SetActive(true);
		isGameTutorial = true;
		isTuto9_1 = true;
		nowSceneId = 1;

		// Same 1.03 linear yoyo pulse, applied to tContinue6's parent.
		HOTween.To (tContinue6.transform.parent, 1.0f, new TweenParms ().Prop ("localScale", tContinue6.transform.parent.localScale*1.03f).Ease(EaseType.Linear).Loops(int.MaxValue, LoopType.Yoyo));
	}
	
	
	/// <summary>
	/// Closes chain 9. Unlike the other Close methods, it reports no event, and skipTutorial's
	/// branch for isTuto9_1 is empty too, so nothing is ever reported for this chain.
	/// </summary>
	public void CloseLevel9Tuto()
	{
		_skipButton.SetActive(false);
		isTuto9_1 = false;
		tuto9_1.SetActive(false);
		nowSceneId = 0;
		isGameTutorial = false;
	}





	/// <summary>
	/// Opens chain 10 and, like chain 1, places the skip object at (-80, -50, -0.01) before showing
	/// the first panel.
	/// </summary>
	public void ShowLevel10_1Tuto()
	{
		_skipButton.SetActive(true);
		// Resetting the position here undoes the lower y of -190 that the boss chain may have left
		// on the skip object.
		_skipObj.transform.localPosition = new Vector3(-80f,-50f,-0.01f);
		tuto10_1.SetActive(true);
		isGameTutorial = true;
		isTuto10_1 = true;
		nowSceneId = 1;
	}

	/// <summary>
	/// Moves chain 10 to step 2 and reports 10-1.
	/// </summary>
	public void ShowLevel10_2Tuto()
	{
		DorteRia.Networks.c_facebook.AppEvent_Launch("31. Tutorial : Level 10-1 Finished",0,0);

		_skipButton.SetActive(true);
		isTuto10_1 = false;
		isTuto10_2 = true;
		tuto10_1.SetActive(false);
		tuto10_2.SetActive(true);
		nowSceneId = 2;
		isGameTutorial = true;
	}

	/// <summary>
	/// Moves chain 10 to step 3 and reports 10-2. No pulse starts in this chain.
	/// </summary>
	public void ShowLevel10_3Tuto()
	{
		DorteRia.Networks.c_facebook.AppEvent_Launch("31. Tutorial : Level 10-2 Finished",0,0);

		_skipButton.SetActive(true);

		isTuto10_2 = false;
		isTuto10_3 = true;
		tuto10_2.SetActive(false);
		tuto10_3.SetActive(true);
		nowSceneId = 3;
		isGameTutorial = true;
	}


	/// <summary>
	/// Closes chain 10 after reporting 10-3.
	/// </summary>
	public void CloseLevel10Tuto()
	{
		DorteRia.Networks.c_facebook.AppEvent_Launch("31. Tutorial : Level 10-3 Finished",0,0);
		_skipButton.SetActive(false);
		isTuto10_3 = false;
		tuto10_3.SetActive(false);
		nowSceneId = 0;
		isGameTutorial = false;
	}





	/// <summary>
	/// Opens the two-step chain 11.
	/// </summary>
	public void ShowLevel11_1Tuto()
	{
		_skipButton.SetActive(true);
		tuto11_1.SetActive(true);
		isTuto11_1 = true;
		nowSceneId = 1;
		isGameTutorial = true;
	}

	/// <summary>
	/// Moves chain 11 to step 2, reports 11-1 and pulses tContinue7's parent.
	/// </summary>
	public void ShowLevel11_2Tuto()
	{
		DorteRia.Networks.c_facebook.AppEvent_Launch("34. Tutorial : Level 11-1 Finished",0,0);

		_skipButton.SetActive(true);
		isTuto11_1 = false;
		isTuto11_2 = true;
		tuto11_1.SetActive(false);
		tuto11_2.SetActive(true);
		nowSceneId = 2;
		isGameTutorial = true;
		
		HOTween.To (tContinue7.transform.parent, 1.0f, new TweenParms ().Prop ("localScale", tContinue7.transform.parent.localScale*1.03f).Ease(EaseType.Linear).Loops(int.MaxValue, LoopType.Yoyo));
	}

	/// <summary>
	/// Closes chain 11 after reporting 11-2.
	/// </summary>
	public void CloseLevel11Tuto()
	{
		DorteRia.Networks.c_facebook.AppEvent_Launch("34. Tutorial : Level 11-2 Finished",0,0);
		_skipButton.SetActive(false);
		isTuto11_2 = false;
		tuto11_2.SetActive(false);
		nowSceneId = 0;
		isGameTutorial = false;
	}





	/// <summary>
	/// Opens the two-step chain 15.
	/// </summary>
	public void ShowLevel15_1Tuto() 
	{
		_skipButton.SetActive(true);
		tuto15_1.SetActive(true);
		isGameTutorial = true;
		isTuto15_1 = true;
		nowSceneId = 1;
	}

	/// <summary>
	/// Moves chain 15 to step 2 and reports 15-1.
	/// </summary>
	public void ShowLevel15_2Tuto()
	{
		DorteRia.Networks.c_facebook.AppEvent_Launch("35. Tutorial : Level 15-1 Finished",0,0);

		_skipButton.SetActive(true);

		isTuto15_1 = false;
		isTuto15_2 = true;
		tuto15_1.SetActive(false);
		tuto15_2.SetActive(true);
		nowSceneId = 2;
		isGameTutorial = true;
	}
	
	/// <summary>
	/// Closes chain 15 after reporting 15-2.
	/// </summary>
	public void CloseLevel15Tuto()
	{
		DorteRia.Networks.c_facebook.AppEvent_Launch("35. Tutorial : Level 15-2 Finished",0,0);
		_skipButton.SetActive(false);
		isTuto15_2 = false;
		tuto15_2.SetActive(false);
		nowSceneId = 0;
		isGameTutorial = false;
	}




	/// <summary>
	/// Opens the one-step chain 35. No event is reported until CloseLevel35Tuto.
	/// </summary>
	public void ShowLevel35_1Tuto() 
	{
		_skipButton.SetActive(true);
		tuto35_1.SetActive(true);
		isGameTutorial = true;
		isTuto35_1 = true;
		nowSceneId = 1;
	}
	
	/// <summary>
	/// Reports 35-1 and closes the chain. This is the only event this chain sends.
	/// </summary>
	public void CloseLevel35Tuto()
	{
		DorteRia.Networks.c_facebook.AppEvent_Launch("36. Tutorial : Level 35-1 Finished",0,0);
		_skipButton.SetActive(false);
		isTuto35_1 = false;
		tuto35_1.SetActive(false);
		nowSceneId = 0;
		isGameTutorial = false;
	}





	/// <summary>
	/// Opens the three-step chain 14.
	/// </summary>
	public void ShowLevel14_1Tuto()
	{
		_skipButton.SetActive(true);
		tuto14_1.SetActive(true);
		isTuto14_1 = true;
		isGameTutorial = true;
		nowSceneId = 1;
	}
	
	/// <summary>
	/// Moves chain 14 to step 2, reports 14-1 and pulses tContinue8's parent. This is the only
	/// chain that starts a pulse on two steps.
	/// </summary>
	public void ShowLevel14_2Tuto()
	{
		DorteRia.Networks.c_facebook.AppEvent_Launch("37. Tutorial : Level 14-1 Finished",0,0);

		_skipButton.SetActive(true);

		isTuto14_1 = false;
		isTuto14_2 = true;
		tuto14_1.SetActive(false);
		tuto14_2.SetActive(true);
		nowSceneId = 2;
		isGameTutorial = true;
		
		HOTween.To (tContinue8.transform.parent, 1.0f, new TweenParms ().Prop ("localScale", tContinue8.transform.parent.localScale*1.03f).Ease(EaseType.Linear).Loops(int.MaxValue, LoopType.Yoyo));
	}

	/// <summary>
	/// Moves chain 14 to step 3, reports 14-2 and pulses tContinue9's parent, a second label
	/// separate from the one step 2 animated.
	/// </summary>
	public void ShowLevel14_3Tuto()
	{
		DorteRia.Networks.c_facebook.AppEvent_Launch("37. Tutorial : Level 14-2 Finished",0,0);

		_skipButton.SetActive(true);

		isTuto14_2 = false;
		isTuto14_3 = true;
		tuto14_2.SetActive(false);
		tuto14_3.SetActive(true);
		nowSceneId = 3;
		isGameTutorial = true;
		
		HOTween.To (tContinue9.transform.parent, 1.0f, new TweenParms ().Prop ("localScale", tContinue9.transform.parent.localScale*1.03f).Ease(EaseType.Linear).Loops(int.MaxValue, LoopType.Yoyo));
	}
	
	/// <summary>
	/// Closes chain 14 after reporting 14-3.
	/// </summary>
	public void CloseLevel14Tuto()
	{
		DorteRia.Networks.c_facebook.AppEvent_Launch("37. Tutorial : Level 14-3 Finished",0,0);
		_skipButton.SetActive(false);
		isTuto14_3 = false;
		tuto14_3.SetActive(false);
		nowSceneId = 0;
		isGameTutorial = false;
	}





	/// <summary>
	/// Opens the boss chain. It moves the skip object lower, to y = -190, and starts the
	/// tContinue10 pulse on the first step.
	/// </summary>
	public void ShowLevelBoss_1Tuto()
	{
		_skipButton.SetActive(true);
		// This y of -190 persists until a later ShowLevel1_1Tuto or ShowLevel10_1Tuto call resets
		// it to -50.
		_skipObj.transform.localPosition = new Vector3(-80f,-190f,-0.01f);
		tutoBoss_1.SetActive(true);
		isTutoBoss_1 = true;
		nowSceneId = 1;
		isGameTutorial = true;

		HOTween.To (tContinue10.transform.parent, 1.0f, new TweenParms ().Prop ("localScale", tContinue10.transform.parent.localScale*1.03f).Ease(EaseType.Linear).Loops(int.MaxValue, LoopType.Yoyo));
	}

	
	/// <summary>
	/// Moves the boss chain to step 2. The event string it sends reads "Level 9-1", as written.
	/// </summary>
	public void ShowLevelBoss_2Tuto()
	{
		DorteRia.Networks.c_facebook.AppEvent_Launch("38. Tutorial : Level 9-1 Finished",0,0);

		_skipButton.SetActive(true);

		isTutoBoss_1 = false;
		isTutoBoss_2 = true;
		tutoBoss_1.SetActive(false);
		tutoBoss_2.SetActive(true);
		nowSceneId = 2;
		isGameTutorial = true;
	}

	/// <summary>
	/// Moves the boss chain to its last step, reports the "Level 9-2" string and pulses
	/// tContinue11's parent.
	/// </summary>
	public void ShowLevelBoss_3Tuto()
	{
		DorteRia.Networks.c_facebook.AppEvent_Launch("38. Tutorial : Level 9-2 Finished",0,0);

		_skipButton.SetActive(true);

		isTutoBoss_2 = false;
		isTutoBoss_3 = true;
		tutoBoss_2.SetActive(false);
		tutoBoss_3.SetActive(true);
		nowSceneId = 3;
		isGameTutorial = true;
		
		HOTween.To (tContinue11.transform.parent, 1.0f, new TweenParms ().Prop ("localScale", tContinue11.transform.parent.localScale*1.03f).Ease(EaseType.Linear).Loops(int.MaxValue, LoopType.Yoyo));
	}
	
	/// <summary>
	/// Closes the boss chain after reporting the "Level 9-3" string.
	/// </summary>
	public void CloseLevelBossTuto()
	{
		DorteRia.Networks.c_facebook.AppEvent_Launch("38. Tutorial : Level 9-3 Finished",0,0);
		_skipButton.SetActive(false);
		isTutoBoss_3 = false;
		tutoBoss_3.SetActive(false);
		nowSceneId = 0;
		isGameTutorial = false;
	}



	/// <summary>
	/// Ends whatever chain is running. It first reports every step of that chain not yet reported,
	/// passing 1 as the second argument, then unconditionally hides and clears every panel and flag
	/// in every chain. For example, if only isTuto2_2 is true, it reports 2-2 and 2-3 and leaves
	/// 2-1 alone, because ShowLevel2_2Tuto already reported that step. With no flag set, it reports
	/// nothing and only does the reset.
	/// </summary>
	public void skipTutorial()
	{
		// This is an else-if chain, so only the first true flag in this fixed order is reported
		// on. Since the Show methods keep one flag true at a time, that is the step now showing.
		// The remaining step strings of its chain are sent in ascending order.
		if(isTuto1_1)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("10. Tutorial : Level 1-1 Finished",1,0);
			DorteRia.Networks.c_facebook.AppEvent_Launch("10. Tutorial : Level 1-2 Finished",1,0);
			DorteRia.Networks.c_facebook.AppEvent_Launch("10. Tutorial : Level 1-3 Finished",1,0);
		}
		else if(isTuto1_2)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("10. Tutorial : Level 1-2 Finished",1,0);
			DorteRia.Networks.c_facebook.AppEvent_Launch("10. Tutorial : Level 1-3 Finished",1,0);
		}
		else if(isTuto1_3)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("10. Tutorial : Level 1-3 Finished",1,0);
		}
		else if(isTuto2_1)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("21. Tutorial : Level 2-1 Finished",1,0);
			DorteRia.Networks.c_facebook.AppEvent_Launch("21. Tutorial : Level 2-2 Finished",1,0);
			DorteRia.Networks.c_facebook.AppEvent_Launch("21. Tutorial : Level 2-3 Finished",1,0);
		}
		else if(isTuto2_2)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("21. Tutorial : Level 2-2 Finished",1,0);
			DorteRia.Networks.c_facebook.AppEvent_Launch("21. Tutorial : Level 2-3 Finished",1,0);
		}
		else if(isTuto2_3)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("21. Tutorial : Level 2-3 Finished",1,0);
		}
		else if(isTuto3_1)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("22. Tutorial : Level 3-1 Finished",1,0);
			DorteRia.Networks.c_facebook.AppEvent_Launch("22. Tutorial : Level 3-2 Finished",1,0);
		}
		else if(isTuto3_2)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("22. Tutorial : Level 3-2 Finished",1,0);
		}
		else if(isTuto4_1)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("24. Tutorial : Level 4-1 Finished",1,0);
			DorteRia.Networks.c_facebook.AppEvent_Launch("24. Tutorial : Level 4-2 Finished",1,0);
			DorteRia.Networks.c_facebook.AppEvent_Launch("24. Tutorial : Level 4-3 Finished",1,0);
		}
		else if(isTuto4_2)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("24. Tutorial : Level 4-2 Finished",1,0);
			DorteRia.Networks.c_facebook.AppEvent_Launch("24. Tutorial : Level 4-3 Finished",1,0);
		}
		else if(isTuto4_3)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("24. Tutorial : Level 4-3 Finished",1,0);
		}
		else if(isTuto5_1)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("26. Tutorial : Level 5-1 Finished",1,0);
			DorteRia.Networks.c_facebook.AppEvent_Launch("26. Tutorial : Level 5-2 Finished",1,0);
		}
		else if(isTuto5_2)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("26. Tutorial : Level 5-2 Finished",1,0);
		}
		else if(isTuto6_1)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("27. Tutorial : Level 6-1 Finished",1,0);
			DorteRia.Networks.c_facebook.AppEvent_Launch("27. Tutorial : Level 6-2 Finished",1,0);
		}
		else if(isTuto6_2)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("27. Tutorial : Level 6-2 Finished",1,0);
		}
		else if(isTuto7_1)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("28. Tutorial : Level 7-1 Finished",1,0);
			DorteRia.Networks.c_facebook.AppEvent_Launch("28. Tutorial : Level 7-2 Finished",1,0);
		}
		else if(isTuto7_2)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("28. Tutorial : Level 7-2 Finished",1,0);
		}
		else if(isTuto9_1)
		{

		}
		else if(isTuto10_1)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("31. Tutorial : Level 10-1 Finished",1,0);
			DorteRia.Networks.c_facebook.AppEvent_Launch("31. Tutorial : Level 10-2 Finished",1,0);
			DorteRia.Networks.c_facebook.AppEvent_Launch("31. Tutorial : Level 10-3 Finished",1,0);
		}
		else if(isTuto10_2)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("31. Tutorial : Level 10-2 Finished",1,0);
			DorteRia.Networks.c_facebook.AppEvent_Launch("31. Tutorial : Level 10-3 Finished",1,0);
		}
		else if(isTuto10_3)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("31. Tutorial : Level 10-3 Finished",1,0);
		}
		else if(isTuto11_1)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("34. Tutorial : Level 11-1 Finished",1,0);
			DorteRia.Networks.c_facebook.AppEvent_Launch("34. Tutorial : Level 11-2 Finished",1,0);
		}
		else if(isTuto11_2)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("34. Tutorial : Level 11-2 Finished",1,0);
		}
		else if(isTuto15_1)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("35. Tutorial : Level 15-1 Finished",1,0);
			DorteRia.Networks.c_facebook.AppEvent_Launch("35. Tutorial : Level 15-2 Finished",1,0);
		}
		else if(isTuto15_2)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("35. Tutorial : Level 15-2 Finished",1,0);
		}
		else if(isTuto35_1)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("36. Tutorial : Level 35-1 Finished",1,0);
		}
		else if(isTuto14_1)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("37. Tutorial : Level 14-1 Finished",1,0);
			DorteRia.Networks.c_facebook.AppEvent_Launch("37. Tutorial : Level 14-2 Finished",1,0);
			DorteRia.Networks.c_facebook.AppEvent_Launch("37. Tutorial : Level 14-3 Finished",1,0);
		}
		else if(isTuto14_2)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("37. Tutorial : Level 14-2 Finished",1,0);
			DorteRia.Networks.c_facebook.AppEvent_Launch("37. Tutorial : Level 14-3 Finished",1,0);
		}
		else if(isTuto14_3)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("37. Tutorial : Level 14-3 Finished",1,0);
		}
		else if(isTutoBoss_1)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("38. Tutorial : Level 9-1 Finished",1,0);
			DorteRia.Networks.c_facebook.AppEvent_Launch("38. Tutorial : Level 9-2 Finished",1,0);
			DorteRia.Networks.c_facebook.AppEvent_Launch("38. Tutorial : Level 9-3 Finished",1,0);
		}
		else if(isTutoBoss_2)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("38. Tutorial : Level 9-2 Finished",1,0);
			DorteRia.Networks.c_facebook.AppEvent_Launch("38. Tutorial : Level 9-3 Finished",1,0);
		}
		else if(isTutoBoss_3)
		{
			DorteRia.Networks.c_facebook.AppEvent_Launch("38. Tutorial : Level 9-3 Finished",1,0);
		}

		// From here on the reset is the same whichever branch ran above. It does not touch
		// nowSceneId, _skipObj or any running scale tween, so those keep their last values after a
		// skip.
		isGameTutorial = false;
		_skipButton.SetActive(false);
		// Each panel is deactivated and its flag cleared chain by chain, so calling this again
		// with nothing showing is harmless. It also hides panels that were never shown.
		tuto1_1.SetActive(false);
		tuto1_2.SetActive(false);
		tuto1_3.SetActive(false);

		isTuto1_1 = false;
		isTuto1_2 = false;
		isTuto1_3 = false;

		tuto2_1.SetActive(false);
		tuto2_2.SetActive(false);
		tuto2_3.SetActive(false);
		
		isTuto2_1 = false;
		isTuto2_2 = false;
		isTuto2_3 = false;
		
		tuto3_1.SetActive(false);
		tuto3_2.SetActive(false);
		
		isTuto3_1 = false;
		isTuto3_2 = false;
		
		tuto4_1.SetActive(false);
		tuto4_2.SetActive(false);
		
		isTuto4_1 = false;
		isTuto4_2 = false;
		isTuto4_3 = false;
		// In chains 4, 14 and the boss chain, the third panel is hidden after its flags are
		// cleared, not before. Because no code runs in between, the order has no effect.
		tuto4_3.SetActive(false);
		
		tuto5_1.SetActive(false);
		tuto5_2.SetActive(false);
		
		isTuto5_1 = false;
		isTuto5_2 = false;
		
		tuto6_1.SetActive(false);
		tuto6_2.SetActive(false);
		
		isTuto6_1 = false;
		isTuto6_2 = false;
		
		tuto7_1.SetActive(false);
		tuto7_2.SetActive(false);
		
		isTuto7_1 = false;
		isTuto7_2 = false;
		
		tuto9_1.SetActive(false);
		isTuto9_1 = false;
		
		tuto10_1.SetActive(false);
		tuto10_2.SetActive(false);
		tuto10_3.SetActive(false);
		
		isTuto10_1 = false;
		isTuto10_2 = false;
		isTuto10_3 = false;
		
		tuto11_1.SetActive(false);
		tuto11_2.SetActive(false);
		
		isTuto11_1 = false;
		isTuto11_2 = false;

		tuto15_1.SetActive(false);
		tuto15_2.SetActive(false);
		isTuto15_1 = false;
		isTuto15_2 = false;
		// Chain 35's single panel and flag are cleared here, next to chain 15's.
		tuto35_1.SetActive(false);
		isTuto35_1 = false;

		tuto14_1.SetActive(false);
		tuto14_2.SetActive(false);
		
		isTuto14_1 = false;
		isTuto14_2 = false;
		isTuto14_3 = false;
		tuto14_3.SetActive(false);

		// The boss panels are the last to be cleared. After this line every isTuto flag and
		// isGameTutorial are false and no panel is active.
		tutoBoss_1.SetActive(false);
		tutoBoss_2.SetActive(false);
		
		isTutoBoss_1 = false;
		isTutoBoss_2 = false;
		isTutoBoss_3 = false;
		tutoBoss_3.SetActive(false);
	}
}
