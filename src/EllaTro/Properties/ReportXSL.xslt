<?xml version="1.0" encoding="utf-8"?>
<!-- The report stylesheet. Program.ReportXsl replaces each $VAR:(...) with its HTML-encoded label
     before loading it; the report arrives with the vendor namespace removed. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" indent="yes" />

  <xsl:template match="/XmlReport">
    <html>
      <head>
        <title><xsl:value-of select="ProductName" /></title>
        <style>
          body { font-family: sans-serif; }
          table { border-collapse: collapse; margin-bottom: 1em; }
          th, td { border: 1px solid #999; padding: 2px 6px; text-align: left; }
          .subaction td.name { padding-left: 2em; }
          .message { color: #b00; }
          .blank { display: inline-block; width: 15em; border-bottom: 1px solid #000; }
        </style>
      </head>
      <body>
        <h1>
          <img src="$VAR:(PATHTOIMAGES)/{Status}.png" alt="{Status}" />
          <xsl:value-of select="ProductName" />
        </h1>
        <table>
          <tr><th>$VAR:(PRODUCTVERSION)</th><td><xsl:value-of select="ProductVersion" /></td></tr>
          <tr><th>$VAR:(USERNAME)</th><td><xsl:value-of select="Username" /></td></tr>
          <tr><th>$VAR:(COMPUTERNAME)</th><td><xsl:value-of select="ComputerName" /></td></tr>
          <tr><th>$VAR:(DELETEMETHOD)</th><td><xsl:value-of select="DeleteMethod" /> (<xsl:value-of select="DeleteMethodBriefDescription" />)</td></tr>
          <tr><th>$VAR:(STARTTIME)</th><td><xsl:value-of select="StartTime" /></td></tr>
          <tr><th>$VAR:(ENDTIME)</th><td><xsl:value-of select="EndTime" /></td></tr>
          <tr><th>$VAR:(STATUS)</th><td><xsl:value-of select="StatusString" /></td></tr>
          <tr><th>$VAR:(TOTALOBJECTS)</th><td><xsl:value-of select="count(XmlReportAction/XmlReportDeletedObject)" /></td></tr>
          <tr><th>$VAR:(ERRORCOUNT)</th><td><xsl:value-of select="count(XmlReportAction/XmlReportDeletedObject[AdditionalMessage != ''])" /></td></tr>
        </table>
        <xsl:apply-templates select="XmlReportAction" />
        <xsl:if test="ShowLocationAndSignature = 'true'">
          <p>
            $VAR:(LOCATION): <span class="blank"></span>, $VAR:(CURRENTDATE)
            &#160;&#160; $VAR:(SIGNATURE): <span class="blank"></span>
          </p>
        </xsl:if>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="XmlReportAction">
    <h2><xsl:value-of select="Name" /></h2>
    <table>
      <tr><th>$VAR:(NAME)</th><th>$VAR:(SIZE)</th><th>$VAR:(TIME)</th></tr>
      <xsl:for-each select="XmlReportDeletedObject">
        <tr>
          <xsl:if test="IsSubAction = 'true'"><xsl:attribute name="class">subaction</xsl:attribute></xsl:if>
          <td class="name"><xsl:value-of select="ObjectName" /></td>
          <td><xsl:value-of select="ObjectSize" /></td>
          <td><xsl:value-of select="ObjectTime" /></td>
        </tr>
        <xsl:if test="AdditionalMessage != ''">
          <tr><td colspan="3" class="message"><xsl:value-of select="AdditionalMessage" /></td></tr>
        </xsl:if>
      </xsl:for-each>
    </table>
  </xsl:template>
</xsl:stylesheet>
