<?xml version="1.0"?>
<!-- Portal menu: for each visible tab, its visible menus with their visible pages, and its visible pages. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
	<xsl:output method="html" indent="yes"/>
	<xsl:template match="/Portal">
		<html>
			<head>
				<title><xsl:value-of select="Description"/></title>
				<link rel="stylesheet" type="text/css" href="StyleSheets/PortalFrameworkSystem.css"/>
			</head>
			<body class="clsMenu">
				<xsl:for-each select="Tab[Visible='true']">
					<div class="clsMenuTab" id="{Id}Menu">
						<xsl:apply-templates select="Menu[Visible='true'] | Page[Visible='true']"/>
					</div>
				</xsl:for-each>
			</body>
		</html>
	</xsl:template>
	<xsl:template match="Menu">
		<div class="clsMenuHeading" id="{Id}"><xsl:value-of select="Name"/></div>
		<xsl:apply-templates select="Page[Visible='true']"/>
	</xsl:template>
	<xsl:template match="Page">
		<div class="clsMenuItem" id="{Id}">
			<a href="{Url}" target="Main" title="{ToolTip}"><xsl:value-of select="Name"/></a>
		</div>
	</xsl:template>
</xsl:stylesheet>
