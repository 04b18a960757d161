#!/bin/bash
# Builds the whole solution (examples and stand-ins too) and runs every test (under Mono).
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build Midebex.sln
dotnet test Midebex.sln --no-build "$@"
