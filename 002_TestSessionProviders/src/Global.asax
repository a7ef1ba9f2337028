<%@ Application Codebehind="Global.asax.cs" Inherits="TestSessionProviders.Global" Language="C#" %>
