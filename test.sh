#!/bin/bash
# Builds the whole solution (examples and stand-ins too) and runs every test (under Mono).
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
# The portal definition builder's tests open windows: without a display they run under Xvfb.
[ -n "${DISPLAY:-}" ] || exec xvfb-run -a "$0" "$@"
dotnet build Midebex.sln
dotnet test Midebex.sln --no-build "$@"
