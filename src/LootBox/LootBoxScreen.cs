/*
 * Drives the loot box UI for the box the player is standing at. RegisterThisLootBox shows the
 * screen and the open button. Pressing that button raises the static OpenBoxButton event for
 * outside listeners, which then call InitWatchVideoPanel or InitNoVideoPanel. VideoCompleted shows
 * the collect panel, bound to the current box's GiveGiftToUser. OnCancel and OnOK close the panels
 * and drop the dynamically added listeners.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LootBox
{
    public class LootBoxScreen : MonoBehaviour
    {
        [SerializeField]
        Button btn_OpenBox;

        [SerializeField]
        Button btn_WatchVideo;
        [SerializeField]
        Button btn_Cancel;
        [SerializeField]
        Button btn_CollectReward;
        [SerializeField]
        Button btn_OK;

        [SerializeField]
        Image img_Prize;

        [SerializeField]
        GameObject pnl_WatchVideo;
        [SerializeField]
        GameObject pnl_CollectReward;
        [SerializeField]
        GameObject pnl_NoVideo;

        LootBoxController currentLootBox;

        /// <summary>
        /// The event is null when nothing has subscribed, which is why OnOpenBox checks it before
        /// raising it.
        /// </summary>
        public static event System.Action OpenBoxButton;

        void Awake()
        {
            btn_OpenBox.onClick.AddListener(OnOpenBox);
            btn_Cancel.onClick.AddListener(OnCancel);
            btn_OK.onClick.AddListener(OnOK);
        }

        void OnOpenBox() {
            if (OpenBoxButton != null)
            {
                OpenBoxButton();
            }
        }

        /// <summary>
        /// Closes the no-video path: it clears the listeners and the current box, then hides the
        /// inner screen objects.
        /// </summary>
        void OnOK() {
            RemoveListeners();
            currentLootBox = null;
            GameConfiguration.SetGameObjectStatus(pnl_NoVideo, false);
            SetScreens(false);
        }

		/// <summary>
		/// Activates this object, not the child screens. SetScreens handles those.
		/// </summary>
		public void InitScreen() {
			GameConfiguration.SetGameObjectStatus (this.gameObject, true);
		}

		public void InitWatchVideoPanel(bool val, System.Action video)
        {
			if (val)
            {
                GameConfiguration.SetGameObjectStatus(pnl_WatchVideo, val);
                // A new listener is added on every call. Listeners are cleared only by OnCancel,
                // OnOK or RemoveListeners; otherwise repeated calls would stack and run the
                // callback several times.
                btn_WatchVideo.onClick.AddListener(() => { video(); });
            }
            GameConfiguration.SetGameObjectStatus(btn_OpenBox.gameObject,false);
            SetScreens(true);
        }

        public void InitNoVideoPanel(bool val) {
            if (val)
            {
                // Hides Cancel so that OK is the only way out of the no-video panel.
                GameConfiguration.SetGameObjectStatus(btn_Cancel.gameObject, false);
                GameConfiguration.SetGameObjectStatus(pnl_NoVideo, val);
            }
            GameConfiguration.SetGameObjectStatus(btn_OpenBox.gameObject, false);
            SetScreens(true);
        }

        /// <summary>
        /// When val is false, the method changes nothing.
        /// </summary>
        public void InitCollectRewardPanel(bool val , Sprite spr, System.Action reward)
        {
            if (val)
            {
                img_Prize.sprite = spr;
                btn_CollectReward.onClick.AddListener(() => { reward(); });
                GameConfiguration.SetGameObjectStatus(pnl_WatchVideo, false);
                GameConfiguration.SetGameObjectStatus(pnl_CollectReward, val);
            }


        }

        /// <summary>
        /// Removes the callbacks before hiding, so the next box shown cannot trigger the previous
        /// box's video or reward.
        /// </summary>
        public void OnCancel()
        {
            btn_WatchVideo.onClick.RemoveAllListeners();
            btn_CollectReward.onClick.RemoveAllListeners();
            GameConfiguration.SetGameObjectStatus(pnl_WatchVideo, false);
            GameConfiguration.SetGameObjectStatus(pnl_CollectReward, false);

            GameConfiguration.SetGameObjectStatus(this.gameObject, false);
        }

        public void RemoveListeners()
        {
            btn_CollectReward.onClick.RemoveAllListeners();
            btn_WatchVideo.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// A later registration replaces the current box. Only one box is held at a time.
        /// </summary>
        public void RegisterThisLootBox(LootBoxController box)
        {
            InitScreen();
            this.btn_OpenBox.gameObject.SetActive(true);
            this.currentLootBox = box;
        }

        /// <summary>
        /// Clears the current box no matter which box is passed in.
        /// </summary>
        public void UnRegisterThisLootBox(LootBoxController box)
        {
            this.btn_OpenBox.gameObject.SetActive(false);
            this.currentLootBox = null;
        }

        /// <summary>
        /// Does nothing if no box is registered, for example after the player has walked away.
        /// </summary>
        public void VideoCompleted()
        {
            MonoBehaviour.print("in complete function");
            //reward panel will be initialized here
            if(currentLootBox)
            InitCollectRewardPanel(true, currentLootBox.GetGiftSpr(), currentLootBox.GiveGiftToUser);
        }

        /// <summary>
        /// Toggles the first child and that child's own first child. The root object's active state
        /// is left unchanged.
        /// </summary>
        void SetScreens(bool val)
        {
            GameConfiguration.SetGameObjectStatus(this.transform.GetChild(0).gameObject, val);
            GameConfiguration.SetGameObjectStatus(this.transform.GetChild(0).GetChild(0).gameObject, val);
        }
    }
}
