<?xml version="1.0" encoding="utf-8"?>
<!-- Session report: turns the XML that CReportGenerator builds (Document/JobSession/TaskSession) into HTML -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes"/>

  <xsl:template match="/Document">
    <html>
      <head>
        <title>Backup session report</title>
        <style type="text/css">
          body { font-family: Tahoma, Arial, sans-serif; font-size: 12px; }
          table { border-collapse: collapse; margin-bottom: 16px; }
          th, td { border: 1px solid #b0b0b0; padding: 3px 8px; text-align: left; vertical-align: top; }
          th { background-color: #e8e8e8; }
          .Success { color: #008000; }
          .Warning { color: #b07000; }
          .Failed { color: #c00000; }
          .details { white-space: pre-wrap; }
        </style>
      </head>
      <body>
        <p>Report created <xsl:value-of select="CreationTime"/></p>
        <xsl:apply-templates select="JobSession"/>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="JobSession">
    <h2>Job "<xsl:value-of select="JobName"/>" (<xsl:value-of select="JobType"/>): <span class="{Status}"><xsl:value-of select="Status"/></span></h2>
    <table>
      <tr><th>Start time</th><td><xsl:value-of select="StartTime"/></td><th>Total objects</th><td><xsl:value-of select="TotalObjects"/></td></tr>
      <tr><th>End time</th><td><xsl:value-of select="EndTime"/></td><th>Successful</th><td><xsl:value-of select="SuccessfulObjects"/></td></tr>
      <tr><th>Operation</th><td><xsl:value-of select="Operation"/></td><th>Failed</th><td><xsl:value-of select="FailedObjects"/></td></tr>
      <tr><th>Total size</th><td><xsl:value-of select="TotalSize"/></td><th>In progress</th><td><xsl:value-of select="InProgressObjects"/></td></tr>
      <tr><th>Processed size</th><td><xsl:value-of select="ProcessedSize"/></td><th>Rate</th><td><xsl:value-of select="PerformanceRate"/></td></tr>
      <tr><th>Details</th><td colspan="3" class="details"><xsl:value-of select="Details"/></td></tr>
    </table>
    <xsl:if test="TaskSession">
      <table>
        <tr><th>Object</th><th>Status</th><th>Start time</th><th>End time</th><th>Size</th><th>Processed</th><th>Rate</th><th>Details</th></tr>
        <xsl:for-each select="TaskSession">
          <tr>
            <td><xsl:value-of select="ObjectName"/></td>
            <td class="{Status}"><xsl:value-of select="Status"/></td>
            <td><xsl:value-of select="StartTime"/></td>
            <td><xsl:value-of select="EndTime"/></td>
            <td><xsl:value-of select="TotalSize"/></td>
            <td><xsl:value-of select="ProcessedSize"/></td>
            <td><xsl:value-of select="PerformanceRate"/></td>
            <td class="details"><xsl:value-of select="Details"/></td>
          </tr>
        </xsl:for-each>
      </table>
    </xsl:if>
  </xsl:template>
</xsl:stylesheet>
