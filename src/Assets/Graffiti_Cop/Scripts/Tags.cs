/*
 * Central string constants for Unity tag names, used with calls such as FindGameObjectWithTag so
 * that every lookup spells a tag the same way. Each value must match a tag defined in the project
 * exactly, including case, because FindGameObjectWithTag throws for an undefined tag. Field names
 * differ from their values in places, such as crossguard holding "CrossGuard", so the value is
 * what counts when matching the editor.
 */
using UnityEngine;

/// <summary>
/// Commonly used tags names
/// </summary>
public class Tags
{
    public const string world = "World";
    public const string healthBar = "HealthBar";
    public const string uiCanvas = "UICanvas";
    public const string mainMenuUICanvas = "MainMenuUICanvas";
    public const string gameplayUI = "GameplayUI";
    public const string ammoUI = "AmmoUI";
    public const string crossguard = "CrossGuard";
    public const string trafficBarrier = "TrafficBarrier";
    public const string trafficController = "TrafficController";
    public const string sceneController = "SceneController";
    public const string gameController = "GameController";

    public const string car = "Car";
    public const string pedestrian = "Pedestrian";
    public const string statue = "Statue";
    public const string PowerUp = "PowerUp";
    public const string CoinPickUp = "CoinPickUp";
    public const string trafficConeBombCollider = "TrafficConeBombCollider";
    public const string titleLogo = "TitleLogo";
    public const string marqueeText = "MarqueeText";
    public const string biplane = "Biplane";
    public const string playerModel = "PlayerModel";
}
