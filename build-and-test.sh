#!/usr/bin/env bash
# Builds the program, the stand-ins and the tests, then runs the tests under Xvfb with Mono.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build EDIC2.slnx -c Debug
cd tests/EDIC2.Tests/bin/Debug/net48
MONO_IOMAP=all xvfb-run -a mono xunit.console.exe EDIC2.Tests.dll -parallel none
