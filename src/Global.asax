<%@ Application Inherits="IXVEVO.Selbelia.HeadlessApp.WebApiApplication" %>
