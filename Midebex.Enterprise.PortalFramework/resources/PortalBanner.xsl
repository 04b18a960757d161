<?xml version="1.0"?>
<!-- Portal banner: the portal's title, one tab link per visible tab and the visible toolbar icons. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
	<xsl:output method="html" indent="yes"/>
	<xsl:template match="/Portal">
		<html>
			<head>
				<title><xsl:value-of select="Description"/></title>
				<link rel="stylesheet" type="text/css" href="StyleSheets/PortalFrameworkSystem.css"/>
			</head>
			<body class="clsBanner">
				<div id="divBannerTitle"><xsl:value-of select="Description"/></div>
				<table id="tblTabs" cellspacing="0" cellpadding="0">
					<tr>
						<xsl:for-each select="Tab[Visible='true']">
							<td class="clsTab" id="{Id}">
								<a href="{StartPage}" target="Main"><xsl:value-of select="Name"/></a>
							</td>
						</xsl:for-each>
					</tr>
				</table>
				<div id="divToolBar">
					<xsl:for-each select="ToolBar/Icon[Visible='true']">
						<a href="#" onclick="{OnClick}" title="{Tooltip}"><img src="{Url}" alt="{Name}"/></a>
					</xsl:for-each>
				</div>
			</body>
		</html>
	</xsl:template>
</xsl:stylesheet>
