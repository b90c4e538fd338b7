<%@ WebHandler Language="C#" CodeBehind="UploadImage.ashx.cs" Class="Web.httphandler.UploadImage" %>
