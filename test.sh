#!/bin/bash
# Builds the solution and runs every test (under Mono).
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet test Midebex.sln "$@"
