/*
 * Defines the rows laid out on a bomb binder table-of-contents page: an abstract entry, a
 * non-selectable section header and a mission row. The page calls Setup on each new row. It then
 * reads GetHeight to move down for the next row and IsSelectable to choose which rows join
 * navigation. The mission row shows localized section and subsection numbers and the mission name,
 * covers locked missions with redacted strips, and stamps beaten missions with a randomly rotated
 * check. It also sizes its highlight and underline by how many text lines are filled. Selecting an
 * unlocked row opens the mission or tutorial detail in the binder.
 */
using Assets.Scripts;
using Assets.Scripts.Input;
using Assets.Scripts.Missions;
using I2.Loc;
using TMPro;
using UnityEngine;

public abstract class MissionTableOfContentsEntry : MonoBehaviour
{
  public Selectable Selectable { get; protected set; }

  public abstract float GetHeight();
  public abstract bool IsSelectable();
}

public class MissionTableOfContentsHeaderEntry : MissionTableOfContentsEntry
{
  public TextMeshPro HeaderText;
  public float BaseHeight;
  public float RTLHeaderTextX;
  /// <summary>
  /// Kept so RefreshParameters can fill the header placeholders after the term is set.
  /// </summary>
  protected int sectionNum;
  protected string sectionNameTerm;

  protected const float HEADER_PADDING = 1.4f;

  /// <summary>
  /// For right-to-left languages, the header text moves to RTLHeaderTextX and is right-aligned. The
  /// section values are stored before SetTerm, so they are already in place when RefreshParameters
  /// reads them.
  /// </summary>
  public void Setup(string term, int sectionNum, string sectionNameTerm)
  {
    if (Localization.IsCurrentLanguageRTL())
    {
      var headerPos = HeaderText.transform.localPosition;
      headerPos.x = RTLHeaderTextX;
      HeaderText.transform.localPosition = headerPos;
      HeaderText.alignment = TextAlignmentOptions.MidlineRight;
    }
    this.sectionNum = sectionNum;
    this.sectionNameTerm = sectionNameTerm;

    Localization.SetTerm(term, this.HeaderText.gameObject);
  }

  public void OnModifyLocalize()
  {
    RefreshParameters();
  }

  protected void RefreshParameters()
  {
    // Replaces placeholders in the current main translation: {[SECTION_NUM]} gets the number, and
    // {[SECTION_NAME]} gets the localized name, or the raw term text when the lookup returns null
    // or empty.
    Localization.MainTranslation = Localization.MainTranslation.Replace("{[SECTION_NUM]}", sectionNum.ToString());
    string sectionName = Localization.GetLocalizedString(this.sectionNameTerm, false);
    if (!string.IsNullOrEmpty(sectionName))
    { 
      Localization.MainTranslation = Localization.MainTranslation.Replace("{[SECTION_NAME]}", sectionName);
    }
    else
    {
      Localization.MainTranslation = Localization.MainTranslation.Replace("{[SECTION_NAME]}", this.sectionNameTerm);
    }
  }

  public override float GetHeight()
  {
    // Header height is the fixed BaseHeight, whatever the text length.
    return BaseHeight;
  }

  public override bool IsSelectable()
  {
    return false;
  }
}

public class MissionTableOfContentsMissionEntry : MissionTableOfContentsEntry
{
  /// <summary>
  /// Static, so every mission row shares one counter and consecutive locked rows step through the
  /// redaction variants instead of all showing the same one.
  /// </summary>
  protected static int currentRedactedMaterial = 0;
  public GameObject CheckStamp;
  public RedactedStrip[] RedactedStrips;
  public TextMeshPro SubsectionText;
  public TextMeshPro EntryText;
  public TextMeshPro EntryTextLine2;
  public TextMeshPro EntryTextLine3;
  /// <summary>
  /// Used by OnSelect for the lookup and by the page when refreshing completion stamps.
  /// </summary>
  public string MissionID;
  public float BaseHeight;
  public Transform HighlightScale;
  public Transform EntryTextObjects;
  /// <summary>
  /// Indexed by filled line count minus one, clamped to the array bounds in Setup.
  /// </summary>
  public float[] HighlightYScales;
  public float MinCheckRotation;
  public float MaxCheckRotation;
  public Transform Underline;
  public RTLTransformConfig RTLTransformConfigValues;
  [HideInInspector]
  public BombBinder BombBinder;

