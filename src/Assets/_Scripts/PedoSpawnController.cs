/*
 * Runs one persistent spawner that decides which pedestrian appears next. Start indexes the roster
 * from Pedestrian.AllPedos by tag, and UpdatePedoProbabilities turns a games-played count into
 * per-tag weights for the weighted randomizer. SpawnPedo then draws a tag from those weights and
 * returns the matching shared roster object, so it needs Start to have run first.
 * TestProbabilities replays 100 simulated games to log how the spread of draws develops.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PedoSpawnController : MonoBehaviour {
    public static PedoSpawnController instance;
    private List<Pedestrian> allPedestrians;
    private Dictionary<string,Pedestrian> allPedestriansDictionary;
    private Dictionary<object, float> probabilities;
    private List<ProbabilityBucket> buckets;
    WeightedRandomizer defaultGamePedoWeightedRandomizer = new WeightedRandomizer();

    /// <summary>
    /// Singleton: any later copy destroys only its own component (Destroy(this), not its
    /// GameObject), and the first copy survives scene loads.
    /// </summary>
    void Awake() {
        if (instance != null){
            Destroy(this);
        }

        else{
            instance = this;
            DontDestroyOnLoad(this);
        }
    }

    void Start () {
        allPedestrians = Pedestrian.AllPedos();
        allPedestriansDictionary = new Dictionary<string, Pedestrian> ();
        // Separate from Pedestrian's own tag index, but built over the same shared objects.
        for (int i = 0; i < allPedestrians.Count; i++) {
            var pedo = allPedestrians[i];
            allPedestriansDictionary[pedo.tag] = pedo;
        }
    }

    /// <summary>
    /// The tag at index i gets weight 20 when i &lt; 20 + gamesPlayed, else 1. At gamesPlayed 0,
    /// indexes 0–19 weigh 20, the other 34 weigh 1, and Satan drops to 0, for a total of 433, so
    /// each common pedestrian comes up about 4.6% of the time. From 34 games on, every tag except
    /// Satan weighs 20.
    /// </summary>
    public void UpdatePedoProbabilities(int gamesPlayed) {
       // Entries must match Pedestrian tag values exactly, and their position decides their
       // weight.
       List<string> pedoTags = new List<string> () {
            "Chelsea", "Skip", "Wyatt", "EmilioAirhard", "Eugene", "SpecialAgentFergusonNerdy", 
            "CandiiFoxxx", "ChudBrumley", "Dobbs", "DrTamblyn", "Ken", "JamesonBourned", "Scooter Pelligrino", "Henrietta", 
            "BadMimie", "MsCooperSmith", "Kathy",
            "GnarelyCharlie", "FannyWideBottom", "KatyaCoolridge", "AnimeHammond", "Georgina", "DreamyPeaches", 
            "RobinCruelmeister", "Murph", "KarateFrank",
            "DunksWorthington", "LindonPoots", "chesterButtmeat", "HankKojima", "attayboyJones", "billyStriker", 
            "Satan", "SallyLucyHopScotch","rufusPacman", "Keith","Burt", 
            "senatorBiggs", "Andy", "ButchWoodmouth", "FerrariCarThiefMcCarthy", "lanceUnderboob",
            "CoyoteSlim", "NewYorkEddy", "DeltaBravoCooper", "FatherBlade", "JoeHuman", "HansMiceburger", 
            "ScoobyMcBride", "MannySlender", "GhandiJesus", "AnnieRichter", "LutherSloat", "CumpstonMundt"
        };

        // A fresh dictionary is built on each call, so earlier weights never carry over. Keys are
        // tag strings stored as object, which is why picks are cast back to string.
        probabilities = new Dictionary<object, float>();
        int normalPedCount = 20;
        for(int i = 0; i < pedoTags.Count; i++){
            string tag = pedoTags[i];
            bool isUnique = i < normalPedCount + gamesPlayed;
            probabilities[tag] = isUnique ? normalPedCount : 1;
        }
        //Satan never spawns in default game mode
        probabilities["Satan"] = 0;
        defaultGamePedoWeightedRandomizer.SetWeightedElements(probabilities);
    }

    /// <summary>
    /// Runs UpdatePedoProbabilities for games 0 to 99 with 20 draws each, 2000 in all. It counts
    /// draws per tag and records, after each game's last draw, how many distinct tags have appeared
    /// so far. It leaves the game-99 weights in place, so call UpdatePedoProbabilities again before
    /// real spawning.
    /// </summary>
    public void TestProbabilities(){

        Dictionary<string, int> pedoCount = new Dictionary<string, int> ();

        int normalPedCount = 20;
        int totalAttemptCount = 100;

        int totalPedoCount = normalPedCount * totalAttemptCount;
        List<int> pedoCountMilestone = new List<int>();
        for(int i = 0; i < totalAttemptCount; i ++){
            pedoCountMilestone.Add((i+1)*normalPedCount);
        }

        Dictionary<int, int> pedoSpawnFrequency = new Dictionary<int, int> ();
        for(int i = 0; i < totalAttemptCount; i++){
            UpdatePedoProbabilities(i);
            for(int j = 1; j <= normalPedCount; j++){
                string tag = (string)defaultGamePedoWeightedRandomizer.PickElement ();
                int tagCount = 0;
                pedoCount.TryGetValue (tag, out tagCount);
                tagCount++;
                pedoCount [tag] = tagCount;
                // j runs from 1 to 20, so draws 20, 40, …, 2000 land on each game's final draw,
                // matching the milestones.
                int absoluteIndex = i * normalPedCount + j;
                if (pedoCountMilestone.Contains (i * normalPedCount + j)) {
                    pedoSpawnFrequency [absoluteIndex] = pedoCount.Keys.Count;
                }
            }
        }

        List<Pedestrian> pedos = Pedestrian.AllPedos();
        string finalString = string.Empty;
        foreach (Pedestrian pedo in pedos) {
            int currentPedoCount;
            // A tag that was never drawn keeps TryGetValue's default of 0.
            pedoCount.TryGetValue (pedo.tag, out currentPedoCount);
            string currentPedoCountString = "None";
            currentPedoCountString = currentPedoCount.ToString ();
            string statString = pedo.displayName + " " + currentPedoCountString;
            finalString = finalString + statString + "\n";
        }

        int totalPedosCount = Pedestrian.AllPedos ().Count;
        foreach (int milestone in pedoCountMilestone) {
            string spawnMilestoneString = "pedos generated: " + milestone.ToString () + " uniques: " + pedoSpawnFrequency [milestone].ToString () + "/" + totalPedosCount.ToString ();
            finalString = finalString + spawnMilestoneString + "\n";
        }

        Debug.Log (finalString);
    }

    /// <summary>
    /// Hell mode returns a new Satan object rather than the roster's. Otherwise the result is the
    /// shared roster instance, so any change made to it persists across spawns.
    /// </summary>
    public Pedestrian SpawnPedo(float time, List<string> collectionHistory, List<string> sessionHistory,bool hellMode){

        if (hellMode) {
            return Pedestrian.Satan ();
        }

        string pedoTag = (string)defaultGamePedoWeightedRandomizer.PickElement ();
        return allPedestriansDictionary[pedoTag];
    }
}
/// <summary>
/// Plain holder for a min–max range together with an identifier and an attached object.
/// </summary>
public class ProbabilityBucket{
    public float min;
    public float max;
    public string identifier;
    public System.Object obj;
}
