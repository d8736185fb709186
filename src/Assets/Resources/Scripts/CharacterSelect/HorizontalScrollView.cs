/*
 * Lays out variable-width items side by side in a scrolling content rect and tracks which item
 * sits under the viewport's centre and which items are near enough to be visible. SetItems must
 * run before the first Update, because Layout builds the buckets and SetItems creates the shown
 * list that every frame reads. Each frame, Update reports centre changes, snaps to the centred
 * item in paginated mode once a release has slowed, and reports items entering or leaving view.
 * LateUpdate stores the offset and touch state that the next frame compares against.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ScrollViewItem {
	public float width;
	public GameObject itemView;
}

/// <summary>
/// Records the horizontal span an item occupies in content coordinates, along with its index in the
/// item list.
/// </summary>
public class ScrollViewItemBucket {
	public ScrollViewItem item;
	public float minX;
	public float maxX;
	public int idx;
}

public class HorizontalScrollView : MonoBehaviour {

	public RectTransform scrollView;
	public RectTransform contentView;
	
	public delegate void HorizontalScrollViewItemChangeDelegate(HorizontalScrollView scrollView, int idx);
	public HorizontalScrollViewItemChangeDelegate OnCenterItemChanged;

	public delegate void HorizontalScrollViewShownItemsChangedDelegate(HorizontalScrollView scrollView, List<ScrollViewItemBucket> willShowItems, List<ScrollViewItemBucket> willHideItems);
	public HorizontalScrollViewShownItemsChangedDelegate OnShownItemsChanged;
	
	protected List<ScrollViewItem> items;
	private List<ScrollViewItemBucket> buckets;
	private ScrollViewItemBucket centerBucket;
	private List<ScrollViewItemBucket> shownBuckets;
	
	private float previousFrameOffset;
	private bool paginated;
	private bool duringPageAnimation = false;

	private float minPagingSpeed = 100.0f;

	private float leftInset;
	private float rightInset;
	private float lastTouchTime;
	private bool wasTouchingLastFrame;
	
	void Update() {
		ScrollViewItemBucket newCenterBucket = CenterBucket();
		if (newCenterBucket != centerBucket) {
			if (OnCenterItemChanged != null) {
				OnCenterItemChanged(this, newCenterBucket.idx);
			}
			centerBucket = newCenterBucket;
		}
		if (paginated) {
			// Speed in content units per second, taken from the offset change since the previous
			// frame's LateUpdate.
			float vel = Mathf.Abs(velocity());
			
			//count as a tap for the first frame of dragging
			bool isTouching = IsTouching();
			if (isTouching && !wasTouchingLastFrame) {
				lastTouchTime = Time.time;
			}
			
			// Snaps only after release while coasting slower than minPagingSpeed. With a 400-wide
			// view and 200-wide items, leftInset is 100 and the second item spans 300 to 500, so
			// the target offset is 200 and the view centre lands at 400, the item's middle.
			if (!duringPageAnimation && !IsTouching() && vel > 0 && vel < minPagingSpeed) {
				scrollView.GetComponent<ScrollRect>().StopMovement();
				float currentItemCenterX = (newCenterBucket.minX + newCenterBucket.maxX) / 2.0f;
				SetOffset(newCenterBucket.minX - leftInset);
			}
		}
		
		UpdateShownBuckets();
	}
	
	public ScrollViewItem ItemAtIndex(int index) {
		return items[index];
	}
	
	void LateUpdate() {
		previousFrameOffset = Offset();
		wasTouchingLastFrame = IsTouching();
	}
	
	bool IsTouching() {
		bool didTouch = false;
		foreach (Touch touch in Input.touches) {
			didTouch = didTouch || (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled);
		}
		if (!didTouch) {
			didTouch = Input.GetMouseButton(0);
		}
		return didTouch;
	}
	
	float velocity() {
		return (Offset() - previousFrameOffset) / Time.deltaTime;
	}

	float Offset() {
		// Offset grows as the content moves left, so it is the content x shown at the viewport's
		// left edge.
		return -contentView.localPosition.x;
	}
	
	float CenterX() {
		return Offset() + scrollView.rect.width / 2.0f;
	}
	
	float MinX() {
		return Offset();
	}
	
	float MaxX() {
		return Offset() + scrollView.rect.width;
	}
	
	public void SetItems(List<ScrollViewItem> scrollViewItems) {
		items = scrollViewItems;
		shownBuckets = new List<ScrollViewItemBucket>();
		Layout();
	}

	public void SetOffset(float offset) {
		Vector3 pos = contentView.localPosition;
		pos.x = -offset;
		iTween.MoveTo(contentView.gameObject, iTween.Hash("position", pos, "isLocal", true, "time", .5f, "oncomplete", "OnCompletePagingAnimation", "oncompletetarget", gameObject));
		// Set after the tween starts so Update starts no other snap until
		// OnCompletePagingAnimation clears it.
		duringPageAnimation = true;
	}
	
	void OnCompletePagingAnimation() {
		duringPageAnimation = false;
	}

	public void Layout() {
		// Needs at least one item. The left inset centres the first item in the view, and the same
		// padding is added after the last item.
		ScrollViewItem firstItem = items[0];
		float firstItemInsetLeft = (scrollView.rect.width - firstItem.width) / 2.0f;
		float firstItemInsetRight = firstItemInsetLeft;
		float currentX = firstItemInsetLeft;
		
		buckets = new List<ScrollViewItemBucket>();
		
		for (int i = 0; i < items.Count; i++) {
			ScrollViewItem item = items[i];
			GameObject itemView = item.itemView;
			RectTransform itemRectTransform = itemView.GetComponent<RectTransform>();
			itemRectTransform.SetParent(contentView, false);
			itemRectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, contentView.rect.height);
			itemRectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, currentX, item.width);
			
			ScrollViewItemBucket bucket = new ScrollViewItemBucket();
			bucket.minX = currentX;
			bucket.maxX = currentX + item.width;
			bucket.idx = i;
			bucket.item = item;
			buckets.Add(bucket);
			
			currentX += item.width;
		}
		
		contentView.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, currentX + firstItemInsetRight);
		contentView.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, scrollView.rect.height);
		leftInset = firstItemInsetLeft;
		rightInset = firstItemInsetRight;
	}
	
	bool BucketContainsX(ScrollViewItemBucket bucket, float x) {
		return x < bucket.maxX && x >= bucket.minX;
	}
	
	ScrollViewItemBucket CenterBucket() {
		float centerX = CenterX();
		// Keeps the current bucket while it still holds the centre. Otherwise the last bucket
		// containing the centre wins, and if none does the previous bucket is kept.
		if (centerBucket != null && BucketContainsX(centerBucket, centerX)) {
			return centerBucket;
		}
		ScrollViewItemBucket best = centerBucket;
		foreach (ScrollViewItemBucket bucket in buckets) {
			if (BucketContainsX(bucket, centerX)) {
				best = bucket;
			}
		}
		return best;
	}

	void UpdateShownBuckets() {
		List<ScrollViewItemBucket> bucketsShown;
		List<ScrollViewItemBucket> bucketsHidden;
		GetShownBuckets(out bucketsShown, out bucketsHidden);
		if (bucketsShown.Count > 0 || bucketsHidden.Count > 0) {
			if (OnShownItemsChanged != null) {
				OnShownItemsChanged(this, bucketsShown, bucketsHidden);
			}
		}
	}

	void GetShownBuckets(out List<ScrollViewItemBucket> nowShown, out List<ScrollViewItemBucket> nowHidden) {
		bool firstTime = shownBuckets.Count == 0;
		
		nowShown = new List<ScrollViewItemBucket>();
		nowHidden = new List<ScrollViewItemBucket>();
		
		for (int i = 0; i < buckets.Count; i++) {
			ScrollViewItemBucket item = buckets[i];
			bool shown = BucketShown(item);
			bool shownAlready = shownBuckets.Contains(item);
			
			if (shown && !shownAlready) {
				nowShown.Add(item);
				shownBuckets.Add(item);
			} else if ((!shown && shownAlready) || (!shown && firstTime)) {
				nowHidden.Add(item);
				shownBuckets.Remove(item);
			}
		}
	}
	
	bool BucketShown(ScrollViewItemBucket bucket) {
		float minX = MinX();
		float maxX = MaxX();
		// Widening by the item's width on each side counts a bucket as shown a little before it
		// enters: with offset 0, a 400-wide view and 200-wide items, a bucket spanning 500 to 700
		// counts as shown.
		minX -= bucket.item.width; //give some wiggle room
		maxX += bucket.item.width;
		
		return bucket.maxX > minX && bucket.minX < maxX;
	}
	
}
