using UnityEngine;

/// <summary>
/// Animation layer (on groupLayer3). The clip panel is the animation popup (myAnimPopup); the
/// control panel accepts or cancels through poserMainManager.CloseAnimationLayer.
/// </summary>
public class PoserAnimationManager : MonoBehaviour {
    public GameObject controlPanel;

    Animator targetAnimator = null;
    string curAnimName = string.Empty;

    /// <summary>
    /// Binds the figure's Animator to the pack's controller; the clip starts with PlayAnim.
    /// </summary>
    public void Init(Animator _animator, RuntimeAnimatorController _controller, string _animName)
    {
        targetAnimator = _animator;
        targetAnimator.runtimeAnimatorController = _controller;
        curAnimName = _animName;
    }

    public void PlayAnim()
    {
        if (targetAnimator == null)
        {
            return;
        }

        targetAnimator.enabled = true;
        targetAnimator.Play(curAnimName, 0, 0f);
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

        targetAnimator = null;

        ShowControlPanel(false);
        ShowClipPanel(false);
        poserMainManager.instance.CloseAnimationLayer(_bAccept);
    }
}
