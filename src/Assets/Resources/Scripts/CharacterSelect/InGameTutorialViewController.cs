/*
 * Runs a two-step tutorial overlay. The first button swaps the first directions group for the
 * second, and the second button records the tutorial as completed and raises the static finished
 * event. Start raises the static started event and wires both buttons. All fades and scales use
 * DOTween and are set to run independently of the game's time scale.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class InGameTutorialViewController : UIViewController
{
	public delegate void InGameTutorialDelegate(InGameTutorialViewController controller);
	public static event InGameTutorialDelegate OnInGameTutorialStarted;
	public static event InGameTutorialDelegate OnInGameTutorialFinished;
	
	public CanvasGroup directionsGroup1;
	public CanvasGroup directionsGroup2;
	public Button directionsButton1;
	public Button directionsButton2;
	
	public override void Start()
	{
		if (OnInGameTutorialStarted != null)
		{
			OnInGameTutorialStarted(this);
		}
		
		directionsButton1.onClick.AddListener( () => { ShowDirectionsGroup2(); });
		
		directionsButton2.onClick.AddListener( () => {
			Finish();
		});
	}
	
	void Finish()
	{
		PersistenceController.SetHasCompletedInGameTutorial(true);
		
		if (OnInGameTutorialFinished != null)
		{
			OnInGameTutorialFinished(this);
		}
	}
	
	public override void Show(bool animated, ViewControllerAnimationCompletion completion)
	{
		//start by only showing the first letter
		directionsGroup2.gameObject.SetActive(false);
		ShowCanvasGroupAnimated(directionsGroup1, true);
		if (completion != null) {
			// Completion is called right after the tweens start, not when they end.
			completion();
		}
	}
	
	void ShowDirectionsGroup2() {
		directionsGroup2.gameObject.SetActive(true);
		// The first group is deactivated only after its 0.2 s fade; the second fades in after a
		// 0.2 s delay, so it starts just as the first finishes.
		HideCanvasGroupAnimated(directionsGroup1, true, 0, () => {
			directionsGroup1.gameObject.SetActive(false);
		});
		ShowCanvasGroupAnimated(directionsGroup2, true, .2f);
	}

	public override void Hide(bool animated, ViewControllerAnimationCompletion completion)
	{
		// Hide always fades the second group, whatever animated says, and calls completion once
		// that fade ends.
		HideCanvasGroupAnimated(directionsGroup2, true, 0, () => {
			if (completion != null) {
				completion();
			}
		});
	}

	void ShowCanvasGroupAnimated(CanvasGroup canvasGroup, bool animated = false, float delay = 0)
	{
		if (animated)
		{
			canvasGroup.alpha = 0.0f;
			float duration = .5f;

			Tweener tween1 = canvasGroup.DOFade(1f, duration).SetDelay(delay).OnComplete( () => {
			});
			MakeTweenTimeIndependent(tween1);
			
			// From makes the group start at 0.8 scale and spring back to its current scale with an
			// elastic ease.
			Tweener tween2 = canvasGroup.gameObject.transform.DOScale(.8f, duration).From().SetEase(Ease.OutElastic).SetDelay(delay);
			MakeTweenTimeIndependent(tween2);
		}
		else
		{
			canvasGroup.alpha = 1.0f;
		}
	}
	
	void MakeTweenTimeIndependent(Tweener tween) {
		tween.SetUpdate(UpdateType.Late, true); //continue despite timeScale;
		tween.timeScale = 1.0f; //run at full speed
	}

	void HideCanvasGroupAnimated(CanvasGroup canvasGroup, bool animated = false, float delay = 0, TweenCallback OnAnimationComplete = null)
	{
		if (animated)
		{
			float duration = .2f;

			Tweener tween1 = canvasGroup.DOFade(0.0f, duration).SetDelay(delay).OnComplete( () => {
				if (OnAnimationComplete != null) {
					OnAnimationComplete();
				}
			});
			MakeTweenTimeIndependent(tween1);
		}
		else
		{
			canvasGroup.alpha = 0.0f;
		}
	}
}
