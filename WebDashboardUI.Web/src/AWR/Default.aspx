<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="../Default.aspx.cs" Inherits="WebDashboardUI.Web._Default" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Dashboard</title>
</head>
<body>
</body>
</html>
