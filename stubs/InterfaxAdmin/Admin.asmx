<%@ WebService Class="InterfaxAdmin.AdminService" %>
