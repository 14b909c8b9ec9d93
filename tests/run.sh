#!/bin/sh
# Round-trips the sample, then a copy with one byte appended, and checks the program's report.
cd "$(dirname "$0")/.." || exit 1
tmp=$(mktemp -d)
dotnet build src -o "$tmp/app" >/dev/null || { echo "0 passed, 1 failed"; exit 1; }
cp -r sample/DATA "$tmp"
pass=0
fail=0
check()
{
    out=$(dotnet "$tmp/app/BinXmlConverter.dll" "$tmp")
    for want in "$@"; do
        if echo "$out" | grep -qx "$want"; then pass=$((pass + 1)); else fail=$((fail + 1)); echo "missing $want"; fi
    done
}
check skills=3 tamerSkills=2 areaChecks=3 sameBytes=True
printf x >> "$tmp/DATA/Skill.bin"
check sameBytes=False firstDiff=83
rm -rf "$tmp"
echo "$pass passed, $fail failed"
[ "$fail" -eq 0 ]
