/*
 * Base class for canvas screens. It adds button sounds and passes back-button clicks to the
 * OnBackButtonTouched delegate. It also keeps a list of child controllers, which are destroyed
 * along with it, and can present controllers that it later hides and destroys together. Show and
 * Hide here set the CanvasGroup alpha at once and fire their completion straight away. Subclasses
 * override them to animate, then call OnShowAnimationCompleted or OnHideAnimationCompleted when
 * the animation ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class UIViewController : MonoBehaviour {

    /// <summary>
    /// These hold the names of the two protected completion methods as strings.
    /// </summary>
    public static string OnShowAnimationCompletedMethodString = "OnShowAnimationCompleted";
    public static string OnHideAnimationCompletedMethodString = "OnHideAnimationCompleted";

    public delegate void UIViewControllerButtonEvent(UIViewController controller);

    public UIViewControllerButtonEvent OnBackButtonTouched;

    public delegate void ViewControllerAnimationCompletion();

    public ViewControllerAnimationCompletion ShowAnimationCompletion;
    public ViewControllerAnimationCompletion HideAnimationCompletion;

    public delegate void UIViewControllerLayoutCallback();

    [HideInInspector] public SceneController sceneController;

    public List<UIViewController> childViewControllers;

    public Button backButton;

    #region Add Views Layout Waiter

    public void WaitForLayoutComplete(RectTransform layedOutRectTransform, int minWaitFrames, UIViewControllerLayoutCallback onComplete) {
        StartCoroutine(WaitForLayoutCompleteRoutine(layedOutRectTransform, minWaitFrames, onComplete));
    }


    /// <summary>
    /// Yields before the first check, so it always waits at least one frame. It keeps waiting until
    /// the rect has positive width and height and minWaitFrames frames have passed. With
    /// minWaitFrames 2 and a rect that gets its size after one frame, the callback runs after the
    /// second frame.
    /// </summary>
    IEnumerator WaitForLayoutCompleteRoutine(RectTransform layedOutRectTransform, int minWaitFrames, UIViewControllerLayoutCallback onComplete) {
        bool layedOut = false;

        int frames = 0;
        while (!layedOut || frames < minWaitFrames) {
            yield return null;
            Rect latestRect = layedOutRectTransform.rect;
            layedOut = latestRect.width > 0.0f && latestRect.height > 0.0f;
            frames++;
        }
        if (onComplete != null) {
            onComplete();
        }
    }

    #endregion

    public void AddButtonSounds()
    {
        Button[] buttons = GetComponentsInChildren<Button>();
        foreach(Button button in buttons)
        {
            button.EnableTouchSound(true);
        }
    }

    /// <summary>
    /// Adds a CanvasGroup if the object has none, so the alpha can always be set.
    /// </summary>
    public void SetHidden(bool hidden)
    {
        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup ==  null){
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
        canvasGroup.alpha = hidden ? 0 : 1;
    }

    public virtual void Start() {
        AddButtonSounds();
        if (backButton != null) {
            // Clicks go to BackButtonTouched, which does nothing while no OnBackButtonTouched
            // handler is set.
            backButton.onClick.AddListener(() => { BackButtonTouched(); });
        }
            
        // Start creates the list that AddChildViewController, RemoveChildViewController and
        // OnDestroy work on.
        childViewControllers = new List<UIViewController>();
    }

    #region Child View Controllers

    public void AddChildViewController(UIViewController child) {
        childViewControllers.Add(child);
    }

    public void RemoveChildViewController(UIViewController child) {
        childViewControllers.Remove(child);
    }

    public void RemoveAndDestroyChildViewController(UIViewController child) {
        RemoveChildViewController(child);
        Destroy(child.gameObject);
    }


    /// <summary>
    /// Destroying this controller also destroys the GameObject of every registered child.
    /// </summary>
    void OnDestroy()
    {
        foreach(UIViewController controller in childViewControllers)
        {
            Destroy(controller.gameObject);
        }
    }

    #endregion

    #region Button Methods

    public void BackButtonTouched() {
        if (OnBackButtonTouched != null) {
            OnBackButtonTouched(this);
        }
    }




    #endregion

    #region Presenting ViewControllers

    /// <summary>
    /// Returns true by default; subclasses override it to give their own answer.
    /// </summary>
    public virtual bool HidesCoinsView() {
        return true;
    }

    private List<UIViewController> presentedViewControllers;
    /// <summary>
    /// Each presented controller is shown animated, with no completion, and stays in the list until
    /// DismissViewControllers.
    /// </summary>
    public void PresentViewController(UIViewController controller) {
        // push (set as current)
        if (presentedViewControllers == null)
        {
            presentedViewControllers = new List<UIViewController>();
        }
        presentedViewControllers.Add(controller);

        controller.Show(animated: true, completion: null);
    }

    public void DismissViewControllers()
    {
        if (presentedViewControllers != null) { 
            foreach (UIViewController controller in presentedViewControllers) { 
                // Each loop pass captures its own controller, so every completion destroys the
                // controller it hid. The list is cleared right away, not after the fades end.
                controller.Hide(animated: true, completion: delegate() { Destroy(controller.gameObject); });
            }
            presentedViewControllers = null;
        }
    }

    // Animations

    public virtual void Show(bool animated, ViewControllerAnimationCompletion completion)
    {
        ShowAnimationCompletion = completion;

        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup != null)
        {
            canvasGroup.alpha = 1f;
        }

        OnShowAnimationCompleted();
    }

    public virtual void Hide(bool animated, ViewControllerAnimationCompletion completion)
    {
        HideAnimationCompletion = completion;

        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup != null) { 
            canvasGroup.alpha = 0f;
        }
        OnHideAnimationCompleted();
    }

    protected virtual void OnShowAnimationCompleted()
    {
        if (ShowAnimationCompletion != null)
        {
            ShowAnimationCompletion();
        }
    }

    protected virtual void OnHideAnimationCompleted()
    {
        if (HideAnimationCompletion != null)
        {
            HideAnimationCompletion();
        }
    }

    #endregion

}
