/*
 * Shows the bomb manual in an embedded UniWebView loaded from localized HTML in streaming assets,
 * with an optional table of contents of numbered buttons that scroll the page to a section. Start
 * loads the page, builds the buttons and deactivates the object. EnterInGameManualMode reactivates
 * it and shows either the contents or the manual, and ExitInGameManualMode hides everything and
 * hands control back to the setup state. Each frame the canvas scaler resolution and the webview's
 * reference rect are switched to match landscape or portrait.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WebManual : MonoBehaviour
{
    //This must be a RectTransform set to a specific desired position on the landscape canvas as a child of the parent Canvas object's RectTransform component.
    [SerializeField]
    private RectTransform landscapeWebViewRect;

    //This must be a RectTransform set to a specific desired position on the portrait canvas as a child of the parent Canvas object's RectTransform component.
    [SerializeField]
    private RectTransform portraitWebViewRect;

    //This must be a RectTransform set to a specific desired position on the portrait canvas as a child of the parent Canvas object's RectTransform component.
    [SerializeField]
    private RectTransform offWebViewRect;

    /// <summary>
    /// Backdrop behind the webview; it is activated before the webview is shown and hidden whenever
    /// the webview is hidden.
    /// </summary>
    public GameObject WebViewBackground;

    private UniWebView manualWebView;

    /// <summary>
    /// Streaming-assets URL of the index page for the current language code.
    /// </summary>
    private string baseUrl;

    public Button BackButton;

    [SerializeField]
    private WebManualButton templateButton;

    public CanvasScaler TOCScaler;
    public GameObject TableOfContents;
    public bool EnableTOC = false; //For if the Table Of Contents is needed for testing WebManual
    /// <summary>
    /// True only once ShowWebViewRoutine has actually shown the webview; the back button uses it to
    /// choose between returning to the contents and exiting.
    /// </summary>
    protected bool isWebviewActive = false;

    private readonly List<WebManualButton> tableOfContentsButtons = new List<WebManualButton>();

    /// <summary>
    /// Reference resolutions for the contents canvas scaler, with width and height swapped between
    /// the two orientations.
    /// </summary>
    private Vector2 landscapeResolution = new Vector2(1918, 888);

    private Vector2 portraitResolution = new Vector2(888, 1918);

    // Use this for initialization
    private void Start()
    {
        // A UniWebView is required among this object's children; nothing here checks for null.
        manualWebView = GetComponentInChildren<UniWebView>();
        manualWebView.SetZoomEnabled(true);
        manualWebView.SetUseWideViewPort(true);

        string indexPath = string.Format("BombManual/{0}/web/index.html", Localization.GetCurrentLanguageCode());
        baseUrl = UniWebViewHelper.StreamingAssetURLForPath(indexPath);
        manualWebView.Load(baseUrl);
        manualWebView.SetBackButtonEnabled(true);
        // Returning false keeps the webview from closing on its own, and ExitInGameManualMode
        // hides it and leaves manual mode instead.
        manualWebView.OnShouldClose += OnShouldManualWebViewClose;

        CreateTableOfContentsButtons();
        BackButton.onClick.AddListener(OnWebViewBackButtonClicked);
        // Start ends by deactivating the object, so the object has to begin active in the scene
        // for the page to load here before EnterInGameManualMode reactivates it.
        gameObject.SetActive(false);

    }

    private bool OnShouldManualWebViewClose(UniWebView webView)
    {
        ExitInGameManualMode();

        return false;
    }

    private void CreateTableOfContentsButtons()
    {
        // Each anchor link has to match an element id in the manual HTML, because the button
        // handler scrolls with getElementById.
        WebManualButtonInfo[] buttonInfos = new WebManualButtonInfo[]
        {
			// Localisation strings are taken from the en_US version of the BombManual
			new WebManualButtonInfo("TitlePage", "Title Page"),
			new WebManualButtonInfo("DefusingBombs", "Defusing Bombs"),
			new WebManualButtonInfo("Section1", "Section 1: Modules"),
			new WebManualButtonInfo("Wires", "Wires"),
			new WebManualButtonInfo("TheButton", "The Button"),
			new WebManualButtonInfo("Keypads", "Keypads"),
			new WebManualButtonInfo("SimonSays", "Simon Says"),
			new WebManualButtonInfo("WhosOnFirst", "Who’s on First"),
			new WebManualButtonInfo("Memory", "Memory"),
			new WebManualButtonInfo("MorseCode", "Morse Code"),
			new WebManualButtonInfo("ComplicatedWires", "Complicated Wires"),
			new WebManualButtonInfo("WireSequences", "Wire Sequences"),
			new WebManualButtonInfo("Mazes", "Mazes"),
			new WebManualButtonInfo("Passwords", "Passwords"),
			new WebManualButtonInfo("Section2", "Section 2: Needy Modules"),
			new WebManualButtonInfo("VentingGas", "Venting Gas"),
			new WebManualButtonInfo("CapacitorDischarge", "Capacitor Discharge"),
			new WebManualButtonInfo("Knobs", "Knobs"),
			new WebManualButtonInfo("AppendixA", "Appendix A: Indicators"),
			new WebManualButtonInfo("AppendixB", "Appendix B: Batteries"),
			new WebManualButtonInfo("AppendixC", "Appendix C: Ports"),
        };

        for (int i = 0; i < buttonInfos.Length; i++)
        {
            // Clones share the template's parent so they lay out beside it, and each button is
            // numbered from 1 in list order.
            WebManualButton newButton = Instantiate(templateButton);
            newButton.transform.SetParent(templateButton.transform.parent, false);
            newButton.SetAnchorLink(buttonInfos[i].AnchorLink);
            newButton.SetLabelText(buttonInfos[i].LabelText);
            newButton.FixLabelWidth();
            newButton.SetNumber(i + 1);
            newButton.name = buttonInfos[i].AnchorLink;
            newButton.OnButtonPressed += HandleOnTableOfContentsButtonPressed;
            tableOfContentsButtons.Add(newButton);
        }

        // Selects the first entry, which the non-empty list above guarantees exists.
        tableOfContentsButtons[0].Select();
        // The template is hidden only after the loop, so the clones come out active.
        templateButton.gameObject.SetActive(false);
    }

    public void EnterInGameManualMode()
    {
        gameObject.SetActive(true);
        // EnableTOC decides whether entering starts at the contents or goes straight to the
        // manual.
        if (EnableTOC)
        {
            ShowTableOfContents();
        }
        else
        {
            ShowManual();
        }
    }

    public void ExitInGameManualMode()
    {
        manualWebView.Hide();
        WebViewBackground.SetActive(false);
        TableOfContents.SetActive(false);
        isWebviewActive = false;
        gameObject.SetActive(false);

        // Called both from the back button and from the webview's close request, and in both cases
        // it informs the setup state.
        SceneManager.Instance.SetupState.ExitInGameManual();
    }

    protected void ShowTableOfContents()
    {
        // Cancels a pending ShowWebViewRoutine so the webview cannot appear over the contents a
        // few frames later.
        StopAllCoroutines();
        WebViewBackground.SetActive(false);
        manualWebView.Hide();
        isWebviewActive = false;

        TableOfContents.SetActive(true);
    }

    protected void ShowManual()
    {
        StopAllCoroutines();
        StartCoroutine(ShowWebViewRoutine());
    }

    protected IEnumerator ShowWebViewRoutine()
    {
        // The page tweaks are sent before each showing, so they are reapplied every time the
        // manual opens.
        ChangeManualForMobile();
        WebViewBackground.SetActive(true);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        // isWebviewActive stays false during these three frames, so a back press during them exits
        // manual mode instead of returning to the contents.
        yield return new WaitForEndOfFrame();

        manualWebView.Show();
        isWebviewActive = true;
        TableOfContents.SetActive(false);
    }

    // Update is called once per frame
    private void Update()
    {
        UpdateOrientation();
    }

    private void UpdateOrientation()
    {
        bool isLandscape = false;
        // Any orientation other than the two landscape values, including the portrait ones, gets
        // the portrait layout.
        if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight)
        {
            isLandscape = true;
        }

        if (isLandscape)
        {
            TOCScaler.referenceResolution = landscapeResolution;
            // The webview takes its on-screen area from the reference rect, so switching the rect
            // repositions it for the orientation.
            manualWebView.ReferenceRectTransform = landscapeWebViewRect;
        }
        else
        {
            TOCScaler.referenceResolution = portraitResolution;
            manualWebView.ReferenceRectTransform = portraitWebViewRect;
        }
    }

    private void HandleOnTableOfContentsButtonPressed(string anchorLink)
    {
        foreach (WebManualButton button in tableOfContentsButtons)
        {
            // All buttons are cleared here, and the pressed button selects itself after raising
            // its event, so it ends up the only one selected.
            button.Deselect();
        }

        // If no element has the anchor id, the script does nothing and the page keeps its scroll
        // position.
        string script = string.Format("element = document.getElementById('{0}'); if (element) element.scrollIntoView();", anchorLink);
        manualWebView.EvaluateJavaScript(script);
        ShowManual();
    }

    private void ChangeManualForMobile()
    {
        // Sets the viewport to device width with an initial scale of 0.4 so the manual page fits a
        // phone screen.
        string script = string.Format("document.querySelector('meta[name = viewport]').setAttribute('content','width=device-width,initial-scale=0.4');");
        manualWebView.EvaluateJavaScript(script);

        string backgroundScript = string.Format("document.body.style.background = '#d9c5a8';");
        manualWebView.EvaluateJavaScript(backgroundScript);
    }

	protected void OnWebViewBackButtonClicked()
	{
        // play Selection Tick
        MasterAudio.PlaySoundAndForget("selectiontick");

		// Traced cases: webview showing with EnableTOC off exits; webview showing with EnableTOC
		// on returns to the contents; contents showing (webview not active) exits.
		if (isWebviewActive)
		{
            if (!EnableTOC)
                ExitInGameManualMode();
            else 
			    ShowTableOfContents();
		}
		else
		{
			ExitInGameManualMode();
		}
	}
}
