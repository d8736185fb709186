/*
 * Runs a scripted tutorial as a chain of stages, each introduced by fading in one of four
 * instruction panels on a spawned tutorial canvas. Start spawns the canvas and a traffic
 * controller, then opens the movement stage. From there, static game events move the stage held in
 * currentDirections forward: the first move spawns cars, the fourth passing car brings up the
 * cones panel, and using cones spawns a pedestrian and a car while the health bar drains. Saving
 * the pedestrian shows the health panel, and the start button fades it out and raises
 * OnTutorialFinish.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TutorialController : MonoBehaviour
{

    /// <summary>
    /// Raised once the start button's hide fade has completed, with this controller as the
    /// argument.
    /// </summary>
    public delegate void TutorialFinish(TutorialController controller);
    public TutorialFinish OnTutorialFinish;

    public GameObject tutorialCanvas;
    public GameObject trafficControllerPrefab;

    /// <summary>
    /// Current stage, which is none (the enum default) until Start calls ShowMovementDirections.
    /// Most event handlers act only when this matches their own stage.
    /// </summary>
    private Directions currentDirections;

    private TutorialUIController tutorialUIController;
    private TrafficController trafficController;
    private HealthBarController healthBarController;
    private WorldGenerator worldGen;
    /// <summary>
    /// Cars still to pass in the stopping-car stage. SpawnMovementCars sets it to 4 and
    /// CarDidPassPlayer counts it down.
    /// </summary>
    private int stoppingCarsDirectionCarsLeft;

    private GameplayUIController gameplayUIController;
    /// <summary>
    /// Canvas groups whose show fade is still running. Show skips a listed group, and Hide kills
    /// its fade first. Entries leave the list when a fade completes.
    /// </summary>
    private System.Collections.Generic.List<CanvasGroup> animatingCanvasGroups = new System.Collections.Generic.List<CanvasGroup>();

    /// <summary>
    /// Destroys the two objects that Start instantiated. It dereferences both, so it must not run
    /// before Start.
    /// </summary>
    public void Cleanup()
    {
        Destroy(trafficController.gameObject);
        Destroy(tutorialUIController.gameObject);
    }

    private void Start()
    {
        GameObject tutorialCanvasObj = GameObject.Instantiate(tutorialCanvas);
        tutorialUIController = tutorialCanvasObj.GetComponent<TutorialUIController>();

        GameObject trafficControllerObj = GameObject.Instantiate(trafficControllerPrefab);
        trafficController = trafficControllerObj.GetComponent<TrafficController>();

        // Both lookups need scene objects tagged "World" and "CrossGuard"; FindGameObjectWithTag
        // returns null otherwise and GetComponent then fails.
        worldGen = GameObject.FindGameObjectWithTag("World").GetComponent<WorldGenerator>();

        PlayerController player = GameObject.FindGameObjectWithTag("CrossGuard").GetComponent<PlayerController>();
        player.SetMovementEnabled(true);

        // The canvas raises this when its button is touched, which ends the tutorial through
        // OnStartButtonTouched.
        tutorialUIController.OnStartButtonTouched += OnStartButtonTouched;

        // Set the active visibility for our 4 canvas groups
        HideCanvasGroupAnimated(tutorialUIController.conesDirectionsCanvasGroup);
        HideCanvasGroupAnimated(tutorialUIController.savePedestriansCanvasGroup);
        HideCanvasGroupAnimated(tutorialUIController.healthBarDirectionsCanvasGroup);

        // Movement is the one that we show first
        HideCanvasGroupAnimated(tutorialUIController.movementDirectionsCanvasGroup);
        // Sets the stage to movement at once, while the panel fades in over 0.5 s after a 0.5 s
        // delay.
        ShowMovementDirections(true, 0.5f);
    }
    /// <summary>
    /// Takes the health bar from the gameplay UI's GameObject and fills it to 100. Update and
    /// PedestrianSaved use it, so this must be called before the save stage starts.
    /// </summary>
    public void SetGamePlayUIController(GameplayUIController controller)
    {
        gameplayUIController = controller;
        healthBarController = controller.GetComponent<HealthBarController>();
        healthBarController.percentFull = 100;
    }

    /// <summary>
    /// These events are static, so OnDisable must remove the same handlers or a disabled or
    /// destroyed tutorial would still receive them.
    /// </summary>
    private void OnEnable()
    {
        PlayerController.PlayerWillMove += PlayerWillMove;
        PlayerController.PlayerDidUseTrafficCones += PlayerDidUseTrafficCones;
        CarController.CarDidPassPlayer += CarDidPassPlayer;
        PedestrianController.OnPedestrianSaved += PedestrianSaved;
    }
    private void OnDisable()
    {
        PlayerController.PlayerWillMove -= PlayerWillMove;
        PlayerController.PlayerDidUseTrafficCones -= PlayerDidUseTrafficCones;
        CarController.CarDidPassPlayer -= CarDidPassPlayer;
        PedestrianController.OnPedestrianSaved -= PedestrianSaved;
    }

    private void Update()
    {
        // Drains 10 per second of frame time, so an untouched bar at 100 falls to 0 in about 10
        // seconds. Saving the pedestrian refills it and moves the stage on, which stops the drain.
        if(currentDirections == Directions.savePedo)
        {
            //drain the bar super quickly
            healthBarController.percentFull -= (Time.deltaTime * 10);
        }
    }

    #region Animation

    /// <summary>
    /// Returns untouched if the group is already fading in. When animated, it lists the group,
    /// snaps alpha to 0, fades to 1 over 0.5 s after the delay, and springs the transform from
    /// scale 0.8 back to its current scale with an elastic ease. When not animated, it sets alpha
    /// to 1 at once without listing the group.
    /// </summary>
    private void ShowCanvasGroupAnimated(CanvasGroup canvasGroup, bool animated = false, float delay = 0)
    {
        if (animatingCanvasGroups.Contains(canvasGroup))
        {
            // Already in Animation
            return;
        }
        if (animated)
        {
            animatingCanvasGroups.Add(canvasGroup);
            canvasGroup.alpha = 0;
            float duration = 0.5f;

            canvasGroup.DOFade(1, duration).SetDelay(delay).OnComplete(() =>
            {
                animatingCanvasGroups.Remove(canvasGroup);
            });
            canvasGroup.gameObject.transform.DOScale(0.8f, duration).From().SetEase(Ease.OutElastic).SetDelay(delay);
        }
        else
        {
            canvasGroup.alpha = 1;
        }
    }

    /// <summary>
    /// DOKill targets only the canvas group, so a running show fade stops, but the scale tween on
    /// its transform keeps going. Animated hides fade to 0 over 0.2 s after the delay and then run
    /// the callback. Instant hides set alpha to 0 and never run the callback.
    /// </summary>
    private void HideCanvasGroupAnimated(CanvasGroup canvasGroup, bool animated = false, float delay = 0, TweenCallback OnAnimationComplete = null)
    {
        if (animatingCanvasGroups.Contains(canvasGroup))
        {
            // Still showing: stop the show's fade so that it does not undo the hide
            canvasGroup.DOKill();
            animatingCanvasGroups.Remove(canvasGroup);
        }

        if (animated)
        {
            float duration = 0.2f;
            canvasGroup.DOFade(0, duration).SetDelay(delay).OnComplete(() =>
            {
                // Removing a group that was never listed does nothing, so this is harmless after
                // an unanimated show.
                animatingCanvasGroups.Remove(canvasGroup);

                if (OnAnimationComplete != null)
                {
                    OnAnimationComplete();
                }
            });
        }
        else
        {
            canvasGroup.alpha = 0;
        }
    }

    #endregion

    #region Directions

    private void ShowMovementDirections(bool animated, float delay = 0)
    {
        currentDirections = Directions.movement;
        ShowCanvasGroupAnimated(tutorialUIController.movementDirectionsCanvasGroup, animated, delay);
    }

    private void HideMoveDirations(bool animated, float delay = 0)
    {
        HideCanvasGroupAnimated(tutorialUIController.movementDirectionsCanvasGroup, animated, delay);
    }

    private void ShowConesDirections(bool animated, float delay = 0)
    {
        currentDirections = Directions.cones;
        ShowCanvasGroupAnimated(tutorialUIController.conesDirectionsCanvasGroup, animated, delay);
    }

    private void HideConesDirections(bool animated, float delay = 0)
    {
        HideCanvasGroupAnimated(tutorialUIController.conesDirectionsCanvasGroup, animated, delay);
    }

    /// <summary>
    /// The stage switches to savePedo immediately, so Update starts draining while the panel still
    /// waits out its delay (1.5 s when PlayerDidUseTrafficCones calls it). It also spawns one
    /// pedestrian through direction -1 and one car in lane 0 at speed 10.
    /// </summary>
    private void ShowSavePedoDirections(bool animated, float delay = 0)
    {
        currentDirections = Directions.savePedo;

        ShowCanvasGroupAnimated(tutorialUIController.savePedestriansCanvasGroup, animated, delay);

        //spawn pedo
        addPedestrianInDirection(-1);

        //spawn car
        trafficController.carSpeed = 10;
        trafficController.addCarInLane(0);
    }

    private void HideSavePedoDirections(bool animated, float delay = 0)
    {
        HideCanvasGroupAnimated(tutorialUIController.savePedestriansCanvasGroup, animated, delay);
    }

    private void ShowHealthBarDirections(bool animated, float delay = 0)
    {
        currentDirections = Directions.health;
        ShowCanvasGroupAnimated(tutorialUIController.healthBarDirectionsCanvasGroup, animated, delay);
    }

    /// <summary>
    /// Unanimated: hides the panel at once and skips both the button tween and the callback.
    /// Animated: the start button springs from scale 0.8 over 0.8 s, and the panel fades over 0.2 s
    /// starting 0.3 s after the delay, running onAnimationComplete at the end. This fade does not
    /// go through animatingCanvasGroups.
    /// </summary>
    private void HideHealthBarDirections(bool animated, float delay = 0, TweenCallback onAnimationComplete = null)
    {
        if (animated == false)
        {
            HideCanvasGroupAnimated(tutorialUIController.healthBarDirectionsCanvasGroup, false, 0);
            return;
        }
        Button button = tutorialUIController.startButton;
        button.gameObject.transform.DOScale(0.8f, 0.8f).From().SetEase(Ease.OutElastic).SetDelay(delay);

        tutorialUIController.healthBarDirectionsCanvasGroup.DOFade(0, 0.2f).SetDelay(delay + 0.3f).OnComplete(onAnimationComplete);
    }

    #endregion

    /// <summary>
    /// The count of 4 set here is what CarDidPassPlayer counts down before the cones stage opens.
    /// </summary>
    private void SpawnMovementCars()
    {
        trafficController.AddCarsInAllLanesForTutorial();
        stoppingCarsDirectionCarsLeft = 4;
    }

    /// <summary>
    /// Only the first move in the movement stage acts, because the stage switches to stoppingCar
    /// before the cars spawn, so later moves fall through.
    /// </summary>
    private void PlayerWillMove()
    {
        if (currentDirections == Directions.movement)
        {
            currentDirections = Directions.stoppingCar;
            SpawnMovementCars();
        }
    }

    /// <summary>
    /// Only in the cones stage: the cones panel fades out over 0.2 s, and the save panel fades in
    /// after 1.5 s.
    /// </summary>
    private void PlayerDidUseTrafficCones()
    {
        if (currentDirections == Directions.cones)
        {
            HideCanvasGroupAnimated(tutorialUIController.conesDirectionsCanvasGroup, true);
            ShowSavePedoDirections(true, 1.5f);
        }
    }

    /// <summary>
    /// Decrements on every passing car in any stage. Only an exact 0 triggers the switch: the cones
    /// panel appears after 1 s and the movement panel fades after 0.5 s. Later passes take the
    /// count below 0 without firing again.
    /// </summary>
    private void CarDidPassPlayer(CarController carController)
    {
        stoppingCarsDirectionCarsLeft--;
        if (stoppingCarsDirectionCarsLeft == 0)
        {
            ShowConesDirections(true, 1);
            HideMoveDirations(true, 0.5f);
        }
    }

    /// <summary>
    /// Only in savePedo: refills the bar to 100. ShowHealthBarDirections sets the stage to health,
    /// which ends Update's drain.
    /// </summary>
    private void PedestrianSaved(Pedestrian pedestrian, PedestrianController pedoController)
    {
        if (currentDirections == Directions.savePedo)
        {
            healthBarController.percentFull = 100;
            HideSavePedoDirections(true);
            ShowHealthBarDirections(true);
        }
    }

    /// <summary>
    /// Direction -1 gives x = left bound + 5 and z = 2. Any other value gives x = right bound − 5
    /// and z = 3. Velocity x is direction × 2, so -1 moves at (-2, 0, 0). For example, a left bound
    /// of -20 starts the pedestrian at (-15, 0, 2).
    /// </summary>
    private void addPedestrianInDirection(int direction)
    {
        float left_right_z;
        float x;

        if (direction == -1)
        {
            x = worldGen.getLeftBound() + 5f;
            left_right_z = 2;
        }
        else
        {
            x = worldGen.getRightBound() - 5f;
            left_right_z = 3;
        }

        Vector3 pedestrianPos = new Vector3(x, 0, left_right_z);

        Pedestrian pedestrian = Pedestrian.NewYorkEddy();

        GameObject model = PrefabFetcher.instance.PrefabForTag(pedestrian.tag);
        GameObject pedoObj = GameObject.Instantiate(model);
        pedoObj.transform.position = pedestrianPos;
        pedoObj.tag = "Pedestrian";

        PedestrianController pedoController = pedoObj.GetComponent<PedestrianController>();
        pedoController.SetPedestrian(pedestrian);

        pedoController.SetVelocity(new Vector3(direction * 2, 0, 0));
    }

    /// <summary>
    /// The finish event fires only after the health panel's fade completes, and only if a listener
    /// is attached.
    /// </summary>
    public void OnStartButtonTouched()
    {
        HideHealthBarDirections(true,0,delegate
        {
            if (OnTutorialFinish != null)
            {
                OnTutorialFinish(this);
            }
        });
    }

    /// <summary>
    /// none is the value before Start runs.
    /// </summary>
    private enum Directions
    {
        none,
        movement,
        stoppingCar,
        cones,
        savePedo,
        health,
    }

}
