/*
 * Drives the player character across lanes in response to swipes. Left and right swipes start a
 * lane change that Update advances each frame through moveToPosition along a parabolic hop, up
 * fires the bazooka and down triggers the traffic barrier. It listens to static events from the
 * persistence, power-up, controls and special-ability systems to toggle the bazooka, giant mode,
 * flip spins and the UFO helper, and raises its own static events for movement, cone use and
 * pickups. Giant mode rescales the player and moves it in whole lane widths without snapping to
 * lane centres. A car collision either smashes the car in giant mode or bounces the player back to
 * the lane it left.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class PlayerController : MonoBehaviour {
    public float moveSpeed;
    public MiniUFOController miniUFO;

    private BazookaController bazookaController;
    private TrafficBarrierController trafficBarrierController;
    /// <summary>
    /// Parameterless delegate shared by all four static events; subscribers get no arguments, and
    /// each raise site null-checks the event first.
    /// </summary>
    public delegate void PlayerMovement();
    public static event PlayerMovement PlayerWillMove;
    public static event PlayerMovement PlayerDidUseTrafficCones;
    public static event PlayerMovement PlayerDidPickUpPowerUp;
    public static event PlayerMovement PlayerDidPickUpCoinsPickUp;

    private WorldGenerator worldGenerator;
    private Animator animator;

    //Keep track of the original position of the player in the scene
    private Vector3 originalPosition;
    private Vector3 normalScale;
    /// <summary>
    /// While either flag is set, Update keeps calling moveToPosition and further lateral swipes are
    /// ignored.
    /// </summary>
    private bool movingLeft, movingRight;
    private Vector3 destinationPosition;
    /// <summary>
    /// movementEnabled starts false, so every swipe is dropped until SetMovementEnabled(true) is
    /// called.
    /// </summary>
    private bool canMove, pressed, isCelebratingRecovery, bazookaEnabled, jumping, movementEnabled;
    private float lastShoot;
    /// <summary>
    /// Lane the player was in when the current move began; the car bounce sends it back there.
    /// </summary>
    private int lastLane;
    /// <summary>
    /// x at the start of the current move; the hop height is computed from progress between this
    /// and destinationPosition.x.
    /// </summary>
    private float lastPositionX;

    //Used to navigate the player between lanes
    private Vector3 defaultPosition;
    /// <summary>
    /// Read once in Start; Update resets the player whenever x leaves the range
    /// rightBound..leftBound, so left is the larger x.
    /// </summary>
    private float leftBound, rightBound;

    private bool giantMode, playingGiantAnimation;
    /// <summary>
    /// Applied as an absolute localScale, not as a multiple of normalScale.
    /// </summary>
    private Vector3 giantScale = new Vector3(3f, 2f, 3f);

    /// <summary>
    /// Animator parameter hashes are computed once so that per-swipe calls avoid string lookups.
    /// </summary>
    int leftStanceHash = Animator.StringToHash("leftStance");
    int rightStanceHash = Animator.StringToHash("rightStance");
    int movingRightHash = Animator.StringToHash("movingRight");
    int movingLeftHash = Animator.StringToHash("movingLeft");
    int shootBazookaHash = Animator.StringToHash("shootBazooka");
    int bazookaUpHash = Animator.StringToHash ("bazookaUp");
    int blowWhistleHash = Animator.StringToHash ("blowWhistle");

    /// <summary>
    /// On by default and replaced whenever special abilities are updated; when true, each lane
    /// change also spins the player and triples the hop height.
    /// </summary>
    bool flipMode = true;
    /// <summary>
    /// Held so that a new flip can complete and replace the previous one instead of stacking
    /// rotations.
    /// </summary>
    Tween flipTween;
    // Use this for initialization
    void Start () {
        canMove = true;
        pressed = false;

        //Instances of other classes in the game
        this.bazookaController = this.GetComponent<BazookaController>();
        // Needs objects tagged TrafficBarrier and World, and a child named PlayerModel, to exist
        // when Start runs; these lookups happen only once.
        trafficBarrierController = GameObject.FindGameObjectWithTag("TrafficBarrier").GetComponent<TrafficBarrierController>();
        this.worldGenerator = GameObject.FindGameObjectWithTag("World").GetComponent<WorldGenerator>();
        GameObject playerModel = transform.FindChild("PlayerModel").gameObject;
        animator = playerModel.GetComponent<Animator> ();
        
        //The player's original position
        this.originalPosition = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);

        //Initial position of the player
        this.defaultPosition = this.originalPosition;
        // Keeps the original y and z but sits on the centre of lane 1; ResetPosition returns the
        // player here.
        this.defaultPosition.x = worldGenerator.CenterXForLane (1);
        this.leftBound = this.worldGenerator.getLeftBound();
        this.rightBound = this.worldGenerator.getRightBound();

        normalScale = this.transform.localScale;

        // Must run after the lookups above because it uses both bazookaController and animator.
        UpdateBazookaEnabled ();
	}

    /// <summary>
    /// The order flips by direction: the object is activated before attack mode is switched on, and
    /// attack mode is switched off before the object is deactivated.
    /// </summary>
    public void SetUFOEnabled (bool enabled)
    {
        if (enabled) {
            miniUFO.gameObject.SetActive (true);
            miniUFO.SetAttackModeEnabled (true);
        } else {
            miniUFO.SetAttackModeEnabled (false);
            miniUFO.gameObject.SetActive (false);
        }
    }

    public void UpdateBazookaEnabled ()
    {
        PurchaseHistory purchaseHistory = PersistenceController.PurchaseHistory ();
        // Owning or renting both count as access.
        bool hasAccessToBazooka = purchaseHistory.OwnsBazooka () || purchaseHistory.RentingBazooka ();
        SetBazookaEnabled (hasAccessToBazooka);
    }

    void OnPurchaseHistorySaved (PurchaseHistory purchaseHistory)
    {
        UpdateBazookaEnabled ();
    }

    void OnEnable ()
    {
        // Every handler subscribed here is removed in OnDisable, so a disabled player receives no
        // static events.
        PersistenceController.OnPurchaseHistorySaved += OnPurchaseHistorySaved;
        PowerUpController.OnPowerUpStarted += OnPowerUpStarted;
        PowerUpController.OnPowerUpEnded += OnPowerUpEnded;

        ControlsManager.OnSwipe += OnSwipe;

        SpecialAbilityManager.OnSpecialAbilitiesUpdated += OnSpecialAbilitiesUpdated;
    }

    void OnDisable ()
    {
        PersistenceController.OnPurchaseHistorySaved -= OnPurchaseHistorySaved;
       PowerUpController.OnPowerUpStarted -=  OnPowerUpStarted;
        PowerUpController.OnPowerUpEnded -= OnPowerUpEnded;
        SpecialAbilityManager.OnSpecialAbilitiesUpdated -= OnSpecialAbilitiesUpdated;

        ControlsManager.OnSwipe -= OnSwipe;
    }

    void OnPowerUpStarted (PowerUp powerUp)
    {
        if (powerUp == PowerUp.giant) {
            SetGiantMode (true);
        }
    }

    void OnSpecialAbilitiesUpdated (SpecialAbilityManager abilityManager)
    {
        flipMode = abilityManager.SpecialAbilityEnabled (SpecialAbility.specialAbilityDoFlip);
        SetUFOEnabled (abilityManager.SpecialAbilityEnabled (SpecialAbility.specialAbilityUFOHelper));
    }

    void OnPowerUpEnded (PowerUp powerUp)
    {
        if (powerUp == PowerUp.giant) {
            SetGiantMode (false);
        }
    }

    public void SetBazookaEnabled (bool enabled)
    {
        bazookaEnabled = enabled;
        bazookaController.GetBazooka ().SetActive (enabled);
        animator.SetBool (bazookaUpHash, enabled);
    }

    public bool GetBazookaEnabled ()
    {
        return bazookaEnabled;
    }

    public void SetMovementEnabled (bool enabled)
    {
        this.movementEnabled = enabled;
    }


    void OnSwipe (ControlsSwipeDirection direction)
    {
        if (!movementEnabled) {
            return;
        }

        // Only lateral swipes are blocked by a move in progress or by the growth animation;
        // shooting and the barrier still work mid-move.
        bool playerCanMove = !movingLeft && !movingRight && !playingGiantAnimation;

        if (direction == ControlsSwipeDirection.up) {
            shootRocket ();
        } else if (direction == ControlsSwipeDirection.down) {
            ActivateTrafficBarrier ();
        } else if (direction == ControlsSwipeDirection.left && playerCanMove) {
            moveLeft ();
        } else if (direction == ControlsSwipeDirection.right && playerCanMove) {
            moveRight ();
        }
    }

    float MoveDuration ()
    {
        // Time for one lane change at constant speed; for example, a lane width of 3 and a
        // moveSpeed of 15 give 0.2 s.
        return worldGenerator.laneWidth / moveSpeed;
    }

    // Update is called once per frame
    void Update () {

        if (movingLeft || movingRight)
            moveToPosition();

        // leftBound is the upper x limit and rightBound the lower one; crossing either cancels any
        // move and snaps the player back to the default lane.
        if (transform.position.x > leftBound || transform.position.x < rightBound) {
            ResetPosition ();
        }


    }

    void ResetPosition ()
    {
        movingLeft = false;
        movingRight = false;
        destinationPosition = defaultPosition;
        transform.position = defaultPosition;
    }

    public TrafficBarrierController GetTrafficBarrierController()
    {
        return this.trafficBarrierController;
    }

    public void shootRocket (){
        // CanShoot is checked once, so in double mode both shots follow from a single check.
        if (bazookaEnabled && bazookaController.CanShoot()) {

            if (SpecialAbilityManager.instance.SpecialAbilityEnabled (SpecialAbility.specialAbilityDoubleBazooka)) {
                StartCoroutine (DoubleShoot ());
            } else {
                SingleShoot ();
            }
        }
    }

    void SingleShoot ()
    {
        bazookaController.Shoot ();
        animator.SetTrigger (shootBazookaHash);
    }

    IEnumerator DoubleShoot ()
    {
        bazookaController.Shoot();
        animator.SetTrigger(shootBazookaHash);
        // The second shot follows 0.2 s later on the same coroutine, independent of further
        // swipes.
        yield return new WaitForSeconds (0.2f);
        bazookaController.Shoot ();
        animator.SetTrigger (shootBazookaHash);
    }

    public void ActivateTrafficBarrier (){
        if (trafficBarrierController.CanActivate ()) {
            animator.SetTrigger (blowWhistleHash);

            trafficBarrierController.ActivateTrafficBarrier ();
            // Listeners are notified only when the barrier actually activated.
            if (PlayerDidUseTrafficCones != null) {
                PlayerDidUseTrafficCones ();
            }
        }
    }

    public void CelebrateRecovery ()
    {
        // Ignored while a celebration is running, so spins and jumps never overlap.
        if (!isCelebratingRecovery) {
            StartCoroutine (CelebrateRecoveryAnimation ());
        }
    }

    public void SetGiantMode (bool giantMode)
    {
        this.giantMode = giantMode;
        if (giantMode) {
            SoundEffectsController.instance.PlayBigGuardDonut ();
            StartCoroutine(GrowthAnimation());
        } else {
            transform.localScale = normalScale;

            // Set x to nearest lane
            Vector3 position = transform.position;
            // Picks the lane centre closest to the current x; on a tie the lower lane ID wins,
            // because only a strictly smaller distance replaces the current pick.
            int closestLaneID = 0;
            float closestDistance = float.MaxValue;
            for (int laneID = 0; laneID < worldGenerator.numLanes; laneID++) {
                float xOffset = Mathf.Abs (worldGenerator.CenterXForLane (laneID) - position.x);
                if (xOffset< closestDistance) {
                    closestDistance = xOffset;
                    closestLaneID = laneID;
                }
            }
            position.x = worldGenerator.CenterXForLane (closestLaneID);
            transform.position = position;
        }
        // Clearing both flags drops any move in progress, so Update does not keep heading for a
        // destination computed at the other scale.
        movingLeft = false;
        movingRight = false;
    }

    public IEnumerator GrowthAnimation ()
    {
        // While this is set, OnSwipe refuses lateral moves.
        playingGiantAnimation = true;
        Vector3 startScale = transform.localScale;
        Vector3 endScale = giantScale;
        Vector3 startPosition = transform.position;
        Vector3 position = transform.position;
        int laneID = worldGenerator.GetLaneContainingX (transform.position.x);
        // Shifts half a lane toward the middle of the road: a lane in the lower half moves to
        // larger x, and the others move to smaller x.
        if (laneID < worldGenerator.numLanes / 2) {
            position.x += worldGenerator.laneWidth / 2;
        } else {
            position.x -= worldGenerator.laneWidth / 2;
        }
        Vector3 endposition = position;
        // Five steps, each waiting 0.05 s twice, so the growth lasts about 0.5 s in total.
        int frames = 5;
        for (int i = 0; i < frames; i++) {
            transform.position = Vector3.Lerp (startPosition, endposition, i / (float)frames);
            transform.localScale = Vector3.Lerp (startScale, endScale, i / (float)frames);
            yield return new WaitForSeconds (0.05f);

            transform.localScale = endScale;
            transform.position = endposition;
            yield return new WaitForSeconds (0.05f);
        }
        playingGiantAnimation = false;
    }

    IEnumerator CelebrateRecoveryAnimation ()
    {
        isCelebratingRecovery = true;

        // Spin
        float duration = 0.3f;
        float startTime = Time.time;
        float endTime = startTime + duration;

        // Jump
        float jumpHeight = 4;

        // This local shadows the field and captures where this celebration starts, not the scene
        // start.
        Vector3 originalPosition = transform.position;
        Vector3 originalRotation = transform.rotation.eulerAngles;
        while (Time.time < endTime) {
            // Progress runs from 0 to 1 over 0.3 s; y rises linearly to 4 units above the start by
            // 0.5 and falls back by 1, while the spin covers a full 360 degrees.
            float progress = (Time.time - startTime) / duration;

            float rotation = Mathf.Lerp (0, 360, progress);
            Vector3 euler = originalRotation.Copy ();
            euler.y += rotation;
            transform.rotation = Quaternion.Euler (euler);

            float yPosition = 0;
            if (progress < 0.5f) {
                yPosition = Mathf.Lerp (originalPosition.y, originalPosition.y + jumpHeight, progress*2);
            } else {
                yPosition = Mathf.Lerp (originalPosition.y + jumpHeight, originalPosition.y, progress*2 - 1);
            }

            Vector3 position = transform.position;
            position.y = yPosition;
            transform.position = position;

            yield return null;
        }
        // The last frame may stop short of progress 1, so height and rotation are restored exactly
        // here.
        Vector3 finalPosition = transform.position;
        finalPosition.y = originalPosition.y;
        transform.position = finalPosition;
        transform.rotation = Quaternion.Euler (originalRotation);

        isCelebratingRecovery = false;
    }

    public void moveLeft() {
        animator.SetBool (leftStanceHash, true);
        animator.SetBool (rightStanceHash, false);
        animator.SetTrigger (movingLeftHash);

        // This local shadows the field of the same name.
        bool canMove = false;
        Vector3 position = transform.position;
        int newLane = 0;

        // Giant moves go a full lane width from the current x, with no snapping, and are limited
        // by the left bound; normal moves go to the centre of the neighbouring lane with the lower
        // ID.
        if (giantMode) {
            position.x += worldGenerator.laneWidth;

            canMove = position.x <= worldGenerator.getLeftBound ();
        } else {
            int laneX = worldGenerator.GetLaneContainingX (transform.position.x);
            // Lane 0 has no neighbour on this side, so a move from it is refused, as is one from
            // any lane ID out of range.
            canMove = laneX > 0 && laneX <= worldGenerator.GetRightLaneID ();
            position.x = worldGenerator.CenterXForLane (laneX - 1);
            newLane = laneX;
        }

        if (canMove) {
            movingLeft = true;
            jumping = true;
            lastPositionX = transform.position.x;
            destinationPosition = position;
            // Stores the lane being left, not the target lane.
            lastLane = newLane;
            jumping = true;
            // The first step happens on the swipe frame itself instead of waiting for Update.
            moveToPosition ();
            if (flipMode) {
                FlipLeft ();
            }
        }
    }

    public void moveRight() {
        animator.SetBool (leftStanceHash, false);
        animator.SetBool (rightStanceHash, true);
        animator.SetTrigger (movingRightHash);

        bool canMove = false;
        Vector3 position = transform.position;
        int newLane = 0;

        // Mirrors moveLeft: giant moves go one lane width toward smaller x down to the right
        // bound, and normal moves go to the next higher lane ID, refused from the highest lane.
        if (giantMode) {
            position.x -= worldGenerator.laneWidth;
            canMove = position.x >= worldGenerator.getRightBound ();
        } else {
            int laneX = worldGenerator.GetLaneContainingX (transform.position.x);
            canMove = laneX < worldGenerator.GetRightLaneID () && laneX >= 0;
            position.x = worldGenerator.CenterXForLane (laneX + 1);
            newLane = laneX;
        }

        if (canMove) {
            movingRight = true;
            jumping = true;
            lastPositionX = transform.position.x;
            destinationPosition = position;
            lastLane = newLane;
            jumping = true;
            moveToPosition ();
            if (flipMode) {
                FlipRight ();
            }
        }
    }

    float FlipDuration ()
    {
        // The flip runs 1.5 times as long as the lane change, so the spin finishes after the
        // player lands.
        return 1.5f * MoveDuration ();
    }

    void FlipRight() {
        Flip (360, FlipDuration ());
    }

    void FlipLeft() {
        Flip (-360, FlipDuration ());
    }

    void Flip (float angle, float duration) {
        // Completing the previous tween first leaves the rotation at its end value before the new
        // spin starts.
        flipTween.Kill (true);
        // FastBeyond360 lets a target of 360 or -360 produce a full turn rather than no turn at
        // all.
        flipTween = gameObject.transform.DORotate(new Vector3(0, 0, angle), duration, RotateMode.FastBeyond360);
    }

	void moveToPosition() {

        // Raised on every movement step, not once per lane change.
        if (PlayerWillMove != null) {
            PlayerWillMove ();
        }

        // Left moves increase x and right moves decrease it.
        float speed = moveSpeed;
        if (movingRight) {
            speed = -speed;
        }

        float deltaX = speed * Time.deltaTime;

        Vector3 position = transform.position;
        position.x += deltaX;

        bool finishedMoving = false;
        // An overshoot is clamped onto the destination and the direction flag is cleared, which
        // ends the per-frame calls from Update.
        if (movingLeft && position.x >= destinationPosition.x) {
            position.x = destinationPosition.x;
            movingLeft = false;
            finishedMoving = true;
        } else if (movingRight && position.x <= destinationPosition.x) {
            position.x = destinationPosition.x;
            movingRight = false;
            finishedMoving = true;
        }

        // The shake happens once, on the frame a giant move lands.
        if (finishedMoving && giantMode) {
            Camera.main.GetComponent<CameraShake> ().DoSmallShake ();
        }

        // Square Adjust
        if (jumping) {
            // factor is the peak height of the hop above the ground: 1.5 normally, 3 in giant
            // mode, and tripled with flips to 4.5 or 9.
            float factor = 1.5f;
            if (giantMode) {
                factor = 3f;
            }
            if (flipMode) {
                factor *= 3f;
            }
            // yf = a * (x - h) ^ 2
            //  yf is how high the peak is at destXPosition.
            //      this is also the difference between when we start and where we end
            //  x is the current xPosition
            //  h is the starting xPosition
            //  a is a constant, that we need to find such that we don't end up above yf
            if (destinationPosition.x != lastPositionX) {

                // x is the fraction of the lane change done, 0 at the start and 1 at the
                // destination; the guard above avoids dividing by zero.
                float x = ((position.x - lastPositionX) / (destinationPosition.x - lastPositionX));

                // A parabola that is 0 at both ends and peaks at the midpoint: with factor 1.5 and
                // x = 0.5, y = -1.5 + 3 + ground = ground + 1.5.
                position.y = -4 * factor * Mathf.Pow (x, 2) + 4 * factor * x + originalPosition.y;
            }

            // Dropping below the ground ends the hop.
            if (position.y < originalPosition.y) {
                jumping = false;
            }
        } else {
            // Outside a hop, height is capped at ground level.
            if (position.y > originalPosition.y) {
                position.y = originalPosition.y;
            }
        }

        transform.position = position;
    }

    void OnTriggerEnter(Collider other) {

        if (other.tag == "Car")
        {
            // Giant mode destroys the car and spawns a smash effect at the car; otherwise the
            // player bounces back.
            if (giantMode) {
                other.GetComponent<CarController> ().Explode ();
                GameObject carSmash = Instantiate (PrefabFetcher.instance.carSmashBig);
                carSmash.transform.position = other.gameObject.transform.position;
            } else {
                GameObject carBounceSmall = Instantiate (PrefabFetcher.instance.carBounceSmall);
                carBounceSmall.transform.position = transform.position;
                destinationPosition = transform.position;
                // During a move the player is already past this lane centre in the direction of
                // travel, so the clamp in moveToPosition snaps x onto it on this call; jumping is
                // cleared, so height is then capped at the ground.
                destinationPosition.x = worldGenerator.CenterXForLane (lastLane);
                jumping = false;
                moveToPosition ();
            }

        } else if (other.tag == "PowerUp") {
            // Pickups only raise events; handling them is left to subscribers.
            if (PlayerDidPickUpPowerUp != null) {
                PlayerDidPickUpPowerUp ();
            }
        } else if (other.tag == "CoinPickUp") {
            if (PlayerDidPickUpCoinsPickUp != null) {
                PlayerDidPickUpCoinsPickUp ();
            }
        }
    }
}
