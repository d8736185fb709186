/*
 * Applies a Weather to the scene as a persistent singleton: ambient light, rain, hell and night
 * objects, the directional light and the skybox, then raises OnWeatherChanged. CycleWeather
 * chooses the next weather from the always-day, sunset or night abilities, or at random among
 * three presets. The hell and drunk power-ups swap in a temporary weather and keep the one in
 * force to restore when they end. SetWeather uses the rain and hell objects created in Start, so
 * it only works after Start has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeatherManager : MonoBehaviour {

    public static WeatherManager instance;


    public delegate void WeatherChangedDelegate(Weather weather);
    public static event WeatherChangedDelegate OnWeatherChanged;

    public GameObject rainPrefab;
    public GameObject nightTimePrefab;
    public GameObject directionalLightPrefab;

    public Material skyboxMaterialDay;
    public Material skyboxMaterialSunset;
    public Material skyboxMaterialNight;

    private Weather weather;
    private GameObject nightObjects;
    private GameObject directionalLight;
    private GameObject rain;
    private GameObject hell;

    private Weather previousWeather;

    private void Awake()
    {
        // Singelton Setup
        if(instance != null)
        {
            Destroy(this);
            // Returning here stops a duplicate from instantiating a second set of night objects
            // and directional light.
            return;
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this);
        }

        nightObjects = GameObject.Instantiate(nightTimePrefab);
        directionalLight = GameObject.Instantiate(directionalLightPrefab);
    }

    void Start () {
        hell = GameObject.Instantiate(PrefabFetcher.instance.hellFab);
        rain = GameObject.Instantiate(rainPrefab);

        // Parents the rain to the main camera so it moves with the view. This needs a camera
        // tagged MainCamera, since Camera.main is null otherwise.
        rain.transform.SetParent(Camera.main.transform);
    }

    private void OnEnable()
    {
        PowerUpController.OnPowerUpStarted += OnPowerUpStarted;
        PowerUpController.OnPowerUpEnded += OnPowerUpEnded;
        SpecialAbilityManager.OnSpecialAbilitiesUpdated += OnSpecialAbilitiesUpdated;
    }

    private void OnDisable()
    {
        PowerUpController.OnPowerUpStarted -= OnPowerUpStarted;
        PowerUpController.OnPowerUpEnded -= OnPowerUpEnded;
        SpecialAbilityManager.OnSpecialAbilitiesUpdated -= OnSpecialAbilitiesUpdated;
    }

    /// <summary>
    /// Re-cycles when the current weather is hell or the hell ability is on, but only once some
    /// weather has been set. Example: turning hell off while in hell weather makes CycleWeather
    /// apply a normal preset, because SetWeather no longer overrides it.
    /// </summary>
    private void OnSpecialAbilitiesUpdated(SpecialAbilityManager abilityManager)
    {
        if((weather != null && weather.hell) || SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityHellOnEarth) )
        {
            // Set the weather only if we are in a weather state

            // This sets it to hell if  we select hell somewhere else
            if (weather != null) CycleWeather();
        }

    }

    public Weather GetWeather()
    {
        return weather;
    }

    /// <summary>
    /// While the hell ability is on, any non-hell weather, drunk included, is replaced by
    /// Weather.Hell(). The parameter itself is reassigned, so the stored and broadcast weather is
    /// the hell one.
    /// </summary>
    public void SetWeather(Weather weather)
    {
        // Hell special ability
        if(SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityHellOnEarth) && weather.hell == false)
        {
            weather = Weather.Hell();
        }

        this.weather = weather;
        //set the color and intensity
        RenderSettings.ambientLight = weather.ambientLightColor;
        // Both ambient values come straight from the preset, e.g. 1.0 for day and 2 for sunset.
        RenderSettings.ambientIntensity = weather.ambientLightIntensity;

        //activate or deactivate our lights

        //rain
        rain.SetActive(weather.raining);

        //hell
        hell.SetActive(weather.hell);

        //night objects
        if (weather.timeOfDay == Weather.TimeOfDay.day)
        {
            //headlights
            if (nightObjects != null) nightObjects.SetActive(false);
        }
        else
        {
            if (nightObjects != null) nightObjects.SetActive(true);//headlights
        }

        //the skybox
        directionalLight.SetActive(weather.timeOfDay.Equals(Weather.TimeOfDay.day));
        // The directional light is on only by day. The skybox starts as the day material, and each
        // of the three TimeOfDay values then picks its own.
        Material skybox = skyboxMaterialDay;
        if (this.weather.timeOfDay == Weather.TimeOfDay.day)
        {
            skybox = skyboxMaterialDay;
        }
        else if (this.weather.timeOfDay == Weather.TimeOfDay.sunset)
        {
            skybox = skyboxMaterialSunset;
        }
        else if (this.weather.timeOfDay == Weather.TimeOfDay.night)
        {
            skybox = skyboxMaterialNight;
        }
        RenderSettings.skybox = skybox;

        // Events
        if (OnWeatherChanged != null) OnWeatherChanged(this.weather);
    }

    /// <summary>
    /// previousWeather holds whatever was in force, which is null if no weather was set yet. A
    /// second hell or drunk start before the first ends overwrites it with the temporary weather.
    /// </summary>
    private void OnPowerUpStarted(PowerUp powerUp)
    {
        if (powerUp == PowerUp.hell)
        {
            //save the weather so we can replace it
            previousWeather = GetWeather();

            SetWeather(Weather.Hell());
        }
        else if (powerUp == PowerUp.drunk)
        {
            //save the weather so we can replace it
            previousWeather = GetWeather();

            SetWeather(Weather.Drunk(previousWeather));
        }

    }

    /// <summary>
    /// The always-day, sunset and night abilities are checked in that order, so only the first
    /// enabled one applies. Otherwise one of three presets is chosen through PickRandom.
    /// </summary>
    public void CycleWeather()
    {
        List<Weather> weatherList = new List<Weather>();
        
        if (SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityAlwaysDay))
        {
            weatherList.Add(Weather.DayTime());
        } 
        else if (SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityAlwaysSunset))
        {
            weatherList.Add(Weather.Sunset());
        }
        else if (SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityAlwaysNight))
        {
            weatherList.Add(Weather.NightTime());
        }
        else
        {
            weatherList.Add(Weather.DayTime());
            weatherList.Add(Weather.NightTime());
            weatherList.Add(Weather.Sunset());
        }

        SetWeather(weatherList.PickRandom());
    }

    /// <summary>
    /// Restores the stored weather through SetWeather, which applies the hell-ability override
    /// again if that ability is on.
    /// </summary>
    private void OnPowerUpEnded(PowerUp powerUp)
    {
        if (powerUp == PowerUp.hell)
        {
            //return weather to previous values
            SetWeather(previousWeather);
        }
        else if (powerUp == PowerUp.drunk)
        {
            //return weather to previous values
            SetWeather(previousWeather);
        }
    }
}
