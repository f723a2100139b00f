# Stand-in for the Windows PrintManagement PowerShell module: Get-PrinterProperty and
# Set-PrinterProperty over the queue properties of a stand-in printer (stubs/StandIn). Not product code.
# The queue properties live in the stand-in's state folder,
# $env:VALLANIA_STANDIN_STATE/<PrinterName>/QueueProperties.xml (by default under the temp folder),
# which the stand-in fills when it opens the printer, in the form
# <Properties><Property Name="X" Type="String"><![CDATA[value]]></Property></Properties>.

function Get-QueuePropertiesPath([string] $PrinterName)
{
    $root = $env:VALLANIA_STANDIN_STATE
    if (-not $root) { $root = Join-Path ([IO.Path]::GetTempPath()) 'vallania-standin' }
    $path = Join-Path (Join-Path $root $PrinterName) 'QueueProperties.xml'
    if (-not (Test-Path -LiteralPath $path)) { throw "The printer '$PrinterName' was not found." }
    return $path
}

<#
.SYNOPSIS
Gets the queue properties of a printer: one object per property, with PrinterName, PropertyName, Type and Value.
#>
function Get-PrinterProperty
{
    param(
        [Parameter(Mandatory = $true)] [string] $PrinterName,
        [string[]] $PropertyName
    )

    $xml = New-Object Xml.XmlDocument
    $xml.Load((Get-QueuePropertiesPath $PrinterName))
    foreach ($property in $xml.DocumentElement.SelectNodes('Property'))
    {
        $name = $property.GetAttribute('Name')
        if (-not $PropertyName -or $PropertyName -contains $name)
        {
            [pscustomobject]@{
                PrinterName  = $PrinterName
                PropertyName = $name
                Type         = $property.GetAttribute('Type')
                Value        = $property.InnerText
            }
        }
    }
}

<#
.SYNOPSIS
Sets the value of a printer's queue property; a property that does not exist is added as a String.
#>
function Set-PrinterProperty
{
    param(
        [Parameter(Mandatory = $true)] [string] $PrinterName,
        [Parameter(Mandatory = $true)] [string] $PropertyName,
        [Parameter(Mandatory = $true)] [AllowEmptyString()] [string] $Value
    )

    $path = Get-QueuePropertiesPath $PrinterName
    $xml = New-Object Xml.XmlDocument
    $xml.Load($path)
    $property = $xml.DocumentElement.SelectNodes('Property') | Where-Object { $_.GetAttribute('Name') -eq $PropertyName } | Select-Object -First 1
    if (-not $property)
    {
        $property = $xml.DocumentElement.AppendChild($xml.CreateElement('Property'))
        $property.SetAttribute('Name', $PropertyName)
        $property.SetAttribute('Type', 'String')
    }

    $property.IsEmpty = $true
    [void] $property.AppendChild($xml.CreateCDataSection($Value))
    $xml.Save($path)
}

Export-ModuleMember -Function Get-PrinterProperty, Set-PrinterProperty
