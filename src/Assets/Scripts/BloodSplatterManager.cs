/*
 * Keeps one persistent manager that spawns blood splatter decals and optional track decals,
 * capping each kind at a maximum count. The first instance becomes the shared one and survives
 * scene loads with its container; later copies destroy themselves. Each kill adds a splatter and
 * sometimes a track, and CleanUp destroys everything spawned.
 */
using UnityEngine;
using System.Collections.Generic;

public class BloodSplatterManager : MonoBehaviour
{
	public static BloodSplatterManager instance;
	public GameObject splatterPrefab;
	public GameObject bloodTracksPrefab;

	public int maxSplatters;
	public int maxTracks;

	public Material[] splatterMaterials;

	WorldGenerator world;
	List<GameObject> bloodSplatters;
	List<GameObject> bloodTracks;
	GameObject splatterContainer;

	void Awake()
	{
		splatterContainer = new GameObject("BloodSplatters");

		if (instance != null)
		{
			Destroy(this);
		}
		else
		{
			instance = this;
			DontDestroyOnLoad(this);
			// The container holds every spawned decal, so keeping it across loads keeps the decals
			// too.
			DontDestroyOnLoad(splatterContainer);
		}
	}

	public void CleanUp()
	{
		foreach (var splatter in bloodSplatters)
		{
			Destroy(splatter);
		}
		foreach (var track in bloodTracks)
		{
			Destroy(track);
		}

		bloodSplatters = new List<GameObject>();
		bloodTracks = new List<GameObject>();
	}

	// Use this for initialization
	void Start () 
	{
		world = GameObject.FindGameObjectWithTag("World").GetComponent<WorldGenerator>();
		bloodSplatters = new List<GameObject>();
		bloodTracks = new List<GameObject>();

	}

	private Material RandomSplatterMaterial()
	{
		return splatterMaterials[Random.Range(0, splatterMaterials.Length)];
	}
	
	public void AddSplatAtPedoKillPosition(Bounds pedoBounds, Bounds carBounds, float rotation)
	{
		var splatter = Instantiate(splatterPrefab);
		splatter.transform.SetParent(splatterContainer.transform);

		bloodSplatters.Add(splatter);

		// Oldest-first eviction: with maxSplatters 3, the fourth splatter destroys the first.
		if (bloodSplatters.Count > maxSplatters)
		{
			var oldestSplatter = bloodSplatters[0];
			bloodSplatters.RemoveAt(0);
			Destroy(oldestSplatter);
		}

		splatter.GetComponent<MeshRenderer>().material = RandomSplatterMaterial();

		var splatterPos = pedoBounds.center;
		// Height is fixed just above the ground rather than taken from the bounds.
		splatterPos.y = 0.1f;


		splatter.transform.position = splatterPos;
		splatter.transform.rotation = Quaternion.Euler(new Vector3(0, rotation, 0));

		// Random.value lies in 0 to 1, so roughly 60% of splatters also get tracks.
		bool hasTracks = Random.value > 0.4f;
		if (hasTracks)
		{
			var trackSplatter = Instantiate(bloodTracksPrefab);
			trackSplatter.transform.SetParent(splatterContainer.transform);

			bloodTracks.Add(trackSplatter);

			if (bloodTracks.Count > maxTracks)
			{
				var oldestTrack = bloodTracks[0];
				bloodTracks.RemoveAt(0);
				Destroy(oldestTrack);
			}

			var trackSplatterPos = carBounds.center;
			trackSplatterPos.y = carBounds.min.y;
			// Tracks sit at the car's bottom, 2 units past its far z edge.
			trackSplatterPos.z = carBounds.max.z + 2;

			trackSplatter.transform.position = trackSplatterPos;
		}
	}
}
