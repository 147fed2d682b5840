/*
 * Declares data for loot-box gifts: a gift-type enum and serializable classes that each pair a
 * PlayerPrefs-style key with either a min/max amount range or a weapon index. GameGifts groups one
 * entry per kind so all of them can be edited together in the Inspector.
 */
using UnityEngine;
using System;

namespace LootBox
{
    public enum GiftType { DigitalCurrency, GameWeapon, GameGrenade, Health }

    [Serializable]
    public class GameCurrency
    {
        public string gameCurrencyKey;
        public int min_CurrenyLimit;
        public int max_CurrencyLimit;       
    }

    [Serializable]
    public class GameWeapon
    {
        public string gameWeaponKey;
        public int weaponIndex;      
    }

    [Serializable]
    public class GameGrenade
    {
        public string gameGrenadeKey;
        public int min_GrenadeLimit;
        public int max_GrenadeLimit;       
    }

    [Serializable]
    public class GameGifts
    {
        /// <summary>
        /// Holds one entry for every gift kind; no field here links an entry to GiftType.
        /// </summary>
        public GameCurrency digitalCurrency;
        public GameWeapon weapon;
        public GameGrenade grenade;
        public PlayerHealth health;


    }
    [Serializable]
    public class PlayerHealth
    {
        public string playerHealthKey;
        public int min_LimitHealth;
        public int max_LimitHealth;

    }
}
