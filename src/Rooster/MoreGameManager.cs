/*
 * Builds the more-games screen. Start asks the ad server for the game list, sending the user and
 * game ids, and hides the AdMob banner. A non-empty reply counts as a view and is parsed. Each
 * game gets a list entry from the landscape or portrait prefab, holding its link, id and name,
 * while its icon downloads in the background. The back button loads the scene that
 * RoosterAdManager names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Rooster
{
    public class MoreGameManager : Singleton<MoreGameManager>
    {
        public MoreGameItem item;
        public MoreGameItem itemP;
        public UIGrid grid;

        public ScreenType screenType;

        void Start()
        {
            HTTPClientMain.Instance.GET(RouterAds.GET_MOREGAMES, HTTPData.CreateData(new string[] { EncryptManager.decode("AQEEHGcJ"), EncryptManager.decode("ExMMC2cJ") }, new string[] { SingletonGame<RoosterAdManager>.Instance.userId, SingletonGame<RoosterAdManager>.Instance.gameId }), (HTTPResponseCallback callback) =>
            {
                if (callback.json != null && callback.json != string.Empty)
                {
                    SingletonGame<RoosterAdManager>.Instance.PutViewMoreGame();
                    GameAdData data = JsonUtils.ParserDataFromJsonString<GameAdData>(callback.json);
                    // A reply without a game list shows nothing.
                    if (data != null && data.data != null)
                        ShowMoreGame(data.data.ToList<GameAd>());
                }

            });

            // The banner is hidden at once, without waiting for the request to finish.
            Singleton<AdmobManager>.Instance.HideBanner();
        }

        public void ShowMoreGame(List<GameAd> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                var obj = NGUITools.AddChild(grid.gameObject, screenType == ScreenType.Landscape ? item.gameObject : itemP.gameObject);
                var moreGameItem = obj.GetComponent<MoreGameItem>();
                moreGameItem.url = list[i].url;
                moreGameItem.adId = list[i]._id;
                moreGameItem.txtName.text = list[i].gameName;
                StartCoroutine(DownloadIcon(moreGameItem.image, list[i].icon));
            }
            // Reposition runs once, after all entries are added; icons arrive later and do not
            // change the layout.
            grid.Reposition();
        }
        IEnumerator DownloadIcon(UITexture icon, string url)
        {
            WWW www = new WWW(url);
            yield return www;
            Shader shader = Shader.Find(EncryptManager.decode("IRwNB1pCNRwJQBsFDxURHBVObQINARpLDA=="));
            // A failed icon download leaves the prefab's texture in place.
            if (shader != null && www.error == null)
            {
                icon.mainTexture = www.texture;
            }
            www.Dispose();
        }

        public void OnClickBack()
        {
            Application.LoadLevel(SingletonGame<RoosterAdManager>.Instance.moregamebackScene);
        }
    }
}
