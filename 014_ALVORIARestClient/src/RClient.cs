/*
 * Wraps RestSharp behind a COM-visible class whose settings are public string fields. Callers set
 * restUrl, method, restResource and payload, then call init to build a fresh client and request.
 * Next they may add headers, a JSON body, files, parameters or URL segments, and finally call
 * execute. The add methods and execute use the request and client that init creates, so init must
 * run first. execute returns the response body and stores the status description and the full
 * response for later reading.
 */
using System;
using RestSharp;

namespace ALVORIARestClient
{
    /// <summary>
    /// ProgId names the class for COM creation, and AutoDual exposes its public fields and methods
    /// to late-bound callers.
    /// </summary>
    [System.Runtime.InteropServices.ProgId("ZenviTia.ALVORIARestClient")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class RClient
    {
       
        public string restUrl = "";
        public string restUser = "";
        public string restPass = "";
        public string restResource = "";
        public string method = "";
        public string payload = "";
        public string statuscode = "";
        public object httpResponse;
        private RestClient client;
        private RestRequest request;

        public void init()
        {
            // A new client and request are built on each call, so headers, parameters and files
            // added before an earlier init are dropped.
            httpResponse = null;
            statuscode = "";
            client = new RestClient();
            client.BaseUrl = new Uri(restUrl);
            request = new RestRequest();

            // The match is exact and case-sensitive: "post" or any other value leaves the request
            // method at the RestSharp default.
            switch (method)
            {
                case "GET":
                    request.Method = Method.GET;
                    break;
                case "POST":
                    request.Method = Method.POST;
                    // A raw payload is sent as a text/xml body only for POST and PUT.
                    if (payload != string.Empty)
                        request.AddParameter("text/xml", payload, ParameterType.RequestBody);
                    break;
                case "PUT":
                    request.Method = Method.PUT;
                    if (payload != string.Empty)
                        request.AddParameter("text/xml", payload, ParameterType.RequestBody);
                    break;
                case "DELETE":
                    request.Method = Method.DELETE;
                    break;
            }

            request.Resource = restResource;

            if (restResource != null && restResource != string.Empty)
                request.Resource = restResource;
        }

        public void addBody(object body)
        {
            if (body != null)
            {
                request.AddHeader("Content-Type", "application/json");
                request.RequestFormat = DataFormat.Json;
                request.AddBody(body);
            }
        }

        public void addHeader(string name, string value)
        {
            request.AddHeader(name, value);
        }

        public void addFile(string name, string path)
        {
            request.AddFile(name, path);
        }

        public void addParameter(string name, string value)
        {
            request.AddParameter(name, value);
        }

        public void addUrlSegment(string name, string value)
        {
            request.AddUrlSegment(name, value);
        }

        public string execute()
        {
            string r = "";

            httpResponse = null;
            statuscode = "";

            // The credentials are read here at send time, so changing restUser or restPass after
            // init still takes effect.
            client.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(restUser, restPass);
            RestSharp.IRestResponse response = client.Execute(request);
            var content = response.Content;// raw content as string
            // This is the status text, such as "OK", not the numeric code.
            statuscode = response.StatusDescription;
            r = content;
            httpResponse = response;
            return r;
        }

        public void UnloadApp() {
            AppDomain ad = AppDomain.CurrentDomain;
            // The default AppDomain cannot be unloaded, so only a secondary domain is unloaded
            // here.
            if (!ad.IsDefaultAppDomain())
                AppDomain.Unload(ad);
        }
    }
}
