#!/usr/bin/env bash
# Builds every project of ZenreVex.sln and runs all tests.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build ZenreVex.sln -nologo -v q
dotnet test ZenreVex.sln --no-build -nologo
