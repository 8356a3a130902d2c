#!/usr/bin/env bash
# Builds the program and its tests, then runs every test under Mono and Xvfb; exits non-zero when a test fails.
set -e
cd "$(dirname "$0")/.."
dotnet build tests/ExcelPlus.Tests.csproj -c Release -nologo -v q
# A copy of the runner: its folder is the program's start-up folder, where the barcode library is kept.
mkdir -p tests/bin/runner
cp ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/*.{exe,dll,config} tests/bin/runner/
runner=tests/bin/runner/xunit.console.exe
out=tests/bin/results.xml
rc=0
MONO_IOMAP=all timeout 1800 xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" tests/bin/Release/net48/ExcelPlus.Tests.dll \
  -noshadow -parallel none -xml "$out" "$@" || rc=$?
[ -f "$out" ] && python3 -c "
import xml.etree.ElementTree as E; a=E.parse('$out').getroot().find('assembly')
print('tests: %s passed, %s failed, %s skipped' % (a.get('passed'), int(a.get('failed'))+int(a.get('errors')), a.get('skipped')))"
exit $rc
