<?xml version="1.0"?>
<!-- Drop-down menu include: one list per visible tab, holding its visible menus and pages. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
	<xsl:output method="html" indent="yes"/>
	<xsl:template match="/Portal">
		<div id="divDDMenu">
			<xsl:for-each select="Tab[Visible='true']">
				<ul class="clsDDMenu" id="{Id}DD">
					<xsl:apply-templates select="Menu[Visible='true'] | Page[Visible='true']"/>
				</ul>
			</xsl:for-each>
		</div>
	</xsl:template>
	<xsl:template match="Menu">
		<li class="clsDDMenuHeading"><xsl:value-of select="Name"/>
			<ul><xsl:apply-templates select="Page[Visible='true']"/></ul>
		</li>
	</xsl:template>
	<xsl:template match="Page">
		<li class="clsDDMenuItem"><a href="{Url}" target="Main"><xsl:value-of select="Name"/></a></li>
	</xsl:template>
</xsl:stylesheet>
