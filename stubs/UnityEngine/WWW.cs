// Stand-in for Unity's WWW and WWWForm: a real HTTP request through .NET's HttpClient; a coroutine that yields it
// resumes once it is done.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>> ();
		public void AddField (string fieldName, string value) { fields.Add (new KeyValuePair<string, string> (fieldName, value)); }
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds (10) };
		readonly Task task;

		public string url { get; private set; }
		public string text { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		public override bool keepWaiting { get { return !isDone; } }

		public WWW (string url) : this (url, null) { }

		public WWW (string url, WWWForm form)
		{
			this.url = url;
			task = Send (form);
		}

		/// <summary>
		/// Empty in this stub; Unity's Dispose aborts a download still in progress.
		/// </summary>
		public void Dispose () { }

		async Task Send (WWWForm form)
		{
			try {
				HttpResponseMessage response = form == null
					? await client.GetAsync (url)
					: await client.PostAsync (url, new FormUrlEncodedContent (form.fields));
				text = await response.Content.ReadAsStringAsync ();
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			} catch (Exception e) {
				error = e.Message;
				text = "";
			}
		}
	}
}
