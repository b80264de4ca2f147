/*
 * Levels a destination can sit at, numbered from 0 for Server to 4 for Folder.
 */
namespace ElriFen.OutlookIntegration.Common.Model
{
    using System.Collections.Generic;

    public enum DestinationType
    {
        Server = 0,
        Site = 1,
        Web = 2,
        List = 3,
        Folder = 4
    }
}
