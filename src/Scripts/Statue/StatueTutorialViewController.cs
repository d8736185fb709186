/*
 * Runs a four-slide tutorial in which each slide shows a top label and, on the first three slides,
 * a flashing bottom button that advances to the next slide when clicked. Awake attaches and hides
 * the show/hide controllers that ShowSlide later depends on, and Start opens slide 1. Reaching the
 * last slide schedules OnStatueTutorialFinished one second later. StartSlides is a separate
 * coroutine that steps through all slides on a timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;

public class StatueTutorialViewController : UIViewController {

	/// <summary>
	/// Subscribers are told when the tutorial ends; when no delegate is assigned, the call is
	/// skipped.
	/// </summary>
	public delegate void StatueTutorialFinishedDelegate(StatueTutorialViewController controller);
	public StatueTutorialFinishedDelegate OnStatueTutorialFinished;

	public GameObject topLabel1;
	public GameObject topLabel2;
	public GameObject topLabel3;
	public GameObject topLabel4;
	public Button bottomLabel1;
	public Button bottomLabel2;
	public Button bottomLabel3;

	/// <summary>
	/// Must run before ShowSlide, which fetches GUIShowHideController from each label and would get
	/// null without it; top labels start hidden to the left and buttons start hidden to the right.
	/// </summary>
	void Awake() {

		List<GameObject> topLabels = new List<GameObject>();
		topLabels.Add(topLabel1);
		topLabels.Add(topLabel2);
		topLabels.Add(topLabel3);
		topLabels.Add(topLabel4);

		List<Button> bottomLabels = new List<Button>();
		bottomLabels.Add(bottomLabel1);
		bottomLabels.Add(bottomLabel2);
		bottomLabels.Add(bottomLabel3);

		foreach(GameObject topLabel in topLabels) {
			topLabel.AddComponent<GUIShowHideController>();
			topLabel.GetComponent<GUIShowHideController>().HideImmediately(GUIShowHideDirection.left);
		}

		foreach(Button bottomLabel in bottomLabels) {
			bottomLabel.gameObject.AddComponent<GUIShowHideController>();
			bottomLabel.GetComponent<GUIShowHideController>().HideImmediately(GUIShowHideDirection.right);
			// All three buttons share one handler that advances from currentSlide, so the effect
			// is the same whichever button is clicked.
			bottomLabel.onClick.AddListener( 
			                                () => { NextButtonTouched(); }
			                                );
		}

	}

	void Start () {
		ShowSlide(1);
	}

	int numSlides = 4;
	int currentSlide;

	/// <summary>
	/// Only the values 1 to 4 change the display; currentSlide is recorded first so that
	/// NextButtonTouched steps on from the slide just shown.
	/// </summary>
	void ShowSlide(int slide) {

		currentSlide = slide;

		if (slide == 1) {

			// Show #1
			topLabel1.GetComponent<GUIShowHideController>().ShowAnimated(1,0);
			bottomLabel1.GetComponent<GUIShowHideController>().ShowAnimated(1,0.5f);
			bottomLabel1.gameObject.AddComponent<GUIFlashingController>();
			bottomLabel1.GetComponent<GUIFlashingController>().StartFlashing();

		} else if (slide == 2) {

			// Hide 1
			topLabel1.GetComponent<GUIShowHideController>().HideAnimated(GUIShowHideDirection.left,0.5f,0);
			bottomLabel1.GetComponent<GUIShowHideController>().HideAnimated(GUIShowHideDirection.right,0.5f,0);
			bottomLabel1.GetComponent<GUIFlashingController>().StopFlashing();

			// Show 2
			topLabel2.GetComponent<GUIShowHideController>().ShowAnimated(1,0.5f);
			bottomLabel2.GetComponent<GUIShowHideController>().ShowAnimated(1,1);
			bottomLabel2.gameObject.AddComponent<GUIFlashingController>();
			bottomLabel2.GetComponent<GUIFlashingController>().StartFlashing();

		} else if (slide == 3) {
			
			// Hide 2
			topLabel2.GetComponent<GUIShowHideController>().HideAnimated(GUIShowHideDirection.left,0.5f,0);
			bottomLabel2.GetComponent<GUIShowHideController>().HideAnimated(GUIShowHideDirection.right,0.5f,0);

			// Show 3
			topLabel3.GetComponent<GUIShowHideController>().ShowAnimated(1,0.5f);
			bottomLabel3.GetComponent<GUIShowHideController>().ShowAnimated(1,1);
			bottomLabel3.gameObject.AddComponent<GUIFlashingController>();
			bottomLabel3.GetComponent<GUIFlashingController>().StartFlashing();

		} else if (slide == 4) {
			
			// Hide 3
			topLabel3.GetComponent<GUIShowHideController>().HideAnimated(GUIShowHideDirection.left,0.5f,0);
			bottomLabel3.GetComponent<GUIShowHideController>().HideAnimated(GUIShowHideDirection.right,0.5f,0);

			// Show 4
			topLabel4.GetComponent<GUIShowHideController>().ShowAnimated(1,0.5f);
		}
		
		// Send finised message after last slide
		if (slide == numSlides){
			StartCoroutine(FinishTutorialAfterDelay(1));
		}
		
	}

	IEnumerator FinishTutorialAfterDelay(float delay){

		yield return new WaitForSeconds(delay);

		if (OnStatueTutorialFinished!=null) {
			OnStatueTutorialFinished(this);
		}

	}

	/// <summary>
	/// Ignores clicks once the last slide is showing, so currentSlide never goes past 4.
	/// </summary>
	void NextButtonTouched() {

		if (currentSlide < numSlides) {
			ShowSlide(currentSlide + 1);
		}

	}

	/// <summary>
	/// Must be started with StartCoroutine; it waits 2 seconds after each of slides 1 to 3 and 0
	/// seconds after slide 4, so the loop ends about 6 seconds after it begins.
	/// </summary>
	public IEnumerator StartSlides(){

		for (int i = 1; i <= numSlides; i++) {

			ShowSlide (i);

			float wait = 0;
			if (i < numSlides){
				wait = 2;
			}

			yield return new WaitForSeconds(wait);
		}


		if (OnStatueTutorialFinished!=null) {
			OnStatueTutorialFinished(this);
		}
	}
	

}
