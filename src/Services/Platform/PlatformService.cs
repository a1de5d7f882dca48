/*
 * Holds the app's platform pieces: a network check, the one HttpClient built at start for the
 * recipe service, and the app's live tile. The tile is either filled with a recipe's name and
 * image or cleared.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using Windows.Data.Xml.Dom;
using Windows.UI.Notifications;

namespace Lorrovik.Services.Platform
{
    public class PlatformService
    {
        public bool IsInternetAvailable => NetworkInterface.GetIsNetworkAvailable();

        public HttpClient HttpClient { get; private set; }

        // The service's address is the setting LORROVIK_SERVICE; there is no built-in one.
        public void PrepareAppStart()
        {
            HttpClient = new HttpClient { BaseAddress = new Uri(Environment.GetEnvironmentVariable("LORROVIK_SERVICE")) };
        }

        public void UpdateAppTile(string name, string imagePath)
        {
            // Both values are HTML-encoded before they go into the XML, so a name like Fish &
            // chips becomes Fish &amp; chips and LoadXml does not fail on it.
            string tileXmlString = "<tile><visual><binding template='TileWide'><image src='" + WebUtility.HtmlEncode(imagePath)
                + "'/><text>" + WebUtility.HtmlEncode(name) + "</text></binding></visual></tile>";

            var tileXml = new XmlDocument();
            tileXml.LoadXml(tileXmlString);
            TileUpdateManager.CreateTileUpdaterForApplication().Update(new TileNotification(tileXml));
        }

        public void ClearAppTile()
        {
            TileUpdateManager.CreateTileUpdaterForApplication().Clear();
        }
    }
}
