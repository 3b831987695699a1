/*
 * Starts the Facebook wrapper, OneSignal push notifications and AppsFlyer tracking when the scene
 * starts, and passes invite and feed-post requests on to RenbeDorFB. Each service starts only if
 * its public flag is set. The keys are kept as encoded strings and decoded when the component is
 * created. OneSignal gets HandleNotification as its callback, so each notification it reports
 * grants coins and shows a confirmation popup.
 */
using UnityEngine;
using RenbeDor;
using System.Collections.Generic;
using com.dalralio.tools;
using Rooster;

namespace Rooster
{
    public class FBManager : SingletonGame<FBManager>
    {

        public bool InitFacebook = false;

        [Header("GCM Settings")]
        private string googleProject = EncryptManager.decode("QkFZWxhVVldfF1A=");
        private string oneSignalId = EncryptManager.decode("FxZRWkwLBVxFF1sXX0pASgcPAwxQCwwDWBALAhBLA15LX1dY");

        public bool InitGCM = false;

        [Header("AppsFlyer Settings")]
        private string appsFlyerKey = EncryptManager.decode("NwdZH0UoKw8ibzJMIiI6MxRYZBgMAA==");
        public bool InitAppsFlyer = false;

        void Start()
        {
            if (InitFacebook)
                RenbeDorMain.Instance.Init();

            if (InitGCM)
                OneSignal.Init(oneSignalId, googleProject, HandleNotification);

            if (InitAppsFlyer)
            {
                // The AppsFlyer key and app id are set, and IMEI and Android ID collection are
                // turned off, before trackAppLaunch reports the launch.
                AppsFlyer.setAppsFlyerKey(appsFlyerKey);
                AppsFlyer.setAppID(Constants.PACKAGE_NAME);
                AppsFlyer.setCollectIMEI(false);
                AppsFlyer.setCollectAndroidID(false);
                AppsFlyer.trackAppLaunch();
            }
        }

        public void InviteFriend()
        {
            // Invite and feed posts go straight to RenbeDorFB without checking InitFacebook.
            RenbeDorFB.Instance.InviteFB();
        }

        public void PostFeed(string message, string name, string description, string link, string picture)
        {
            RenbeDorFB.Instance.PostFeed(message, name, description, link, picture);
        }

        /// <summary>
        /// Runs for every received notification, whatever its content or whether the app is in the
        /// foreground, and adds 1000 coins (SetCoin adds the amount it is given).
        /// </summary>
        static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
        {
            GameSharedPref.SetCoin(1000);
            // The popup's confirm action is empty, so closing it does nothing more.
            PopupConfirm.Instance.Show(EncryptManager.decode("JhcWD1wJEg=="), EncryptManager.decode("LR0UTlwIAgsBWA0RTg==")+1000+EncryptManager.decode("VBEOB0Ae"), () =>
            {
            });
        }
    }

}
