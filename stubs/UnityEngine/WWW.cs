// Stand-in for Unity's engine (UnityEngine): WWW and WWWForm, a real HTTP request run in the background.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
	}

	public class WWW
	{
		/// <summary>
		/// Requests time out after 30 seconds here. Unity's WWW sets no timeout.
		/// </summary>
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		volatile bool done;
		public bool isDone => done;
		public string text { get; private set; } = "";
		public string error { get; private set; }

		public WWW(string url, WWWForm form)
		{
			World.requests.Add(Task.Run(async () =>
			{
				try
				{
					using var res = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
					text = Encoding.UTF8.GetString(await res.Content.ReadAsByteArrayAsync());
					if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
				catch (Exception e) { error = e.Message; }
				done = true;
			}));
		}
	}
}
