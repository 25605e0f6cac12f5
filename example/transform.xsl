<?xml version="1.0" encoding="utf-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:o="urn:example:orders" exclude-result-prefixes="o">
  <xsl:param name="company"/>
  <xsl:template match="/o:orders">
    <report company="{$company}" total="{sum(o:order/o:total)}">
      <xsl:for-each select="o:order">
        <line id="{@id}" customer="{o:customer}" note="{o:note}"/>
      </xsl:for-each>
    </report>
  </xsl:template>
</xsl:stylesheet>
