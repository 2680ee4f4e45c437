/*
 * Drives one row of the notice list: its setters push the image, description text, line count and
 * optional external link into child display objects as soon as they are assigned. A null image
 * makes the row subscribe to NoticeManager's ImageDownloadFinished and fill itself in once the
 * download for its own Index finishes. A tap on the row reaches WS_NoticePopUp or
 * InGameNoticePopUp, depending on game state. That popup then calls ShowHideDescription to open or
 * close the description panel.
 */
using UnityEngine;

public class WS_NoticeItem : MonoBehaviour {
    public GameObject ImageContainer;
    public GameObject DescriptionContainer;
    public GameObject DescriptionText;
    public GameObject DescriptionText_kr;
    public GameObject DescriptionScrollableArea;
    public GameObject DescriptionContents;
    public GameObject OutLinkButton;

    /// <summary>
    /// Row position in NoticeManager.NoticeItemList. It matches download events to this row and is
    /// reported back to the popup on selection.
    /// </summary>
    private int Index_ = -1;
    private Texture2D Image_ = null;
    private string Description_ = string.Empty;
    private int LineCount_ = 0;
    private string OutLink_ = string.Empty;

    public WS_NoticePopUp _WS_NoticePopUp;
    public InGameNoticePopUp _InGameNoticePopUp;
  
    bool IsEventAttatched = false;
    bool IsOutLinkExisted = false;

    Vector3 StartPosition;
    Vector3 EndPosition;

    public int Index
    {
        get
        {
            return Index_;
        }

        set
        {
            Index_ = value;
        }
    }

    public Texture2D Image
    {
        get
        {
            return Image_;
        }

        set
        {
            Image_ = value;

            // Setting the image rebuilds the sprite, or starts waiting for a download when the
            // value is null.
            SetImage();
        }
    }

    public string Description
    {
        get
        {
            return Description_;
        }

        set
        {
            Description_ = value;

            SetDescription();
        }
    }

    public int LineCount
    {
        get
        {
            return LineCount_;
        }

        set
        {
            LineCount_ = value;

            // SetOutLink adds to the ContentLength that this setter writes, so LineCount has to be
            // assigned before OutLink. WS_NoticePopUp.SetNoticeItems does it in that order.
            SetContentsLength();
        }
    }

    public string OutLink
    {
        get
        {
            return OutLink_;
        }

        set
        {
            OutLink_ = value;

            SetOutLink();
        }
    }

    void SetImage()
    {
        if (Image != null)
        {
            Rect rect = new Rect(0f, 0f, Image.width, Image.height);
            // Pivot (0.5, 0.5) centres the sprite on its renderer, and 1 pixel per unit makes it
            // one world unit per texture pixel.
            ImageContainer.GetComponent<SpriteRenderer>().sprite = Sprite.Create(Image, rect, new Vector2(0.5f, 0.5f), 1f);
        }

        else
        {
            // IsEventAttatched records the subscription so that OnDestroy can remove it if the
            // download never arrives.
            NoticeManager.instance.ImageDownloadFinished += OnImageDownloadFinished;
            IsEventAttatched = true;
        }
    }

    void OnImageDownloadFinished(int i)
    {
        // Every row receives every download event. The index check picks this row's own image, and
        // the null check ignores repeats once an image is set.
        if (Index == i && Image == null)
        {
            // Assigning through the property runs SetImage again, this time with a texture, which
            // builds the sprite.
            Image = NoticeManager.instance.NoticeItemList[i].Image;
            NoticeManager.instance.ImageDownloadFinished -= OnImageDownloadFinished;
            IsEventAttatched = false;
        }
    }

    void SetDescription()
    {
        if (DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
            DescriptionText.SetActive(false);
            DescriptionText_kr.SetActive(true);
            DescriptionText_kr.GetComponent<EasyFontTextMesh>().Text = Description;
        }

        else
        {
            DescriptionText.SetActive(true);
            DescriptionText_kr.SetActive(false);
            // Text arriving with a literal backslash-n is turned into real line breaks for the
            // tk2d mesh. The "Kr" branch passes the text unchanged.
            DescriptionText.GetComponent<tk2dTextMesh>().text = Description.Replace("\\n", "\n");
        }
    }

    void SetContentsLength()
    {
        // Each description line takes 33 units of scroll length, so 5 lines give 165.
        DescriptionScrollableArea.GetComponent<tk2dUIScrollableArea>().ContentLength = LineCount * 33;
    }

    void SetOutLink()
    {
        if (OutLink != null && OutLink != string.Empty)
        {
            IsOutLinkExisted = true;
            // A link adds 100 units for the button. Five lines become 265, and the button then
            // sits at y = -88 - 265 + 65 = -288, below the text.
            DescriptionScrollableArea.GetComponent<tk2dUIScrollableArea>().ContentLength += 100;
            OutLinkButton.SetActive(true);
            OutLinkButton.transform.localPosition = new Vector3(0f, -88 - DescriptionScrollableArea.GetComponent<tk2dUIScrollableArea>().ContentLength + 65, -1f);
        }

        else
        {
            OutLinkButton.SetActive(false);
        }
    }
    
    public void SelectNoticeItem()
    {
        // States other than INGAME and GAMELOBBY do nothing.
        if (DorteRia.Global.GlobalVariable.c_gv.iGameState == (int)ENUM_GAME_STATE.INGAME)
        {
            _InGameNoticePopUp.NoticeItemSelected(Index);
        }

        else if (DorteRia.Global.GlobalVariable.c_gv.iGameState == (int)ENUM_GAME_STATE.GAMELOBBY)
        {
            _WS_NoticePopUp.NoticeItemSelected(Index);
        }        
    }

    public void ShowHideDescription(bool IsSelected)
    {
        // The description and its scrollbar thumb go back to y 0, so every reopened description
        // starts at the top.
        DescriptionContents.transform.localPosition = new Vector3(DescriptionContents.transform.localPosition.x, 0f, DescriptionContents.transform.localPosition.z);

        Transform ThumbObject = DescriptionScrollableArea.GetComponent<tk2dUIScrollableArea>().scrollBar.thumbTransform;
        ThumbObject.localPosition = new Vector3(ThumbObject.localPosition.x, 0f, ThumbObject.localPosition.z);

        DescriptionContainer.SetActive(IsSelected);
    }

    void OnDestroy()
    {
        if (IsEventAttatched)
        {
            NoticeManager.instance.ImageDownloadFinished -= OnImageDownloadFinished;
        }
    }

    void OnDown()
    {
        StartPosition = Input.mousePosition;
    }

    void OnRelease()
    {
        EndPosition = Input.mousePosition;

        float difference_y = Mathf.Abs(StartPosition.y - EndPosition.y);

        // A press counts as a tap only when the pointer moved less than 10 units vertically
        // between down and release. Dragging the list to scroll therefore does not select a row.
        if (difference_y < 10f)
        {
            SelectNoticeItem();
        }
    }

    void OutLinkButtonClicked()
    {
        // IsOutLinkExisted is only set when a non-empty link was assigned, so rows without a link
        // ignore the button.
        if (IsOutLinkExisted)
        {
            Application.OpenURL(OutLink);
        }
    }
}
