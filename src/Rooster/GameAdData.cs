/*
 * Shapes of server replies: a list of game ads, a single game, and the AdMob display settings,
 * each wrapped with a status flag.
 */
using System;
using UnityEngine;

namespace Rooster
{
    public class GameAdData
    {
        public bool status;
        public GameAd[] data;
    }

    public class GameInfoData
    {
        public bool status;
        public GameAd data;
    }

    public class AdmobConfigData
    {
        public bool status;
        public AdmobConfig data;
    }

    [Serializable]
    public class AdmobConfig
    {
        public bool bannerShow;
        public bool interShow;
        public int showType;
        public int interNumberShow;
        public int interTimeShow;
    }

    public class GameAd
    {
        public string _id;
        public string gameName;
        public string smallImageUrl;
        public string bigImageUrl;
        public string icon;
        public string url;
        public string gPlus;
        public bool adStatus;
        public bool isMoregame;
        public bool status;

        /// <summary>
        /// These are not part of the reply: ItemAd stores downloaded images here, so later showings
        /// of the same ad reuse them instead of downloading again.
        /// </summary>
        public Texture2D textureAdSmall;
        public Texture2D textureAdFull;
    }
}
