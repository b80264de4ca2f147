// Stand-in for SharePoint's Microsoft.SharePoint.WebPartPages namespace: the web parts and connections of a web
// part page, kept in memory per page URL of a web (a list's default view page holds its ListViewWebPart).
// Mono's System.Web has no WebPartTransformer nor connection point collections: there the members using them fail
// when first called (the product calls them inside a catch-all).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Web.UI.WebControls.WebParts;

namespace Microsoft.SharePoint.WebPartPages
{
    /// <summary>
    /// Keeps each page's web parts and connections in the lists of an SPWebPartPage, which the
    /// manager and its collections wrap without copying, so changes show in every view of the page;
    /// enumeration runs over a snapshot, and deleting a part also drops connections naming its ID.
    /// </summary>
    public class ListViewWebPart : WebPart
    {
    }

    public class TransformableFilterValuesToParametersTransformer : WebPartTransformer
    {
        public string[] ConsumerFieldNames { get; set; }

        public string[] ProviderFieldNames { get; set; }

        /// <summary>
        /// Passes the provider data through unchanged and ignores both field-name lists, unlike
        /// SharePoint's transformer, which maps provider fields to consumer parameters.
        /// </summary>
        public override object Transform(object providerData)
        {
            return providerData;
        }
    }

    public class SPWebPartConnection
    {
        internal SPWebPartConnection(WebPart provider, WebPart consumer)
        {
            ProviderID = provider.ID;
            ConsumerID = consumer.ID;
        }

        public string ProviderID { get; private set; }

        public string ConsumerID { get; private set; }
    }

    public class SPWebPartConnectionCollection : IEnumerable<SPWebPartConnection>
    {
        private readonly List<SPWebPartConnection> connections;

        internal SPWebPartConnectionCollection(List<SPWebPartConnection> connections)
        {
            this.connections = connections;
        }

        public int Count
        {
            get { return connections.Count; }
        }

        public IEnumerator<SPWebPartConnection> GetEnumerator()
        {
            return new List<SPWebPartConnection>(connections).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SPLimitedWebPartCollection : IEnumerable<WebPart>
    {
        private readonly List<WebPart> webParts;

        internal SPLimitedWebPartCollection(List<WebPart> webParts)
        {
            this.webParts = webParts;
        }

        public WebPart this[string id]
        {
            get { return webParts.Find(part => part.ID == id); }
        }

        public IEnumerator<WebPart> GetEnumerator()
        {
            return new List<WebPart>(webParts).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>The stored web parts and connections of one page.</summary>
    internal class SPWebPartPage
    {
        public readonly List<WebPart> WebParts = new List<WebPart>();
        public readonly List<SPWebPartConnection> Connections = new List<SPWebPartConnection>();
    }

    public class SPLimitedWebPartManager : IDisposable
    {
        private readonly SPWebPartPage page;

        internal SPLimitedWebPartManager(SPWebPartPage page)
        {
            this.page = page;
        }

        public SPLimitedWebPartCollection WebParts
        {
            get { return new SPLimitedWebPartCollection(page.WebParts); }
        }

        public SPWebPartConnectionCollection SPWebPartConnections
        {
            get { return new SPWebPartConnectionCollection(page.Connections); }
        }

        /// <summary>Adds the part at the index (the zone is not kept); a part without ID gets one.</summary>
        public void AddWebPart(WebPart webPart, string zoneId, int zoneIndex)
        {
            if (string.IsNullOrEmpty(webPart.ID))
            {
                webPart.ID = "g_" + Guid.NewGuid().ToString().Replace('-', '_');
            }
            // zoneId is ignored and the index is capped at the count, so index 5 on a page of two
            // parts appends it third.
            page.WebParts.Insert(Math.Min(zoneIndex, page.WebParts.Count), webPart);
        }

        public void DeleteWebPart(WebPart webPart)
        {
            page.WebParts.Remove(webPart);
            page.Connections.RemoveAll(c => c.ProviderID == webPart.ID || c.ConsumerID == webPart.ID);
        }

        /// <summary>The parts are stored objects, so their changed properties are already kept.</summary>
        public void SaveChanges(WebPart webPart)
        {
        }

        public ProviderConnectionPointCollection GetProviderConnectionPoints(WebPart webPart)
        {
            List<ProviderConnectionPoint> points = new List<ProviderConnectionPoint>();
            foreach (MethodInfo method in webPart.GetType().GetMethods())
            {
                foreach (ConnectionProviderAttribute attribute in method.GetCustomAttributes(typeof(ConnectionProviderAttribute), true))
                {
                    points.Add(new ProviderConnectionPoint(method, method.ReturnType, webPart.GetType(), attribute.DisplayName, attribute.ID, attribute.AllowsMultipleConnections));
                }
            }
            return new ProviderConnectionPointCollection(points);
        }

        public ConsumerConnectionPointCollection GetConsumerConnectionPoints(WebPart webPart)
        {
            List<ConsumerConnectionPoint> points = new List<ConsumerConnectionPoint>();
            foreach (MethodInfo method in webPart.GetType().GetMethods())
            {
                foreach (ConnectionConsumerAttribute attribute in method.GetCustomAttributes(typeof(ConnectionConsumerAttribute), true))
                {
                    points.Add(new ConsumerConnectionPoint(method, method.GetParameters()[0].ParameterType, webPart.GetType(), attribute.DisplayName, attribute.ID, attribute.AllowsMultipleConnections));
                }
            }
            return new ConsumerConnectionPointCollection(points);
        }

        public SPWebPartConnection SPConnectWebParts(WebPart provider, ProviderConnectionPoint providerConnectionPoint, WebPart consumer, ConsumerConnectionPoint consumerConnectionPoint)
        {
            return SPConnectWebParts(provider, providerConnectionPoint, consumer, consumerConnectionPoint, null);
        }

        public SPWebPartConnection SPConnectWebParts(WebPart provider, ProviderConnectionPoint providerConnectionPoint, WebPart consumer, ConsumerConnectionPoint consumerConnectionPoint, WebPartTransformer transformer)
        {
            if (providerConnectionPoint == null || consumerConnectionPoint == null)
            {
                throw new ArgumentNullException(providerConnectionPoint == null ? "providerConnectionPoint" : "consumerConnectionPoint");
            }
            // The transformer is not kept, and the connection points serve only the null check,
            // unlike SharePoint, whose connection carries its transformers.
            SPWebPartConnection connection = new SPWebPartConnection(provider, consumer);
            page.Connections.Add(connection);
            return connection;
        }

        public void SPDisconnectWebParts(SPWebPartConnection connection)
        {
            page.Connections.Remove(connection);
        }

        public void Dispose()
        {
        }
    }
}
