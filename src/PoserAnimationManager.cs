using UnityEngine;

/// <summary>
/// Animation layer (on groupLayer3). The clip panel is the animation popup (myAnimPopup); the
/// control panel plays or pauses the clip, scrubs it with sliderTime while paused, reopens the
/// clip list, and accepts or cancels through poserMainManager.CloseAnimationLayer.
/// </summary>
public class PoserAnimationManager : MonoBehaviour {
    public GameObject controlPanel;
    public UISlider sliderTime;
    public UILabel labelAnimName;

    Animator targetAnimator = null;
    string curAnimName = string.Empty;
    bool isPlaying = false;
    /// <summary>
    /// Normalized time last shown on sliderTime; a different slider value while paused is a scrub.
    /// </summary>
    float curTime = 0f;

    // Update is called once per frame
    void Update () {
        if (targetAnimator == null || !targetAnimator.enabled)
        {
            return;
        }

        if (isPlaying)
        {
            curTime = Mathf.Repeat(targetAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime, 1f);
            sliderTime.value = curTime;
        }
        else if (sliderTime.value != curTime)
        {
            curTime = sliderTime.value;
            targetAnimator.Play(curAnimName, 0, curTime);
        }
    }

    /// <summary>
    /// Binds the figure's Animator to the pack's controller; the clip starts with PlayAnim.
    /// </summary>
    public void Init(Animator _animator, RuntimeAnimatorController _controller, string _animName)
    {
        targetAnimator = _animator;
        targetAnimator.runtimeAnimatorController = _controller;
        curAnimName = _animName;
        labelAnimName.text = _animName;
    }

    public void PlayAnim()
    {
        if (targetAnimator == null)
        {
            return;
        }

        targetAnimator.enabled = true;
        targetAnimator.speed = 1f;
        targetAnimator.Play(curAnimName, 0, 0f);
        isPlaying = true;
        curTime = 0f;
        sliderTime.value = 0f;
    }

    public void ShowControlPanel(bool _bOn)
    {
        controlPanel.SetActive(_bOn);
    }

    public void ShowClipPanel(bool _bOn)
    {
        if (_bOn)
        {
            poserMainManager.instance.myAnimPopup.OpenPopup();
        }
        else
        {
            poserMainManager.instance.myAnimPopup.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Play/pause button. A paused clip holds its frame (speed 0), which the slider can move.
    /// </summary>
    public void OnClickPlay()
    {
        if (targetAnimator == null)
        {
            return;
        }

        isPlaying = !isPlaying;
        targetAnimator.speed = isPlaying ? 1f : 0f;
    }

    public void OnClickOpenClipList()
    {
        ShowControlPanel(false);
        ShowClipPanel(true);
    }

    /// <summary>
    /// Keeps the frame shown (one undo entry).
    /// </summary>
    public void OnClickAccept()
    {
        CloseLayer(true);
    }

    /// <summary>
    /// Gives the figure back its pose from before the first clip.
    /// </summary>
    public void OnClickCancel()
    {
        CloseLayer(false);
    }

    void CloseLayer(bool _bAccept)
    {
        // Without a played clip there is no backup, so there is nothing to keep.
        if (targetAnimator == null)
        {
            _bAccept = false;
        }
        else
        {
            targetAnimator.speed = 1f;
        }

        targetAnimator = null;
        isPlaying = false;

        ShowControlPanel(false);
        ShowClipPanel(false);
        poserMainManager.instance.CloseAnimationLayer(_bAccept);
    }
}
