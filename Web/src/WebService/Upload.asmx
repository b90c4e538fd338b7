<%@ WebService Language="C#" CodeBehind="Upload.asmx.cs" Class="Web.WebService.Upload" %>
