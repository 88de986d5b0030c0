// Stands in for UnityEngine.WWW and UnityEngine.WWWForm (legacy web requests).
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    /// <summary>
    /// Makes its request synchronously in the constructor, so isDone is true once constructed.
    /// Never throws: failures end up in error.
    /// </summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public string text = "";
        public string error;
        public bool isDone;
        byte[] bytes = new byte[0];

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            try
            {
                var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
                using (HttpResponseMessage response = client.Send(request))
                {
                    bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    text = System.Text.Encoding.UTF8.GetString(bytes);
                    if (!response.IsSuccessStatusCode)
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            isDone = true;
        }

        /// <summary>Sets the texture's size from a PNG's IHDR; anything else leaves it as it is.</summary>
        public void LoadImageIntoTexture(Texture2D tex)
        {
            byte[] b = bytes;
            if (tex == null || b == null || b.Length < 24) return;
            byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            for (int i = 0; i < 8; i++) if (b[i] != sig[i]) return;
            if (b[12] != 'I' || b[13] != 'H' || b[14] != 'D' || b[15] != 'R') return;
            tex.width = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
            tex.height = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
        }
    }
}
