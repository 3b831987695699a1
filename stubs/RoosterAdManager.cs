// Stand-in for the Rooster cross-promotion ads service client: reads the ad server the host points it at.
using System.Collections.Generic;
using UnityEngine;

namespace Rooster
{
    /// <summary>
    /// Keeps its object across scene loads. gameList and adConfig are fetched once from serverUrl,
    /// on first read; with no server or a failed request the list is empty and the config null.
    /// </summary>
    public class RoosterAdManager : SingletonGame<RoosterAdManager>
    {
        private static RoosterAdManager kept;

        public string userId;
        public string gameId;
        public string moregamebackScene;
        public string serverUrl;

        private List<GameAd> games;
        private AdConfig config;
        private bool configFetched;

        void Awake()
        {
            if (kept != null && kept != this)
            {
                Destroy(gameObject);
                return;
            }
            kept = this;
            DontDestroyOnLoad(gameObject);
        }

        public List<GameAd> gameList
        {
            get
            {
                if (games == null)
                {
                    games = new List<GameAd>();
                    string json = Fetch(RouterAds.GET_MOREGAMES + "?userId=" + userId + "&gameId=" + gameId);
                    GameAd[] data = json != null ? JsonUtils.ParserDataFromJsonString<GameAdData>(json).data : null;
                    if (data != null)
                        games.AddRange(data);
                }
                return games;
            }
        }

        public AdConfig adConfig
        {
            get
            {
                if (!configFetched)
                {
                    configFetched = true;
                    string json = Fetch("adconfig");
                    if (json != null)
                        config = JsonUtils.ParserDataFromJsonString<AdConfigData>(json).data;
                }
                return config;
            }
        }

        /// <summary>
        /// The reply's text (the request completes at once); null when there is no server or the request failed.
        /// </summary>
        private string Fetch(string route)
        {
            if (string.IsNullOrEmpty(serverUrl))
                return null;

            WWW www = new WWW(serverUrl + route);
            if (www.error != null || string.IsNullOrEmpty(www.text))
                return null;
            return www.text;
        }

        public void PutClickAd(string id)
        {
            Engine.Record("RoosterAds: PutClickAd " + id);
        }

        public void PutViewAd(string id)
        {
            Engine.Record("RoosterAds: PutViewAd " + id);
        }

        public void PutClickInMoreGame(string id)
        {
            Engine.Record("RoosterAds: PutClickInMoreGame " + id);
        }

        public void PutViewMoreGame()
        {
            Engine.Record("RoosterAds: PutViewMoreGame");
        }
    }
}
