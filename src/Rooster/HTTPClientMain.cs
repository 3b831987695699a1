/*
 * Sends GET and POST requests with Unity's WWW class. Each request runs as a coroutine on this
 * component and hands the response body to the callback as an HTTPResponseCallback. Relative paths
 * are appended to the url field, while the FullUrl variants send the path as given. GET data
 * becomes a query string through HTTPData.GenerateURL, and POST data becomes form fields. No error
 * is passed on separately: callers receive only download.text and must judge it themselves.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
namespace Rooster
{
    public class HTTPClientMain : MonoBehaviour
    {
        private static HTTPClientMain ins;
        public string url;
        public bool debugLevel;

        /// <summary>
        /// Finds the scene's HTTPClientMain on first use and caches it. It returns null if none
        /// exists. A destroyed instance is looked up again, because Unity's null check treats it as
        /// null.
        /// </summary>
        public static HTTPClientMain Instance
        {
            get
            {
                if (ins == null)
                    ins = FindObjectOfType<HTTPClientMain>();

                return ins;
            }
        }

        public void POST(string urlPost, Dictionary<string, string> data, Action<HTTPResponseCallback> callback)
        {
            StartCoroutine(GetDataPost(urlPost, data, callback, false));
        }

        public void POSTFullUrl(string urlPost, Dictionary<string, string> data, Action<HTTPResponseCallback> callback)
        {
            StartCoroutine(GetDataPost(urlPost, data, callback, true));
        }

        public void GET(string urlPost, Action<HTTPResponseCallback> callback)
        {
            StartCoroutine(GetDataGet(urlPost, callback, false));
        }

        public void GET(string urlPost, Dictionary<string, string> data, Action<HTTPResponseCallback> callback)
        {
            StartCoroutine(GetDataGet(urlPost, data, callback, false));
        }

        public void GETFullUrl(string urlPost, Action<HTTPResponseCallback> callback)
        {
            StartCoroutine(GetDataGet(urlPost, callback, true));
        }

        public void GETFullUrl(string urlPost, Dictionary<string, string> data, Action<HTTPResponseCallback> callback)
        {
            StartCoroutine(GetDataGet(urlPost, data, callback, true));
        }

        IEnumerator GetDataPost(string urlPost, Dictionary<string, string> data, Action<HTTPResponseCallback> callback, bool IsFullUrl)
        {
            WWWForm form = new WWWForm();
            if (data != null)
                foreach (var item in data)
                {
                    form.AddField(item.Key, item.Value);
                }
            // No separator is inserted, so with url "a/" and path "b" the request goes to "a/b";
            // url must end with a slash or the path must start with one.
            WWW download = new WWW(IsFullUrl ? urlPost : url + urlPost, form);

            // Yielding the WWW resumes the coroutine once the download has finished.
            yield return download;
            if (callback != null)
            {
                var res = new HTTPResponseCallback();
                res.json = download.text;
                if (debugLevel)
                    Debug.LogWarning(("[" + urlPost + EncryptManager.decode("KVJbTg==")) + res.json);
                callback(res);
            }
            // Disposal comes after the callback, so the body text has already been copied into
            // res.
            download.Dispose();
        }

        IEnumerator GetDataGet(string urlPost, Action<HTTPResponseCallback> callback, bool IsFullUrl)
        {
            WWW download = new WWW(IsFullUrl ? urlPost : url + urlPost);
            yield return download;
            if (callback != null)
            {
                var res = new HTTPResponseCallback();
                res.json = download.text;
                if (debugLevel)
                    Debug.LogWarning(("[" + urlPost + EncryptManager.decode("KVJbTg==")) + res.json);
                callback(res);
            }
            download.Dispose();
        }

        IEnumerator GetDataGet(string urlPost, Dictionary<string, string> data, Action<HTTPResponseCallback> callback, bool IsFullUrl)
        {
            // Empty data appends a lone "?", and null data makes GenerateURL's Select throw.
            urlPost += HTTPData.GenerateURL(data);

            WWW download = new WWW(IsFullUrl ? urlPost : url + urlPost);
            yield return download;
            if (callback != null)
            {
                var res = new HTTPResponseCallback();
                res.json = download.text;
                if (debugLevel)
                    Debug.LogWarning(("[" + urlPost + EncryptManager.decode("KVJbTg==")) + res.json);
                callback(res);
            }
            download.Dispose();
        }
    }

}
