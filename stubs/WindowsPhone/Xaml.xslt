<?xml version="1.0" encoding="utf-8"?>
<!-- 标记编译步骤（Windows Phone SDK 的 XAML 编译的替身）：x:Class 的分部类，每个 x:Name 一个字段，以及 InitializeComponent -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml">
  <xsl:output method="text" encoding="utf-8"/>
  <xsl:param name="file"/>
  <xsl:param name="assembly"/>
  <xsl:template match="/*">namespace <xsl:value-of select="substring-before(@x:Class, '.')"/>
{
    public partial class <xsl:value-of select="substring-after(@x:Class, '.')"/>
    {<xsl:for-each select="//*[@x:Name]">
        internal <xsl:apply-templates select="." mode="type"/><xsl:value-of select="concat(' ', @x:Name)"/>;</xsl:for-each>

        public void InitializeComponent()
        {
            System.Windows.Application.LoadComponent(this, new System.Uri("/<xsl:value-of select="$assembly"/>;component/<xsl:value-of select="$file"/>", System.UriKind.Relative));<xsl:for-each select="//*[@x:Name]">
            <xsl:value-of select="concat('&#10;            ', @x:Name)"/> = (<xsl:apply-templates select="." mode="type"/>)FindName("<xsl:value-of select="@x:Name"/>");</xsl:for-each>
        }
    }
}
</xsl:template>
  <xsl:template match="*" mode="type">
    <xsl:choose>
      <xsl:when test="starts-with(namespace-uri(), 'clr-namespace:')"><xsl:value-of select="substring-before(concat(substring-after(namespace-uri(), 'clr-namespace:'), ';'), ';')"/></xsl:when>
      <xsl:otherwise>System.Windows.Controls</xsl:otherwise>
    </xsl:choose>.<xsl:value-of select="local-name()"/>
  </xsl:template>
</xsl:stylesheet>
