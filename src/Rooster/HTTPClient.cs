/*
 * Sends GET and POST requests with Unity's WWW inside coroutines and hands the response body to a
 * callback. Each public method only starts a coroutine: the plain variants put the inspector base
 * url before the given path, and the FullUrl variants use the path as it is. GET with a dictionary
 * appends a query string from HTTPData.GenerateURL, while POST sends the dictionary as form
 * fields. The callback receives download.text with no error check, and every call needs an active
 * HTTPClientMain in the scene because the coroutines run on it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;

namespace Rooster
{
    public class HTTPResponseCallback
    {
        public string json;
    }

    public class HTTPClientMain : MonoBehaviour
    {
        static HTTPClientMain ins;
        /// <summary>
        /// Searches the scene while no instance is cached and returns null if none exists.
        /// </summary>
        public static  HTTPClientMain Instance
        {
            get {
                if (ins == null)
                {
                    ins = FindObjectOfType<HTTPClientMain>();
                }
                return ins;
            }
           
        }

        public string url;
        public bool debugLevel;
        public void POST(string urlPost, Dictionary<string, string> data, Action<HTTPResponseCallback> callback)
        {
            StartCoroutine(GetDataPost(urlPost,data,callback,false));
        }

        public void POSTFullUrl(string urlPost, Dictionary<string, string> data, Action<HTTPResponseCallback> callback)
        {
            StartCoroutine(GetDataPost(urlPost,data,callback,true));
        }
       
        public void GET(string urlPost, Action<HTTPResponseCallback> callback)
        {
           StartCoroutine(GetDataGet(urlPost,callback,false));
        }

        public void GET(string urlPost, Dictionary<string, string> data, Action<HTTPResponseCallback> callback)
        {
            StartCoroutine(GetDataGet(urlPost,data,callback,false));
        }

        public void GETFullUrl(string urlPost, Action<HTTPResponseCallback> callback)
        {
            StartCoroutine(GetDataGet(urlPost,callback,true));
        }

        public void GETFullUrl(string urlPost, Dictionary<string, string> data, Action<HTTPResponseCallback> callback)
        {
            StartCoroutine(GetDataGet(urlPost,data,callback,true));
        }


        IEnumerator GetDataPost(string urlPost, Dictionary<string, string> data, Action<HTTPResponseCallback> callback, bool IsFullUrl)
        {
            var form = new WWWForm();
            // A null dictionary posts an empty form.
            if (data != null)
            {
               
                foreach (var item in data)
                {
                    form.AddField(item.Key, item.Value);
                }
            }
            // With IsFullUrl false the two strings are joined directly, so url must end with the
            // separator: base "api/" plus "users/fblogin" gives "api/users/fblogin".
            var download = new WWW(IsFullUrl ? urlPost : url + urlPost, form);
            // Yielding the WWW object resumes the coroutine once the download finishes.
            yield return download;
            if (callback != null)
            {
                var res = new HTTPResponseCallback();
                res.json = download.text;
                if (debugLevel)
                {
                    Debug.LogWarning("[" + urlPost + "] : " + res.json);
                }
                callback(res);
            }
        }

        IEnumerator GetDataGet(string urlPost, Action<HTTPResponseCallback> callback, bool IsFullUrl)
        {
            var download = new WWW(IsFullUrl ? urlPost : url + urlPost);
            yield return download;
            if (callback != null)
            {
                var res = new HTTPResponseCallback();
                res.json = download.text;
                if (debugLevel)
                {
                    Debug.LogWarning("[" + urlPost + "] : " + res.json);
                }
                callback(res);
            }
            
        }

        IEnumerator GetDataGet(string urlPost, Dictionary<string, string> data, Action<HTTPResponseCallback> callback, bool IsFullUrl)
        {
            // The query string is added before the base url, so the debug log shows the path with
            // its parameters but without the base.
            urlPost += HTTPData.GenerateURL(data);

            var download = new WWW(IsFullUrl ? urlPost : url + urlPost);
            yield return download;

            if (callback != null)
            {
                var res = new HTTPResponseCallback();
                res.json = download.text;

                if (debugLevel)
                {
                    Debug.LogWarning("[" + urlPost + "] : " + res.json);
                }
                

                callback(res);
            }
        }
    }
}
