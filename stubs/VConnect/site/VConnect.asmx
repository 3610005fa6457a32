<%@ WebService Class="VConnectStandIn.VConnect" %>
