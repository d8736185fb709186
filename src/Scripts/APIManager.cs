/*
 * Wraps Unity WWW requests to one fixed base URL behind a persistent singleton. PerformRequest
 * takes a path, an optional form and a callback. A coroutine on this component then builds the
 * request, waits for it, hands it to the callback and disposes it.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class APIManager : MonoBehaviour {

    public static APIManager instance;

    public static string baseURL = "https://game-api.example/";
	
	// Use this for initialization
	void Awake () {
        if (APIManager.instance != null) {
            Object.Destroy(this);
        }
        else {
            APIManager.instance = this;
            Object.DontDestroyOnLoad(this);
        }

		
	}

    public string URLForPath(string path) {
        return APIManager.baseURL + path;
    }

    /// <summary>
    /// With a non-null form, WWW sends a POST carrying the form fields; without one, it sends a
    /// GET.
    /// </summary>
    private WWW Request(string path, WWWForm form) {
        string url = URLForPath(path);

        WWW request = null;

        if (form != null) {
            request = new WWW(url, form);            
        }
        else {
            request = new WWW(url);            
        }

        return request;
    }

    public delegate void WWWCompletionDelegate(WWW www);
    public void PerformRequest(string path, WWWForm form, WWWCompletionDelegate completion) {
        StartCoroutine(PerformRequestCoroutine(path, form, completion));
    }

    private IEnumerator PerformRequestCoroutine(string path, WWWForm form, WWWCompletionDelegate completion) {
        WWW w = Request(path, form);

        yield return w;

        // The WWW is disposed right after this call, so callbacks must read the response here and
        // must not keep the object.
        if (completion != null) {
            completion(w);
        }

        w.Dispose();
    }

}
