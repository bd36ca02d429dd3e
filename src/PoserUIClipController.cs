/*
 * Animates either a UIWidget's size or a UIPanel's clip region between minH and maxH, one axis at
 * a time, driven by a four-state machine that Update advances every frame. OnClickOpen starts
 * opening from closed or closing from opened, and OnClickClose starts closing only from opened.
 * Clicks during a transition are ignored. When the size reaches its end value it is clamped, the
 * state settles and OnOpenedDelegate or OnClosedDelegate fires once. Start must run first to fetch
 * the component that rectType selects.
 */
using UnityEngine;

public class PoserUIClipController : MonoBehaviour
{
    public enum ClipState
    {
        eClosed,
        eClosing,       // [-]
        eOpened,
        eOpening,        // [+]
    }
    public enum ClipType
    {
        eAll,
        eWidth,
        eHeight
    }
    public enum RectType
    {
        ePanel,
        eWidget
    }

    private UIPanel panel;
    private UIWidget widget;

    public float minH = 1000f;
    public float maxH = 1000f;
    public RectType rectType = RectType.eWidget;
    public ClipType clipType = ClipType.eHeight;

    private float curH;
    private ClipState curState;

    /// <summary>
    /// Both callbacks start as empty delegates, so the null checks in Update only matter if a
    /// caller assigns null.
    /// </summary>
    public UnityEngine.Events.UnityAction OnOpenedDelegate = delegate { };
    public UnityEngine.Events.UnityAction OnClosedDelegate = delegate { };


    void Start()
    {
        // Only the state is reset here; curH keeps its field default of 0, so the first opening
        // grows from 0 rather than from minH.
        curState = ClipState.eClosed;

        if (rectType == RectType.eWidget)
        {
            if (widget == null)
                widget = GetComponent<UIWidget>();
        }
        else if(rectType == RectType.ePanel)
        {
            if (panel == null)
                panel = GetComponent<UIPanel>();
        }
    }

    void Update()
    {
        if(curState == ClipState.eOpening)
        {
            // The growth rate scales with maxH, so the time to open is the same for any size; with
            // maxH 1000 and a 0.016 s frame, curH rises by 320.
            curH += (Time.deltaTime * maxH * 20f);
            if(curH >= maxH)
            {
                curState = ClipState.eOpened;
                // Clamping happens before the size is written, so an overshooting step never
                // reaches the widget or panel.
                curH = maxH;
                if (OnOpenedDelegate != null)
                    OnOpenedDelegate();
            }

            if (rectType == RectType.eWidget)
            {
                if(clipType == ClipType.eHeight)
                {
                    // The cast truncates, so 999.6 becomes a height of 999.
                    widget.height = (int)curH;
                }
                else if (clipType == ClipType.eWidth)
                {
                    widget.width = (int)curH;
                }
            }
            else if (rectType == RectType.ePanel)
            {
                if (clipType == ClipType.eHeight)
                {
                    // The clip region is re-centred at the origin; its width (z) is kept and only
                    // the height (w) is replaced.
                    panel.baseClipRegion = new Vector4(0, 0, panel.baseClipRegion.z, curH);
                }
                else if (clipType == ClipType.eWidth)
                {
                    panel.baseClipRegion = new Vector4(0, 0, curH, panel.baseClipRegion.w);

                    // Shifting the clip by half the growth keeps the left edge in place; with minH
                    // 200 and curH 400 the offset is 100, so the region spans -100 to 300 instead
                    // of -200 to 200.
                    float offset = (curH - minH) * 0.5f;
                    panel.clipOffset = new Vector2(offset, 0);
                }
            }
        }
        else if (curState == ClipState.eClosing)
        {
            // Closing runs at half the opening rate, 10 times maxH per second.
            curH -= (Time.deltaTime * maxH * 10f);

            if (curH <= minH)
            {
                curState = ClipState.eClosed;
                curH = minH;
                if (OnClosedDelegate != null)
                    OnClosedDelegate();
            }

            if (rectType == RectType.eWidget)
            {
                if (clipType == ClipType.eHeight)
                {
                    widget.height = (int)curH;
                }
                else if (clipType == ClipType.eWidth)
                {
                    widget.width = (int)curH;
                }
            }
            else if (rectType == RectType.ePanel)
            {
                if (clipType == ClipType.eHeight)
                {
                    panel.baseClipRegion = new Vector4(0, 0, panel.baseClipRegion.z, curH);
                }
                else if (clipType == ClipType.eWidth)
                {
                    panel.baseClipRegion = new Vector4(0, 0, curH, panel.baseClipRegion.w);

                    float offset = (curH - minH) * 0.5f;
                    panel.clipOffset = new Vector2(offset, 0);
                }
            }
        }
    }


    /// <summary>
    /// Acts as a toggle: closed becomes opening, opened becomes closing, and the in-between states
    /// are left alone.
    /// </summary>
    public void OnClickOpen()
    {
        if (curState == ClipState.eClosed)
            curState = ClipState.eOpening;
        else if(curState == ClipState.eOpened)
            curState = ClipState.eClosing;
    }

    public void OnClickClose()
    {
        if (curState == ClipState.eOpened)
            curState = ClipState.eClosing;
    }
}
