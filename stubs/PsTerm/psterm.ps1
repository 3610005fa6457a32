# Stand-in for the PowerShell server endpoint that Psclient (010 engine SshEngine) talks to, which cannot
# be had: run by the test sshd as the SSH user's shell on the "psterm" terminal (ForceCommand, see
# tests/010_App/SshServerFixture.cs), under the PowerShell global tool from NuGet. Written from
# SshEngine's side of the exchange: it reads a command up to a NUL byte, runs it in this pwsh and answers
# with the output objects as <psobjlist> XML (a psobj per object with a prop per property, a netobj for a
# string or a primitive value, an exception element for an error), ended by a NUL. Text goes both ways
# as ISO-8859-1, SshEngine's default encoding.
$ErrorActionPreference = 'Stop'
$in = [Console]::OpenStandardInput()
$out = [Console]::OpenStandardOutput()
$encoding = [Text.Encoding]::GetEncoding('ISO-8859-1')

function Attr([string] $name, $value) {
    ' ' + $name + '="' + [Security.SecurityElement]::Escape([string] $value) + '"'
}

while ($true) {
    $command = New-Object IO.MemoryStream
    while (($b = $in.ReadByte()) -gt 0) { $command.WriteByte($b) }
    if ($b -lt 0) { break }
    $xml = New-Object Text.StringBuilder '<psobjlist>'
    try {
        foreach ($o in @(Invoke-Expression $encoding.GetString($command.ToArray()))) {
            if ($null -eq $o) { continue }
            $type = $o.GetType()
            if ($o -is [string] -or $type.IsPrimitive) {
                [void] $xml.Append('<netobj' + (Attr 'type' $type.FullName) + (Attr 'value' $o) + '/>')
                continue
            }
            [void] $xml.Append('<psobj' + (Attr 'baseType' $type.FullName) + '>')
            foreach ($p in $o.PSObject.Properties) {
                $value = $null
                try { $value = $p.Value } catch { }
                [void] $xml.Append('<prop' + (Attr 'name' $p.Name) + (Attr 'type' $p.TypeNameOfValue) +
                    (Attr 'isnull' ($null -eq $value).ToString().ToLower()) + (Attr 'value' $value) + '/>')
            }
            [void] $xml.Append('</psobj>')
        }
    } catch {
        [void] $xml.Append('<exception' + (Attr 'type' $_.Exception.GetType().Name) + (Attr 'message' $_.Exception.Message) + '/>')
    }
    [void] $xml.Append('</psobjlist>')
    $reply = $encoding.GetBytes($xml.ToString() + [char] 0)
    $out.Write($reply, 0, $reply.Length)
    $out.Flush()
}
