#!/usr/bin/env bash
# Builds everything (the native stand-ins in stubs/ included) and runs the tests under Mono.
# Ends with the line "N passed, N failed"; exits non-zero when a test fails.
set -euo pipefail
cd "$(dirname "$0")/.."
make -s -C stubs
dotnet build Security.slnx -nologo -v q
export LD_LIBRARY_PATH="$PWD/stubs/bin${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
export PATH="$PWD/stubs/shell:$PATH"
export MONO_IOMAP=all
export XDG_CONFIG_HOME="$(mktemp -d)" XDG_DATA_HOME="$(mktemp -d)"
xml="$XDG_CONFIG_HOME/results.xml"
rc=0
xvfb-run -a mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe \
  tests/bin/Debug/net48/Security.Tests.dll -noshadow -xml "$xml" "$@" || rc=$?
line=$(grep -o '<assembly [^>]*>' "$xml" | head -1)
passed=$(echo "$line" | sed -E 's/.* passed="([0-9]+)".*/\1/')
failed=$(echo "$line" | sed -E 's/.* failed="([0-9]+)".*/\1/')
echo "$passed passed, $failed failed"
[ "$rc" -eq 0 ] && [ "$failed" -eq 0 ]
