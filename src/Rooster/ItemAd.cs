/*
 * Shows a rotating house ad from RoosterAdManager's gameList on an NGUI texture and opens its link
 * when clicked. When enabled with a non-empty list, it resumes at the position saved in
 * PlayerPrefs for this idAd and shows one ad. It then swaps to the next ad every
 * adConfig.timeChange seconds, or every 12 seconds while no config is loaded. Each shown ad
 * reports a view and each click reports a click. Downloaded images are stored on the GameAd, and
 * the other image size is fetched in the background so a later showing can reuse it.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Rooster
{
    public class ItemAd : MonoBehaviour
    {
        public DisplayTypeAd displayType;
        public int idAd;
        public GameAd gameAd { get; set; }

        private UITexture texture;
        private WWW www;

        private int indexAd;

        /// <summary>
        /// Returns the ad at indexAd, saves the advanced index under a key ending in idAd, and
        /// wraps to 0 at the end of the list. Example with 3 ads at index 2: ad 2 is returned, 3 is
        /// saved and indexAd becomes 0; after a restart, Init reads 3 and also resets it to 0.
        /// </summary>
        public GameAd GetAdDisplay()
        {
            if (SingletonGame<RoosterAdManager>.Instance.gameList == null)
                return null;

            var ad = SingletonGame<RoosterAdManager>.Instance.gameList[indexAd];
            indexAd++;
            PlayerPrefs.SetInt(EncryptManager.decode("HRwFC1YsBQ==") + idAd, indexAd);
            if (indexAd >= SingletonGame<RoosterAdManager>.Instance.gameList.Count)
                indexAd = 0;
            return ad;
        }

        void OnEnable()
        {
            if (SingletonGame<RoosterAdManager>.Instance.gameList != null && SingletonGame<RoosterAdManager>.Instance.gameList.Count > 0)
                Init();
        }

        void Init()
        {
            // Stopping coroutines first means only one Reload loop runs for this item.
            StopAllCoroutines();
            indexAd = PlayerPrefs.GetInt(EncryptManager.decode("HRwFC1YsBQ==") + idAd);
            // A saved index past the end of the current list, for example after the list has
            // shrunk, starts over at 0.
            if (indexAd >= SingletonGame<RoosterAdManager>.Instance.gameList.Count)
                indexAd = 0;

            LoadAd();
            ReloadAd();
        }

        void OnClick()
        {
            if (gameAd != null)
            {
                SingletonGame<RoosterAdManager>.Instance.PutClickAd(gameAd._id);
                Application.OpenURL(gameAd.url);
            }
        }


        public void LoadAd()
        {
            gameAd = GetAdDisplay();
            if (gameAd == null)
                return;

            SingletonGame<RoosterAdManager>.Instance.PutViewAd(gameAd._id);
            SetTexture(gameAd);
        }

        public void ReloadAd()
        {
            StartCoroutine(Reload());
        }

        IEnumerator Reload()
        {
            while (true)
            {
                // The interval is read on every pass, so a config that arrives later takes effect
                // at the next swap.
                yield return new WaitForSeconds(SingletonGame<RoosterAdManager>.Instance.adConfig != null ? SingletonGame<RoosterAdManager>.Instance.adConfig.timeChange : 12);
                LoadAd();
            }
        }

        /// <summary>
        /// Picks the image for displayType; an ad with no URL for that size leaves the texture
        /// unchanged.
        /// </summary>
        public void SetTexture(GameAd gameAd)
        {
            if (texture == null)
                texture = GetComponent<UITexture>();

            if (displayType == DisplayTypeAd.Small && gameAd.smallImageUrl != string.Empty && gameAd.smallImageUrl != null)
            {
                if (gameAd.textureAdSmall != null)
                {
                    // The stored texture is applied only when the named shader can be found.
                    Shader shader = Shader.Find(EncryptManager.decode("IRwNB1pCNRwJQBsFDxURHBVObQINARpLDA=="));
                    if (shader != null)
                    {
                        texture.mainTexture = gameAd.textureAdSmall;
                    }
                }
                else
                {
                    // The small image is shown when it arrives, and the big one is only fetched
                    // into the cache.
                    StartCoroutine(GetTextureSmall2D(gameAd, true));
                    if (gameAd.bigImageUrl != string.Empty && gameAd.bigImageUrl != null)
                        StartCoroutine(GetTextureFull2D(gameAd, false));
                }
            }
            else if (displayType == DisplayTypeAd.Big && gameAd.bigImageUrl != string.Empty && gameAd.bigImageUrl != null)
            {
                if (gameAd.textureAdFull != null)
                {
                    Shader shader = Shader.Find(EncryptManager.decode("IRwNB1pCNRwJQBsFDxURHBVObQINARpLDA=="));
                    if (shader != null)
                        texture.mainTexture = gameAd.textureAdFull;
                }
                else
                {
                    if (gameAd.smallImageUrl != string.Empty && gameAd.smallImageUrl != null)
                        StartCoroutine(GetTextureSmall2D(gameAd, false));
                    // The reverse of the small case: the big image is shown, and the small one is
                    // only fetched into the cache.
                    StartCoroutine(GetTextureFull2D(gameAd, true));
                }
            }
        }

        /// <summary>
        /// On error, both the visible texture and the cache fall back to a texture from Resources,
        /// so a failed small image is not fetched again. The big-image download instead leaves both
        /// untouched on error.
        /// </summary>
        IEnumerator GetTextureSmall2D(GameAd gameAd, bool IsShow)
        {
            WWW www = new WWW(gameAd.smallImageUrl);
            yield return www;


            Shader shader = Shader.Find(EncryptManager.decode("IRwNB1pCNRwJQBsFDxURHBVObQINARpLDA=="));
            if (shader != null)
            {
                if (IsShow)
                {
                    if (www.error != null)
                        texture.mainTexture = Resources.Load(EncryptManager.decode("GhcWMUkMDAs="), typeof(Texture2D)) as Texture2D;
                    else
                        texture.mainTexture = www.texture;
                }
                if (www.error != null)
                    gameAd.textureAdSmall = Resources.Load(EncryptManager.decode("GhcWMUkMDAs="), typeof(Texture2D)) as Texture2D;
                else
                    gameAd.textureAdSmall = www.texture;
            }
            www.Dispose();
        }

        IEnumerator GetTextureFull2D(GameAd gameAd, bool IsShow)
        {
            WWW www = new WWW(gameAd.bigImageUrl);
            yield return www;
            Shader shader = Shader.Find(EncryptManager.decode("IRwNB1pCNRwJQBsFDxURHBVObQINARpLDA=="));
            if (shader != null)
            {
                if (IsShow)
                {
                    if (www.error == null)
                        texture.mainTexture = www.texture;
                }

                // Caches only a downloaded image, so a failed one is fetched again next time.
                if (www.error == null)
                    gameAd.textureAdFull = www.texture;
            }
            www.Dispose();
        }
    }

}
