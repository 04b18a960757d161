#!/bin/bash
# Builds the solution and runs every test (under Mono).
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
# The portal definition builder's tests open windows: without a display they run under Xvfb.
[ -n "${DISPLAY:-}" ] || exec xvfb-run -a "$0" "$@"
dotnet test Midebex.sln "$@"
