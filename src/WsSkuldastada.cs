using System;
using System.Configuration;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace Skuldastada_TestConsole
{
    //Client of the Skuldastada web service
    public class WsSkuldastada
    {
        private static readonly HttpClient mClient = new HttpClient();
        private readonly string mUrl = ConfigurationManager.AppSettings["WsSkuldastadaUrl"];
        private readonly AuthenticationHeaderValue mAuthorization;

        public WsSkuldastada(string user, string password)
        {
            //User and password go as basic authentication
            mAuthorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password)));
        }

        public string Send(string file)
        {
            return Post("send", file);
        }

        public string Validate(string file)
        {
            return Post("validate", file);
        }

        //Post the file to the method of the service and return its answer
        private string Post(string method, string file)
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, mUrl + method);
            request.Headers.Authorization = mAuthorization;
            request.Content = new StringContent(file, Encoding.UTF8, "text/xml");
            return mClient.Send(request).Content.ReadAsStringAsync().Result;
        }
    }
}
