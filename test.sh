#!/usr/bin/env bash
# Builds every part, stand-in and test project, then runs all tests under Mono with xunit's net48 console runner.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build ElriFen.slnx -c Release -nologo -v q
runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
assemblies=(tests/*/bin/Release/net48/*.Tests.dll)
# The add-in's forms measure text, which needs a display: under Xvfb when it is installed.
display=(); command -v xvfb-run > /dev/null && display=(xvfb-run -a)
"${display[@]}" mono "$runner" "${assemblies[@]}" -noappdomain -parallel none | tee test-results.txt
