/*
 * Sends one HTTP request to a Uri and passes the response, wrapped in a GraphResult, to a
 * callback. Post, Get and both Request overloads add a new AsyncRequestString component through
 * ComponentFactory. They configure it with chained setters that run right after AddComponent, so
 * the fields are set before Unity first calls the Start coroutine. Start builds either a GET URL
 * with escaped parameters or a WWWForm body, waits for the WWW to finish, calls the callback, then
 * disposes the request and destroys the component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// Helper to run async string requests
    /// </summary>
    internal class AsyncRequestString : MonoBehaviour
    {
        private Uri url;
        private HttpMethod method;
        /// <summary>
        /// formData and query are alternative inputs: GET reads only formData, while every other
        /// method copies formData onto query and creates query when it is null.
        /// </summary>
        private IDictionary<string, string> formData;
        private WWWForm query;
        private FacebookDelegate<IGraphResult> callback;

        internal static void Post(
            Uri url,
            Dictionary<string, string> formData = null,
            FacebookDelegate<IGraphResult> callback = null)
        {
            // A Dictionary converts to IDictionary but not to WWWForm, so this call resolves to
            // the formData overload of Request.
            AsyncRequestString.Request(url, HttpMethod.POST, formData, callback);
        }

        internal static void Get(
            Uri url,
            Dictionary<string, string> formData = null,
            FacebookDelegate<IGraphResult> callback = null)
        {
            AsyncRequestString.Request(url, HttpMethod.GET, formData, callback);
        }

        internal static void Request(
            Uri url,
            HttpMethod method,
            WWWForm query = null,
            FacebookDelegate<IGraphResult> callback = null)
        {
            // This overload leaves formData null, and the GET branch of Start ignores query, so
            // its data is sent only for non-GET methods.
            ComponentFactory
                .AddComponent<AsyncRequestString>()
                .SetUrl(url)
                .SetMethod(method)
                .SetQuery(query)
                .SetCallback(callback);
        }

        internal static void Request(
            Uri url,
            HttpMethod method,
            IDictionary<string, string> formData = null,
            FacebookDelegate<IGraphResult> callback = null)
        {
            ComponentFactory
                .AddComponent<AsyncRequestString>()
                .SetUrl(url)
                .SetMethod(method)
                .SetFormData(formData)
                .SetCallback(callback);
        }

        internal IEnumerator Start()
        {
            WWW www;
            if (this.method == HttpMethod.GET)
            {
                // The separator lets parameters extend an existing query string: for a URL without
                // "?" and formData {"a":"1","b":"x y"}, the appended text is "?a=1&b=x%20y&",
                // always with a trailing "&".
                string urlParams = this.url.AbsoluteUri.Contains("?") ? "&" : "?";
                if (this.formData != null)
                {
                    foreach (var pair in this.formData)
                    {
                        urlParams += String.Format(
                            "{0}={1}&",
                            Uri.EscapeDataString(pair.Key),
                            Uri.EscapeDataString(pair.Value));
                    }
                }

                var headers = new Dictionary<string, string>();
                headers["User-Agent"] = Constants.GraphApiUserAgent;
                // A null body makes WWW send a GET, with the User-Agent passed as a header.
                www = new WWW(this.url + urlParams, null, headers);
            }
            else
            {
                if (this.query == null)
                {
                    this.query = new WWWForm();
                }

                if (this.method == HttpMethod.DELETE)
                {
                    // DELETE goes out as a form post carrying a method=delete field rather than as
                    // an HTTP DELETE verb.
                    this.query.AddField("method", "delete");
                }

                if (this.formData != null)
                {
                    foreach (var pair in this.formData)
                    {
                        this.query.AddField(pair.Key, pair.Value);
                    }
                }

                this.query.headers["User-Agent"] = Constants.GraphApiUserAgent;
                www = new WWW(this.url.AbsoluteUri, this.query);
            }

            // The coroutine pauses here until the WWW finishes, and the lines below run whether it
            // succeeded or not.
            yield return www;

            if (this.callback != null)
            {
                this.callback(new GraphResult(www));
            }

            www.Dispose();
            // Each component serves exactly one request, and destroying it removes only this
            // component from its GameObject.
            Destroy(this);
        }

        internal AsyncRequestString SetUrl(Uri url)
        {
            this.url = url;
            // Every setter returns this so the static entry points can chain them.
            return this;
        }

        internal AsyncRequestString SetMethod(HttpMethod method)
        {
            this.method = method;
            return this;
        }

        internal AsyncRequestString SetFormData(IDictionary<string, string> formData)
        {
            this.formData = formData;
            return this;
        }

        internal AsyncRequestString SetQuery(WWWForm query)
        {
            this.query = query;
            return this;
        }

        internal AsyncRequestString SetCallback(FacebookDelegate<IGraphResult> callback)
        {
            this.callback = callback;
            return this;
        }
    }
}
