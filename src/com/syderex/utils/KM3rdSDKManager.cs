/*
 * Forwards game analytics to Umeng: Start begins a session with the key and channel from
 * KMGlobalVar, and the public GA methods send level, payment, gold, jade and share events. Most of
 * these methods return at once when KMGlobalVar.isMobile is false, so editor and desktop runs send
 * nothing. GASendALiveMessage and the two bonus methods call Umeng without that check.
 */
using UnityEngine;
namespace com.syderex.utils
{
    public class KM3rdSDKManager : MonoBehaviour
    {

        public enum ESocialPlatform{
		    Facebook,
		    Twitter
	    };

        private static KM3rdSDKManager instance;
        /// <summary>
        /// Same on-demand lookup as KMADManager.Instance: searches the scene when the cache is null
        /// or destroyed, logging an error and returning null when no component exists.
        /// </summary>
        public static KM3rdSDKManager Instance
        {
            get {
                if (instance == null) {
                    instance = (KM3rdSDKManager)FindObjectOfType(typeof(KM3rdSDKManager));                
                }
                if (!instance) {
                    Debug.LogError("KM3rdSDKManager could not find himself!");
                }
                return instance; 
            }
        }
        // Singleton pattern
    
        private string curOrderID = string.Empty;
        /// <summary>
        /// Runs GAStart on the component's first frame; KMDontDestroy adds this component to its
        /// one persistent object, so on that path the session starts once.
        /// </summary>
        private void Start()
        {
            GAStart();


        }

        void OnDestroy()
        {
            GAEnd();
        }

        /// <summary>
        /// Starts Umeng with KMGlobalVar.UMengID and channelID; on other platforms nothing happens.
        /// </summary>
        public void GAStart()
        {
			if(!KMGlobalVar.isMobile) return;
			
            Debug.Log("Game Analysis Start....");

            Umeng.Analytics.StartWithAppKeyAndChannelId(KMGlobalVar.UMengID, KMGlobalVar.channelID);
    
        }

        public void GAEnd()
        {
			if(!KMGlobalVar.isMobile) return;
        }

        #region Level Event
        /*
         * 场景计时统计，有开始计时和结束计时的操作
         * */
        public void GALevelStart(string level_id)
        {
			if(!KMGlobalVar.isMobile) return;
            // GALevelCompleted and GALevelFailed take the same level_id to end the timing started
            // here.
            Umeng.GA.StartLevel(level_id);
            Debug.LogWarning("*********  GAStart: " + level_id);
        }

        public void GALevelCompleted(string level_id)
        {
			if(!KMGlobalVar.isMobile) return;
            Umeng.GA.FinishLevel(level_id);
        }

        public void GALevelFailed(string level_id)
        {
			if(!KMGlobalVar.isMobile) return;
            Umeng.GA.FailLevel(level_id);
        }

        /// <summary>
        /// Stage progression,1-50
        /// </summary>
        /// <param name="level_num"></param>
        public void GASetUserLevel(int level_num)
        {
			if(!KMGlobalVar.isMobile) return;
            Umeng.GA.SetUserLevel(level_num);
        }
        /// <summary>
        /// Times spent in each stage of the total use: {level_number: usecount}
        /// </summary>
        /// <param name="level_num">Level number</param>
        public void GAUseHintOneAtLevel(int level_num)
        {
			if(!KMGlobalVar.isMobile) return;
        }
        ///<summary>
        ///Level number: time spent
        ///</summary>
        public void GAUseHintClearAtLevel(int level_num)
        {
			if(!KMGlobalVar.isMobile) return;
        }

        #endregion


        #region Charge Event
        public void GAChargeRequest(string iap_name, double currencyAmount, double virtualCurrencyAmount)
        {
			if(!KMGlobalVar.isMobile) return;
            // Joins the device id with whole seconds since the level loaded; for example a device
            // id ABC at 42.7 seconds gives Order_ABC_42, so two requests within the same second
            // share an id. The id is stored and printed but not passed to Umeng.
            curOrderID = "Order_" + SystemInfo.deviceUniqueIdentifier + "_" + (int)Time.timeSinceLevelLoad;
            print("Order ID: " + curOrderID);

            // Sends the AppStore source and a quantity of 1 on every request, whatever the
            // platform.
            Umeng.GA.Pay(currencyAmount, Umeng.GA.PaySource.AppStore, iap_name, 1, virtualCurrencyAmount);

        }


        public void GAChargeSuccess()
        {
			if(!KMGlobalVar.isMobile) return;
        }
        #endregion


        #region Gold
        /// <summary>
        /// 游戏中增加了钻石？
        /// </summary>
        /// <param name="amount">钻石数量</param>
        /// <param name="price">购买钻石所使用的等价货币</param>
        public void GABuyGold(int amount, float price)
        {
			if(!KMGlobalVar.isMobile) return;
            Umeng.GA.Buy("Gold", amount, price);
        }

        /// <summary>
        /// 玩家买钻石
        /// </summary>
        /// <param name="gold_count">SingleIAPItem.DollarsPriceAmount</param>
        public void GABuyCoins(int gold_count)
        {
			if(!KMGlobalVar.isMobile) return;

            // gold_count is passed as both the amount and the price of the Gold use.
            Umeng.GA.Use("Gold", gold_count, gold_count);

        }

        #endregion

        #region GodJade
        /// <summary>
        /// 玩家兑换神玉
        /// </summary>
        /// <param name="gold_count">SingleIAPItem.DollarsPriceAmount</param>
        public void GAExchangeGodJades(int gold_count)
        {
			if(!KMGlobalVar.isMobile) return;

            // For example, gold_count 100 logs Use("Gold", 100, 100) and then Buy("GodJade", 5,
            // 100); the jade count is always 5.
            Umeng.GA.Use("Gold", gold_count, gold_count);
            Umeng.GA.Buy("GodJade", 5, gold_count);
        }

        #endregion

        
        /// <summary>
        /// 统计玩家转发游戏次数.
        /// </summary>
        public void GAShareToSocial()
        {
			if(!KMGlobalVar.isMobile) return;
            Umeng.Analytics.Event("ShareToSocial");
        }

        /// <summary>
        /// 统计玩家发AngryBirds的通知此时率
        /// </summary>
        public void GASendALiveMessage()
        {
            // Sends the event on every platform, since this method has no isMobile check.
            Umeng.Analytics.Event("SendALiveMessage");
        }


        public void GABonousGold(int amount){
            // Every gold bonus is reported with BonusSource.Source2.
            Umeng.GA.Bonus(amount, Umeng.GA.BonusSource.Source2);
        }

        public void GABonousGodJade(int amount){
            // The GodJade overload passes amount with a price of 1 and the same Source2.
            Umeng.GA.Bonus("GodJade", amount, 1, Umeng.GA.BonusSource.Source2);
        }

        public void ValidateIAP(
            string productId,
            decimal price,
            string currency,
            string receipt = null,
            string signature = null
            ){
        }

    }
}
