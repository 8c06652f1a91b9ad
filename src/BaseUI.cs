/*
 * Shows and hides a dialog by switching its object on or off and recording isShow. Each call
 * stores its optional callback and runs it at once through the virtual animation-end method.
 */
using UnityEngine;

public class BaseUI : MonoBehaviour
{
    public bool isShow;

    System.Action showComplete;
    System.Action hideComplete;

    public Transform trans => transform;

    public virtual void show(System.Action showCompleteEvent = null)
    {
        isShow = true;
        // A call without a callback clears the old one, so the old one doesn't run again.
        showComplete = showCompleteEvent;
        gameObject.SetActive(true);
        ShowAnimationEnd();
    }

    public virtual void ShowAnimationEnd() => showComplete?.Invoke();

    public virtual void hide(System.Action hideCompleteEvent = null)
    {
        isShow = false;
        hideComplete = hideCompleteEvent;
        gameObject.SetActive(false);
        HideAnimationEnd();
    }

    public virtual void HideAnimationEnd() => hideComplete?.Invoke();
}
