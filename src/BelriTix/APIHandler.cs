using System;
using System.Net;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Collections;


namespace BelriTix
{
    /// <summary>
    /// Talks to the first reachable scan server; the constructor throws OnlineServerException when
    /// none answers.
    /// </summary>
    class APIHandler
    {
        private string serverIP;
        private string id;
        private string sid;
        private static string[] apiKeys = { "city", "ip", "koords-lat", "isp", "ports", "tor" };
        /// <summary>
        /// These keys have no endpoint of their own and are served by the ports endpoint.
        /// </summary>
        private static string[] mockKeys = { "spy", "virus" };

        private const string USER_AGENT = "BelriTix Bot 0.12";

        private const string HTTP_PROT = "http://";
        private const string HTTP_API = "/pl/scanner.php?api=";
        private const string HTTP_ID = "&id=";
        private const string HTTP_SID = "&sid=";
        
        private string GetOnlineServer()
        {
            // Servers are tried in the order the config section enumerates them, each with the
            // configured timeout in milliseconds.
            foreach (string serverIP in ResourceManager.GetSection(ResourceManager.SERVERS_SECTION).Values)
            {
                if(Utility.IsServerOnline(serverIP, Convert.ToInt32(ResourceManager.GetAppSettingsValue(ResourceManager.TIMEOUT_KEY))))
                    return serverIP;
            }
            throw new OnlineServerException("Nie znaleziono zadnego servera on-line");
        }
        private string GetID()
        {
            var id = Utility.GetMAC();
            return id;
        }
        private string GetSID()
        {
            // Must run after GetID, because the hash is built from the id field.
            var sid = Utility.GenerateHash(id);
            return sid;
        }

        private string GetURL(String key)
        {
            string url = HTTP_PROT;
            url += serverIP;
            url += HTTP_API;
            url += key;
            url += HTTP_ID;
            url += id;
            url += HTTP_SID;
            url += sid;

            return url;
        }

        public APIHandler()
        {
            // Order matters: GetSID reads id, so id must be set first.
            serverIP = GetOnlineServer();
            id = GetID();
            sid = GetSID();
        }
        
        public string HandleRequest(String key)
        {
            StreamReader sr = null;
            HttpWebResponse response = null;
            string result = null;
            
            // Rewrites the key before validation so the mock keys pass the supported-keys check.
            if(((IList)mockKeys).Contains(key))
            {
                key = "ports";
            }
            
            if(!((IList)apiKeys).Contains(key))
                throw new NotSupportedException("Klucz " + key + " nie jest wspierany przez api");
            
            HttpWebRequest request = WebRequest.Create(GetURL(key)) as HttpWebRequest;
            // HttpWebRequest.Timeout is in milliseconds, so the setting is read in that unit.
            request.Timeout = Convert.ToInt32(ResourceManager.GetAppSettingsValue(ResourceManager.TIMEOUT_KEY));
            request.UserAgent = USER_AGENT;
            try
            {
                response = request.GetResponse() as HttpWebResponse;
                Stream resStream = response.GetResponseStream();
                Encoding encode = Encoding.GetEncoding("utf-8");
                sr = new StreamReader(resStream, encode);
                result = sr.ReadToEnd();
            }
            catch (WebException){}
            finally{
                if (sr != null){
                    sr.Close();
                }
                if (response != null){
                    response.Close();
                }
            }
            return result;
        }
    }
}
