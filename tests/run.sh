#!/usr/bin/env bash
# Builds, then runs each test class in a test host of its own: the program keeps its state in statics
# (engines, windows, libvlc), as one program a process does. Exits non-zero when any class fails.
set -u
cd "$(dirname "$0")/.."
dotnet build Program.sln || exit 1
failed=0
for f in $(grep -rlE "\[Fact\]" tests/Program.Tests --include=*.cs | sort); do
    cls=$(basename "$f" .cs)
    dotnet test Program.sln --no-build --blame-hang-timeout 5m --filter "FullyQualifiedName~.$cls." || failed=1
done
exit $failed
