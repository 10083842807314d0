using UnityEngine;

//Store player data such as health, food, water, temp
//Using floats here to preserve precision
public static class PlayerData
{
    /// <summary>
    /// These are shared static values: a change here applies to every player in the process.
    /// </summary>
    public static float playerHeight = 1f;
    public static float maxHealth = 100f;
    public static float baseSpeed = 1f;

    public static float basePlayerTemp = 80.0f;
    public static float coldDamageTemp = 0.2f;
    public static float baseHealRate = 0.05f;
    public static float baseColdDamageRate = 0.05f;
    //Flat reduction on cold damage if near active fire
    public static float coldDamageReductionNearFire = 0.5f;

    //Initialize wet damage rate, triggered when we are wet in the rain
    public static float dryRate = 1f;
    public static float dryRateFire = 5f;
    public static float addWetRate = 2f;

    //8 minutes wet time
    public static float maxWetTimer = 60f * 8f * 10;

    public static float startingHealth = 100f;
    public static float startingTemperature = 80f;
    public static float startingFood = 100f;
    public static float startingWater = 100f;

    public static float respawnHealth = 80f;
    public static float respawnTemperature = 80f;
    public static float respawnFood = 60f;
    public static float respawnWater = 60f;
    
    public static float maxFood = 100f;
    public static float maxWater = 100f;
    public static float maxStamina = 100f;

    //Drain percentage for food- number between 0 - 1 represents percentage per tick (tick = 0.5s)
    public static float foodDrainRate = 0.008f;

    public static float staminaDrainRate = 0.05f;

    /// <summary>
    /// Same units as the Vector3.Distance checks in PlayerCursor.
    /// </summary>
    public static float interactRange = 3f;

    public static int defaultInventorySize = 5;
    public static int defaultHotbarSize = 5;

}
