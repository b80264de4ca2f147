<%@ WebService Language="C#" Class="ElriFen.OutlookIntegrationService.OIService, ElriFen.OutlookIntegrationService" %>
