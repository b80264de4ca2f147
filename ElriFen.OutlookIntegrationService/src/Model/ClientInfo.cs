/*
 * Serializable record of one client's computer name, client code and ClientStatus, with a
 * parameterless constructor.
 */
using System;

using Microsoft.SharePoint;

using ElriFen.SharePoint;

namespace ElriFen.OutlookIntegrationService.Model
{
    [Serializable()]
    public class ClientInfo
    {
        public ClientInfo() { }

        public string ComputerName { get; set; }
        public string ClientCode { get; set; }
        public ClientStatus ClientStatus { get; set; }
    }
}
