#!/usr/bin/env bash
# Builds everything, then runs all tests inside a new network namespace with loopback alone, so
# discovery's multicast and every camera request stay on this machine.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build MultiCameraController.sln -v q -nologo
exec unshare -n bash -c '
    ip link set lo up
    ip link set lo multicast on
    ip route add 224.0.0.0/4 dev lo
    dotnet test MultiCameraController.sln --no-build "$@"
' bash "$@"
