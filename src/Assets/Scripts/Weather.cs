/*
 * Describes a weather state: time of day, rain, a hell flag, and ambient light colour and
 * intensity. Static factories build each preset, and WeatherManager applies them to the scene.
 */
using UnityEngine;

public class Weather
{
    public TimeOfDay timeOfDay;
    public bool raining;
    public bool hell;

    public Color ambientLightColor;
    public float ambientLightIntensity;

    public enum TimeOfDay { day, sunset, night }

    public static Weather DayTime()
    {
        Weather weather = new Weather();
        weather.timeOfDay = TimeOfDay.day;
        weather.raining = false;
        weather.ambientLightColor = new Color(0.65f, 0.65f, 0.65f);
        weather.ambientLightIntensity = 1.0f;

        return weather;
    }

    public static Weather NightTime()
    {
        Weather weather = new Weather();
        weather.timeOfDay = TimeOfDay.night;
        weather.raining = true;
        weather.ambientLightColor = new Color(0.11f, 0.04f, 0.04f);
        weather.ambientLightIntensity = 1f;

        return weather;
    }

    public static Weather Sunset()
    {
        Weather weather = new Weather();
        weather.timeOfDay = TimeOfDay.sunset;
        weather.raining = false;
        weather.ambientLightColor = new Color(0.21f, 0.059f, 0.024f);
        weather.ambientLightIntensity = 2f;

        return weather;
    }

    /// <summary>
    /// Uses the sunset time of day, so HeadLightsEnabled is true. It leaves raining at its default
    /// of false.
    /// </summary>
    public static Weather Hell()
    {
        Weather weather = new Weather();
        weather.timeOfDay = TimeOfDay.sunset;
        weather.ambientLightColor = Color.red;
        weather.ambientLightIntensity = 0.5f;
        weather.hell = true;
        return weather;
    }

    /// <summary>
    /// Copies the time of day and rain from the given weather but not the hell flag, so passing a
    /// hell weather yields hell false. The argument must not be null.
    /// </summary>
    public static Weather Drunk(Weather originalWeather)
    {
        Weather weather = new Weather();
        weather.timeOfDay = originalWeather.timeOfDay;
        weather.ambientLightColor = Color.yellow;
        weather.ambientLightIntensity = 0.5f;

        weather.raining = originalWeather.raining;
        return weather;
    }
    /// <summary>
    /// True for both sunset and night.
    /// </summary>
    public bool HeadLightsEnabled()
    {
        return timeOfDay != TimeOfDay.day;
    }
}
