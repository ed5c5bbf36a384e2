<%@ Application Inherits="BRARENEX.Workflow.Apis.WebApiApplication" Language="C#" %>