  [SerializeField]
  private Color mobileTextColor;

  protected int section;
  protected int subSection;
  protected string term;
  protected const float ENTRY_PADDING = 1.6f;
  /// <summary>
  /// Vertical offset placing the underline just below the last filled text line.
  /// </summary>
  protected const float UNDERLINE_OFFSET = -0.0156f;

  public bool IsUnlocked { get; protected set; }

  // Use this for initialization
  public virtual void Awake()
  {
    this.Selectable = GetComponent<Selectable>();
    // Interacting with the row's Selectable runs OnSelect.
    this.Selectable.OnInteract += OnSelect;
  }

  void Start()
  {
    // Under touch control the three text lines take mobileTextColor and the underline is kept.
    // Under any other control type the underline object is destroyed, and once destroyed Unity
    // treats it as null, so Setup's Underline check skips it.
    if (KTInputManager.Instance.CurrentControlType == ControlType.Touch)
    {
        EntryText.color = mobileTextColor;
        EntryTextLine2.color = mobileTextColor;
        EntryTextLine3.color = mobileTextColor;
    }
    else if (Underline != null && Underline.gameObject != null)
    {
        Destroy(Underline.gameObject);
    }
  }

  public void UpdateState(bool isStamped)
  {
    // Reruns the full Setup with the stored values and changes only the stamp. The RTL placement
    // and redaction are applied again.
    Setup(this.section, this.subSection, this.term, this.MissionID, this.IsUnlocked, isStamped);
  }

  public void Setup(int section, int subSection, string term, string missionID,
                    bool isUnlocked, bool isStamped)
  {

    // The demo setting overrides the caller and hides the check stamp.
    if (DemoManager.Instance.Settings.HideProgressionStamps)
    {
      isStamped = false;
    }

    if (Localization.IsCurrentLanguageRTL())
    {
      var highlightPos = HighlightScale.localPosition;
      highlightPos.x = RTLTransformConfigValues.HighlightScaleX;
      HighlightScale.localPosition = highlightPos;
      var checkStampPos = CheckStamp.transform.localPosition;
      checkStampPos.x = RTLTransformConfigValues.CheckStampX;
      CheckStamp.transform.localPosition = checkStampPos;
      var subsectionTextPos = SubsectionText.transform.localPosition;
      subsectionTextPos.x = RTLTransformConfigValues.SubsectionTextX;
      SubsectionText.transform.localPosition = subsectionTextPos;
      var entryTextObjectsPos = EntryTextObjects.localPosition;
      entryTextObjectsPos.x = RTLTransformConfigValues.EntryTextObjectsX;
      EntryTextObjects.localPosition = entryTextObjectsPos;

      SubsectionText.alignment = TextAlignmentOptions.TopRight;
      EntryText.alignment = TextAlignmentOptions.BaselineRight;
      EntryTextLine2.alignment = TextAlignmentOptions.BaselineRight;
      EntryTextLine3.alignment = TextAlignmentOptions.BaselineRight;

      for (int i = 0; i < RedactedStrips.Length; i++)
      {
        Vector3 redactedScale = RedactedStrips[i].transform.localScale;
        // Only a positive x scale is flipped, so calling Setup again keeps each strip mirrored
        // once instead of flipping it back.
        if (redactedScale.x > 0)
        {
          redactedScale.x *= -1;
        }
        RedactedStrips[i].transform.localScale = redactedScale;
      }
    }

    // The subsection label is built from the section and subsection numbers as parameters of a
    // shared term.
    Localization.SetParameter("SECTION_NUM", section.ToString(), this.SubsectionText.gameObject);
    Localization.SetParameter("SUBSECTION_NUM", subSection.ToString(), this.SubsectionText.gameObject);
    Localization.SetTerm("BombBinder/SubsectionNumber", this.SubsectionText.gameObject);

    this.term = term;
    Localization.SetParameter("MISSION_ID", missionID, this.EntryText.gameObject);
    Localization.SetTerm(term, this.EntryText.gameObject);
    MissionID = missionID;
    IsUnlocked = isUnlocked;
    this.section = section;
    this.subSection = subSection;

    this.EntryText.ForceMeshUpdate();

    // Every strip is hidden first, so a re-setup starts from no redaction.
    for (int i = 0; i < RedactedStrips.Length; i++)
    {
      RedactedStrips[i].gameObject.SetActive(false);
    }

    if (!isUnlocked)
    {
      // Shows one strip per filled text line, clamped between one and the strip count. For
      // example, 2 filled lines with 3 strips show strips 0 and 1, each with the next shared
      // variant. At least one strip is required.
      int numLinesToShow = Mathf.Clamp(GetNumLines(), 1, RedactedStrips.Length);
      for (int i = 0; i < numLinesToShow; i++)
      {
        RedactedStrips[i].gameObject.SetActive(true);
        ShowRedacted(RedactedStrips[i], GetNextRedacted());
      }
      EntryText.gameObject.SetActive(false);
      EntryTextLine2.gameObject.SetActive(false);
      EntryTextLine3.gameObject.SetActive(false);
    }

    CheckStamp.gameObject.SetActive(isStamped);

    if (isStamped)
    {
      // The random angle is applied on top of the current rotation, so each stamped Setup call
      // turns the stamp further.
      CheckStamp.transform.localRotation *= Quaternion.Euler(0.0f, 0.0f, UnityEngine.Random.Range(MinCheckRotation, MaxCheckRotation));
    }

    // For example, 3 filled lines with a two-element HighlightYScales array use index 1.
    int index = Mathf.Clamp(GetNumLines() - 1, 0, HighlightYScales.Length - 1);
    var scale = HighlightScale.transform.localScale;
    scale.y = HighlightYScales[index];
    HighlightScale.transform.localScale = scale;

    // Only activate the underline on desktop platforms
    if (Underline != null)
    {
      Underline.gameObject.SetActive(IsUnlocked);

      if (IsUnlocked)
      {
        var localPos = Underline.localPosition;
        // The underline goes just below the last filled line. Any count outside 1 to 3 hides it,
        // although localPos is still written back.
        switch (GetNumLines())
        {
        case 1:
          localPos.y = EntryText.transform.localPosition.y + UNDERLINE_OFFSET;
          break;
        case 2:
          localPos.y = EntryTextLine2.transform.localPosition.y + UNDERLINE_OFFSET;
          break;
        case 3:
          localPos.y = EntryTextLine3.transform.localPosition.y + UNDERLINE_OFFSET;
          break;
        default:
          Underline.gameObject.SetActive(false);
          break;
        }

        Underline.localPosition = localPos;
      }
    }
  }

