#!/bin/sh
# Builds the product and runs all tests under Mono inside Xvfb; installs Mono and Xvfb when missing.
set -e
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null || ! command -v xauth >/dev/null; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete xvfb xauth
fi
dotnet build SelsaRen.slnx
RUNNER="$(dotnet nuget locals global-packages -l | sed 's/^[^:]*: *//')xunit.runner.console/2.9.3/tools/net452/xunit.console.exe"
xvfb-run -a env MONO_IOMAP=all mono "$RUNNER" tests/SelsaRen.Tests/bin/Debug/SelsaRen.Tests.dll -noshadow -parallel none
