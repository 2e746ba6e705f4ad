/*
 * One numbered entry in the web manual's table of contents. Its Button click raises
 * OnButtonPressed with the stored anchor link and then calls Select on itself. The owner sets the
 * anchor, label, width and number after cloning.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WebManualButton : MonoBehaviour
{
    [SerializeField]
    private Image highlight;

    [SerializeField]
    private Image underline;

    [SerializeField]
    private TMPro.TextMeshProUGUI label;

    [SerializeField]
    private TMPro.TextMeshProUGUI numberLabel;

    private string anchorLink;
    private readonly Color defaultColor = new Color(115f / 255f, 132f / 255f, 175f / 255f);

    /// <summary>
    /// Receives the anchor link set through SetAnchorLink.
    /// </summary>
    public event Action<string> OnButtonPressed;

    private void Awake()
    {
        // Requires a Button on the same object; because the listener is added in Awake, each
        // active clone wires itself up as it is instantiated.
        var button = GetComponent<Button>();
        button.onClick.AddListener(HandleButtonOnClick);

        Deselect();
    }

    private void HandleButtonOnClick()
    {
        // The event is raised before Select, so a handler that deselects every button does not
        // cancel this one's selection.
        if (OnButtonPressed != null)
        {
            OnButtonPressed(anchorLink);
        }

        Select();
    }

    public void SetAnchorLink(string anchor)
    {
        anchorLink = anchor;
    }

    public void SetLabelText(string text)
    {
        label.text = text;
    }

    private float GetLabelWidthForDevice()
    {
        // Requires a Canvas among the parents; the label width is 0.445 of the canvas width, so a
        // canvas 888 wide gives about 395.
        Canvas canvas = GetComponentInParent<Canvas>();
        RectTransform canvasRectTransform = canvas.GetComponent<RectTransform>();

        CanvasScaler scaler = GetComponentInParent<CanvasScaler>();
        const float portraitScreenWidth = 0.445f;

        return canvasRectTransform.rect.width * portraitScreenWidth;
    }

    public void FixLabelWidth()
    {
        RectTransform rectTransform = label.GetComponent<RectTransform>();
        // Resizes only horizontally, keeping the label's current anchors.
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, GetLabelWidthForDevice());
    }

    public void SetNumber(int number)
    {
        // Shows the number as given; the caller passes 1-based positions.
        numberLabel.text = number.ToString();
    }

    public void Select()
    {
    }

    public void Deselect()
    {
    }

    private void SetAlpha(Image image, float alpha)
    {
        Color newColor = image.color;
        newColor.a = alpha;
        image.color = newColor;
    }
}
