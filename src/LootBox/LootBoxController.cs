/*
 * A pickup box whose reward is fixed in Start, based on its serialized GiftType and the ranges in
 * GameGifts. When an object tagged Player enters the trigger, the box registers with its
 * LootBoxScreen if it is not yet opened. Leaving the trigger unregisters it. The screen later
 * binds GiveGiftToUser to its collect button. That method applies the reward, plays the opening
 * animation, and closes the screen.
 */
using UnityEngine;

namespace LootBox
{
    public class LootBoxController : MonoBehaviour
    {
        public GameGifts gifts;
        string giftKey;
        int giftValue;
        bool isOpened;

        [SerializeField]
        GiftType gift;
        [SerializeField]
        Sprite spr_gift;
        [SerializeField]
        Animator anim_Box;
        [SerializeField]
        LootBoxScreen looBoxScreen;

        void Awake() {
        }
       
        void Start()
        {
            InitBox();
        }

        public GiftType GetGiftType()
        {
            return gift;
        }
        /// <summary>
        /// The reward amount is rolled once per box. SetGiftAttributes takes an int, so the int
        /// overload of Random.Range is used, and its upper bound is exclusive: min 10 and max 50
        /// give 10..49.
        /// </summary>
        void InitBox()
        {
            switch (GetGiftType())
            {
                case GiftType.DigitalCurrency:
                    SetGiftAttributes(gifts.digitalCurrency.gameCurrencyKey, Random.Range(gifts.digitalCurrency.min_CurrenyLimit, gifts.digitalCurrency.max_CurrencyLimit));
                    break;
                case GiftType.GameWeapon:
                    SetGiftAttributes(gifts.weapon.gameWeaponKey, gifts.weapon.weaponIndex);
                    break;
                case GiftType.GameGrenade:
                    SetGiftAttributes(gifts.grenade.gameGrenadeKey, Random.Range(gifts.grenade.min_GrenadeLimit, gifts.grenade.max_GrenadeLimit));
                    break;
                case GiftType.Health:
                    SetGiftAttributes(gifts.health.playerHealthKey,Random.Range(gifts.health.min_LimitHealth,gifts.health.max_LimitHealth));
                    break;
            }
        }

        void SetGiftAttributes(string key, int val)
        {
            this.giftKey = key; giftValue = val;
        }

        public void GiveGiftToUser()
        {
            // Set first, so a later trigger entry sees the box as opened and does not register it
            // again.
            isOpened = true;
            PlayOpenBoxAnimation();
            switch (GetGiftType())
            {
                case GiftType.DigitalCurrency:
                    // The currency case writes to the literal "CashEarned" key. The grenade case
                    // uses the stored giftKey.
                    GameConfiguration.SetVariableIntegerGameKeyValue("CashEarned",giftValue);
                    break;
                case GiftType.GameWeapon:
                    // For a weapon gift, giftValue is an index into weaponOrder. That weapon is
                    // marked as owned, and then the SelectWeapon coroutine is started on this
                    // component.
                    FindObjectOfType<FPSPlayer>().PlayerWeaponsComponent.weaponOrder[ giftValue].GetComponent<WeaponBehavior>().haveWeapon = true;
                    StartCoroutine( FindObjectOfType<FPSPlayer>().PlayerWeaponsComponent.SelectWeapon(giftValue, false, false));
                    break;
                case GiftType.GameGrenade:
                    GameConfiguration.SetVariableIntegerGameKeyValue(this.giftKey, giftValue);
                    break;
                case GiftType.Health:
                    FPSPlayer player = FindObjectOfType<FPSPlayer>();

                    // Health is capped at 100: at 80 hit points a gift of 30 gives 110, which is
                    // clamped to 100. At 100 or more, the gift value goes to the gameCashKey value
                    // instead.
                    if (player.hitPoints < 100)
                    {                        
                        player.hitPoints += giftValue;
                       
                        if (player.hitPoints > 100)
                        {
                            player.hitPoints = 100;
                        }

                    }
                    else
                    {
                        GameConfiguration.SetVariableIntegerGameKeyValue(GameConfiguration.gameCashKey, giftValue);
                    }

                    break;
            }

            // Closes the screen and clears its button listeners, so the reward cannot be collected
            // twice.
            FindObjectOfType<LootBoxScreen>().OnCancel();
        }
       void PlayOpenBoxAnimation()
        {
            this.anim_Box.enabled = true;
            // Hides the box's child particle effect and disables this component once the box is
            // opened.
            this.transform.GetComponentInChildren<ParticleSystem>().gameObject.SetActive(false);
            this.enabled = false;
        }
        public bool GetBoxStatus()
        {
            return isOpened;
        }
        void OnTriggerEnter(Collider col)
        {
            if(col.tag.Equals("Player"))
            {               
                // Only unopened boxes are offered on the screen.
                if (!GetBoxStatus())
                {
                    looBoxScreen.RegisterThisLootBox(this);
                }
            }
        }
        void OnTriggerExit(Collider col)
        {
            if (col.tag.Equals("Player"))
            {
                // Exiting always clears the screen's current box, whether or not it was opened.
                looBoxScreen.UnRegisterThisLootBox(this);
            }
        }

        public Sprite GetGiftSpr()
        {
            return this.spr_gift;
        }
    }
}
