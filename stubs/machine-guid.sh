#!/usr/bin/env bash
# Stand-in for Windows setup, not part of the library: Windows keeps a MachineGuid value under
# HKLM\SOFTWARE\Microsoft\Cryptography, which LicenceManager reads as the machine ID. On Linux
# nothing writes it, so this stores one once in Mono's own file registry (from /etc/machine-id,
# or a fresh GUID). An existing value is left alone.
set -e
dir=/etc/mono/registry/LocalMachine/software/microsoft/cryptography
grep -qs 'name="MachineGuid"' "$dir/values.xml" && exit 0
id=$(cat /etc/machine-id 2>/dev/null || cat /proc/sys/kernel/random/uuid)
id=${id//-/}
mkdir -p "$dir"
printf '<values>\n<value name="MachineGuid"\ntype="string">%s-%s-%s-%s-%s</value>\n</values>\n' \
    "${id:0:8}" "${id:8:4}" "${id:12:4}" "${id:16:4}" "${id:20:12}" > "$dir/values.xml"
