<%@ Application Codebehind="Global.asax.cs" Inherits="Admin_Template.MvcApplication" Language="C#" %>
