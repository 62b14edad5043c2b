/*
 * Covers the canvas with four panels around a target RectTransform, leaving only that area open,
 * and places an invisible button over the gap. A GUI_HIGHLIGHT_RECTTRANSFORM message stores the
 * target and callbacks and shows the object. Update then re-fits the panels every frame. A click
 * on the gap or on any panel fires its callback once, and GUI_UNHIGHLIGHT clears the callbacks and
 * hides the object.
 */
using UnityEngine;
using UnityEngine.UI;
using IXVELIX;
using IXVELIX.Messages;

public class GUIHighlight : MonoBehaviour, GUIInitialize
{
    private Canvas canvas;

    [SerializeField]
    RectTransform left;
    [SerializeField]
    RectTransform right;
    [SerializeField]
    RectTransform top;
    [SerializeField]
    RectTransform bottom;
    [SerializeField]
    Button fakeButton;

    [SerializeField]
    RectTransform targetRectTransform;

    System.Action fadeClickCallback;

    System.Action highlightClickCallback;

    RectTransform highlightArea;

    public void Initialize()
    {
        MSGer.AddListener<MSGS.GUI_HIGHLIGHT_RECTTRANSFORM>(OnHighlight);
        MSGer.AddListener<MSGS.GUI_UNHIGHLIGHT>(OnUnhighlight);

        left.GetComponent<Button>().onClick.AddListener(() => FadeClicked());
        right.GetComponent<Button>().onClick.AddListener(() => FadeClicked());
        top.GetComponent<Button>().onClick.AddListener(() => FadeClicked());
        bottom.GetComponent<Button>().onClick.AddListener(() => FadeClicked());

        canvas = Singleton<Main>.Instance.guiCanvas;
    }


    void FadeClicked()
    {
        // The callback is cleared after it runs, so repeated clicks on the panels fire it only
        // once per highlight.
        if (fadeClickCallback != null)
        {
            fadeClickCallback.Invoke();
            fadeClickCallback = null;
        }
    }

    void HighlightClicked()
    {
        if (highlightClickCallback != null)
        {
            highlightClickCallback.Invoke();
            highlightClickCallback = null;
        }
    }

    /// <summary>
    /// Update runs only while the object is active, and OnHighlight sets highlightArea before
    /// activating it. It also relies on Initialize having set canvas.
    /// </summary>
    public void Update()
    {
        Vector3[] corners = new Vector3[4];
        highlightArea.GetWorldCorners(corners);

        var size = canvas.GetComponent<RectTransform>().sizeDelta;

        float canvWidth = size.x;
        float canvHeight = size.y;

        // Corners are in this object's local space, where the code treats the canvas centre as the
        // origin. Index 0 is bottom-left, 1 top-left, 2 top-right and 3 bottom-right.
        var lowLeft = (Vector2)gameObject.transform.InverseTransformPoint(corners[0]);
        var highLeft = (Vector2)gameObject.transform.InverseTransformPoint(corners[1]);
        var highRight = (Vector2)gameObject.transform.InverseTransformPoint(corners[2]);
        var lowRight = (Vector2)gameObject.transform.InverseTransformPoint(corners[3]);

        // For example, on a 1000x600 canvas with the target spanning x -100..100 and y -50..50,
        // left and right are each 400 wide. Top and bottom start at x 400, are 200 wide and 250
        // tall, and the button is 200x100 at (-100, -50).
        left.sizeDelta = new Vector2((canvWidth / 2) + lowLeft.x, canvHeight);
        right.sizeDelta = new Vector2((canvWidth / 2) - lowRight.x, canvHeight);

        top.anchoredPosition = new Vector2(left.sizeDelta.x, 0);
        bottom.anchoredPosition = new Vector2(left.sizeDelta.x, 0);

        float width = Mathf.Abs(highLeft.x - highRight.x);

        top.sizeDelta = new Vector2(width, (canvHeight / 2) - highLeft.y);
        bottom.sizeDelta = new Vector2(width, (canvHeight / 2) + lowRight.y);

        var fakeT = fakeButton.GetComponent<RectTransform>();

        fakeT.sizeDelta = new Vector2(width, highLeft.y - lowLeft.y);
        fakeT.anchoredPosition = lowLeft;
    }

    void OnHighlight(MSGS.GUI_HIGHLIGHT_RECTTRANSFORM obj)
    {
        highlightArea = obj.highlightArea;

        RectTransform fakeT = fakeButton.GetComponent<RectTransform>();

        // The listener removes itself before invoking, so the highlight click fires once.
        fakeButton.onClick.AddListener(() =>
        {
            fakeButton.onClick.RemoveAllListeners();
            obj.OnClickHighlight.Invoke();
        });

        fadeClickCallback = obj.OnClickFade;
        targetRectTransform = obj.highlightArea;

        gameObject.SetActive(true);
    }


    void OnUnhighlight(MSGS.GUI_UNHIGHLIGHT obj)
    {
        fadeClickCallback = null;
        fakeButton.onClick.RemoveAllListeners();
        targetRectTransform = null;
        gameObject.SetActive(false);
    }

    public void FadeDone()
    {
        gameObject.SetActive(false);
    }
}
