/*
 * Plain classes whose public fields mirror the config JSON. The instance getter parses it on first
 * use and keeps the result in a static field for later calls.
 */
using System.Collections.Generic;
using UnityEngine;

// The game's tables, read once from Resources/XGameConfigs.json.
public class XGameConfigs
{
    public enum PriceType
    {
        CQB,
        Diamond,
    }

    public class Price
    {
        public PriceType priceType;
        public int price;
    }

    public class Car
    {
        public Price unlockPrice;
    }

    public class Match
    {
        public int needCarIdx;
    }

    public class MatchLevel
    {
        public int saleCarIdx;
        public float saleCarOldPrice;
        public float saleCarNewPrice;
        public Match[] matches;
    }

    public class Achievement
    {
        public int needStar;
    }

    static XGameConfigs loaded;

    public static XGameConfigs instance
    {
        get
        {
            if (loaded == null)
            {
                // Parsed only while loaded is null, so later reads share one object; a missing
                // resource makes Load return null, and reading .text then throws.
                loaded = JsonUtility.FromJson<XGameConfigs>(Resources.Load<TextAsset>("XGameConfigs").text);
            }
            return loaded;
        }
    }

    public List<Car> cars;
    public MatchLevel[] matchLevels;
    public Achievement[] achievements;
}