  public override float GetHeight()
  {
    // Some entries are two lines tall. Add a bit to the height so
    // the next entry is located correctly.
    float height = BaseHeight;
    // Each extra filled line adds 0.013, so a three-line entry is BaseHeight plus 0.026.
    height += (GetNumLines() - 1) * 0.013f;
    return height;
  }

  protected int GetNumLines()
  {
    int numLines = 1;

    if (!string.IsNullOrEmpty(EntryTextLine2.text)) numLines++;
    if (!string.IsNullOrEmpty(EntryTextLine3.text)) numLines++;

    return numLines;
  }

  public override bool IsSelectable()
  {
    return IsUnlocked;
  }

  protected bool OnSelect()
  {
    // The mission is looked up at selection time. Locked rows and unknown IDs do nothing, and
    // tutorials go to the tutorial detail instead of the mission detail.
    Mission mission = MissionManager.Instance.GetMission(MissionID);
    if (IsUnlocked && mission != null)
    {
      if (mission.IsTutorial)
      {
        BombBinder.ShowTutorialDetail(MissionID, this.Selectable);
      }
      else
      {
        BombBinder.ShowMissionDetail(MissionID, this.Selectable);
      }
    }
    return false;
  }

  protected int GetNextRedacted()
  {
    // The counter increments before it is returned and wraps to 0 at the variant count of the
    // first strip. With 3 variants the sequence is 1, 2, 0, 1, so every strip needs at least that
    // many variants.
    if (++currentRedactedMaterial >= RedactedStrips[0].Strips.Length)
    {
      currentRedactedMaterial = 0;
    }

    return currentRedactedMaterial;
  }

  protected void ShowRedacted(RedactedStrip strip, int index)
  {
    for (int j = 0; j < strip.Strips.Length; j++)
    {
      // Exactly the chosen variant is active, and all others in the strip are turned off.
      strip.Strips[j].SetActive(j == index);
    }
  }

  [System.Serializable]
  public struct RTLTransformConfig
  {
    public float HighlightScaleX;
    public float CheckStampX;
    public float SubsectionTextX;
    public float EntryTextObjectsX;
  }
}
