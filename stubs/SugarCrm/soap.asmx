<%@ WebService Class="SugarCrm.SugarSoapService" %>
